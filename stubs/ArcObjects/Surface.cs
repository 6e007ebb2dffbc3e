// Stand-in for the GIS host's surfaces: a raster band read as a surface. Terrains exist only as the
// interfaces Elev needs to compile.
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Analyst3D
{
    public interface IRasterSurface
    {
        IRasterBand RasterBand { get; set; }
    }

    public class RasterSurfaceClass : IRasterSurface, ISurface
    {
        public IRasterBand RasterBand { get; set; }
        public double GetElevation(IPoint Point) => ((RasterBand)RasterBand).Height(Point.X, Point.Y);
        public bool IsVoidZ(double Z) => double.IsNaN(Z);
    }
}

namespace ESRI.ArcGIS.GeoDatabaseExtensions
{
    public interface ITerrainPyramidLevel
    {
        double Resolution { get; }
    }
    public interface IDynamicSurface
    {
        ITin GetTin(IEnvelope Extent, double Resolution, bool ConstrainToExtent, object TrackCancel);
    }
    public interface ITerrain
    {
        string Name { get; }
        bool IsValid { get; }
        IFeatureDataset FeatureDataset { get; }
        IDynamicSurface CreateDynamicSurface();
        ITerrainPyramidLevel get_PyramidLevel(int Index);
    }
}

namespace ESRI.ArcGIS.ADF
{
    /// <summary>There are no COM objects to release here.</summary>
    public class ComReleaser : System.IDisposable
    {
        public void ManageLifetime(object Object)
        {
        }
        public void Dispose()
        {
        }
        public static void ReleaseCOMObject(object Object)
        {
        }
    }
}
