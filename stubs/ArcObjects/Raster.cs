// Stand-in for the GIS host's raster data: an ESRI ASCII grid file (.asc: ncols, nrows, xllcorner,
// yllcorner, cellsize, NODATA_value, then the rows from the north) with one band, "Band_1".
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.DataSourcesRaster
{
    public interface IRasterDataset
    {
        string CompleteName { get; }
    }
    public interface IRasterBand
    {
        IRasterDataset RasterDataset { get; }
    }
    public interface IRasterBandCollection
    {
        IRasterBand Item(int Index);
    }
    public interface IRasterProps
    {
        IPnt MeanCellSize();
    }

    public class RasterDataset : IDataset, IRasterDataset, IRasterBandCollection
    {
        readonly RasterBand[] Bands;

        public RasterDataset(string FileName)
        {
            CompleteName = Path.GetFullPath(FileName);
            Bands = new[] { new RasterBand(this) };
        }
        public string CompleteName { get; }
        public string Name => Path.GetFileName(CompleteName);
        public esriDatasetType Type => esriDatasetType.esriDTRasterDataset;
        public IWorkspace Workspace => new Workspace(Path.GetDirectoryName(CompleteName), esriWorkspaceType.esriFileSystemWorkspace);
        public IEnumDataset Subsets => new Enumerator(Bands);
        public IRasterBand Item(int Index) => Bands[Index];
    }

    public class RasterBand : IDataset, IRasterBand, IGeoDataset, IRasterProps
    {
        readonly RasterDataset Owner;
        readonly int Columns, Rows;
        readonly double XMin, YMin, CellSize, NoData = -9999;
        readonly List<double> Values = new List<double>();

        public RasterBand(RasterDataset Owner)
        {
            this.Owner = Owner;
            var Header = new Dictionary<string, double>();
            foreach (string Line in File.ReadAllLines(Owner.CompleteName))
            {
                string[] Words = Line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                if (Words.Length == 2 && char.IsLetter(Words[0][0]))
                {
                    Header[Words[0].ToLowerInvariant()] = Number(Words[1]);
                }
                else
                {
                    Values.AddRange(Array.ConvertAll(Words, Number));
                }
            }
            Columns = (int)Header["ncols"];
            Rows = (int)Header["nrows"];
            // Only the corner form of the origin is read: a grid giving xllcenter and yllcenter,
            // which the ASCII grid format also allows, throws KeyNotFoundException here.
            XMin = Header["xllcorner"];
            YMin = Header["yllcorner"];
            CellSize = Header["cellsize"];
            Header.TryGetValue("nodata_value", out NoData);
        }
        public string Name => "Band_1";
        public esriDatasetType Type => esriDatasetType.esriDTRasterBand;
        public IWorkspace Workspace => Owner.Workspace;
        public IEnumDataset Subsets => new Enumerator(new object[0]);
        public IRasterDataset RasterDataset => Owner;
        public IEnvelope Extent => new Envelope(XMin, YMin, XMin + Columns * CellSize, YMin + Rows * CellSize);
        public IPnt MeanCellSize() => new Point(CellSize, CellSize, 0);

        /// <summary>Bilinear between the centres of the four nearest cells; NaN outside the centres or next to NODATA.</summary>
        internal double Height(double X, double Y)
        {
            double Column = (X - XMin) / CellSize - 0.5, Row = (YMin + Rows * CellSize - Y) / CellSize - 0.5;
            if (Column < 0 || Row < 0 || Column > Columns - 1 || Row > Rows - 1)
            {
                return double.NaN;
            }
            int C = (int)Column, R = (int)Row;
            double TX = Column - C, TY = Row - R;
            // A neighbour with no weight (on a centre line) takes no part.
            int C1 = TX > 0 ? C + 1 : C, R1 = TY > 0 ? R + 1 : R;
            double[] Corners = { Values[R * Columns + C], Values[R * Columns + C1], Values[R1 * Columns + C], Values[R1 * Columns + C1] };
            if (Array.IndexOf(Corners, NoData) >= 0)
            {
                return double.NaN;
            }
            return (Corners[0] * (1 - TX) + Corners[1] * TX) * (1 - TY) + (Corners[2] * (1 - TX) + Corners[3] * TX) * TY;
        }
        static double Number(string Text) => double.Parse(Text, CultureInfo.InvariantCulture);
    }
}
