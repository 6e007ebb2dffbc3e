// Stand-in for the GIS host's geometry library: points, envelopes and shapes read from and written
// to WKT text ("POINT Z (x y z)", "LINESTRING Z (...)", "POLYGON Z ((...))", multi parts too).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ESRI.ArcGIS.Geometry
{
    public enum esriGeometryType { esriGeometryPoint, esriGeometryMultipoint, esriGeometryPolyline, esriGeometryPolygon, esriGeometryEnvelope }

    public interface IGeometry
    {
        esriGeometryType GeometryType { get; }
    }
    public interface IGeometry5 : IGeometry
    {
    }
    public interface IPnt
    {
        double X { get; }
        double Y { get; }
    }
    public interface IPoint : IGeometry
    {
        /// <summary>
        /// X and Y are read-only here, unlike the host's IPoint, where both can be set; only Z can
        /// change after construction.
        /// </summary>
        double X { get; }
        double Y { get; }
        double Z { get; set; }
    }
    public interface IPointCollection4
    {
        int PointCount { get; }
        IPoint get_Point(int Index);
        void UpdatePoint(int Index, IPoint Point);
    }
    public interface IEnvelope : IGeometry
    {
        void Expand(double DX, double DY, bool AsRatio);
    }

    public class Point : IPoint, IPnt
    {
        public Point(double X, double Y, double Z)
        {
            this.X = X;
            this.Y = Y;
            this.Z = Z;
        }
        public double X { get; }
        public double Y { get; }
        public double Z { get; set; }
        public esriGeometryType GeometryType => esriGeometryType.esriGeometryPoint;
    }

    public class Envelope : IEnvelope
    {
        public double XMin, YMin, XMax, YMax;

        public Envelope(double XMin, double YMin, double XMax, double YMax)
        {
            this.XMin = XMin;
            this.YMin = YMin;
            this.XMax = XMax;
            this.YMax = YMax;
        }
        public esriGeometryType GeometryType => esriGeometryType.esriGeometryEnvelope;

        /// <summary>Moves each edge out by DX or DY (inward when negative); Elev asks for no ratio.</summary>
        public void Expand(double DX, double DY, bool AsRatio)
        {
            // AsRatio is ignored: with true the edges still move by DX and DY, whereas the host
            // then scales the envelope by those factors.
            XMin -= DX;
            XMax += DX;
            YMin -= DY;
            YMax += DY;
        }
        public bool Intersects(Envelope Other)
        {
            return XMin <= Other.XMax && Other.XMin <= XMax && YMin <= Other.YMax && Other.YMin <= YMax;
        }
        public static Envelope Of(IGeometry Geometry) => Around(WktShape.PointsOf(Geometry));

        public static Envelope Around(IEnumerable<Point> Points)
        {
            var Result = new Envelope(double.MaxValue, double.MaxValue, double.MinValue, double.MinValue);
            foreach (var P in Points)
            {
                Result.XMin = Math.Min(Result.XMin, P.X);
                Result.YMin = Math.Min(Result.YMin, P.Y);
                Result.XMax = Math.Max(Result.XMax, P.X);
                Result.YMax = Math.Max(Result.YMax, P.Y);
            }
            return Result;
        }
    }

    /// <summary>A shape of several vertices: its WKT text, whose coordinates are the points.</summary>
    public class WktShape : IGeometry5, IPointCollection4
    {
        static readonly Regex Coordinates = new Regex(@"(-?[\d.]+(?:[eE][-+]?\d+)?)\s+(-?[\d.]+(?:[eE][-+]?\d+)?)(?:\s+(-?[\d.]+(?:[eE][-+]?\d+)?))?");
        readonly string Text;
        internal readonly List<Point> Points = new List<Point>();

        WktShape(string Text)
        {
            this.Text = Text;
            foreach (Match M in Coordinates.Matches(Text))
            {
                Points.Add(new Point(Number(M.Groups[1].Value), Number(M.Groups[2].Value), M.Groups[3].Success ? Number(M.Groups[3].Value) : 0));
            }
        }
        public esriGeometryType GeometryType => Text.Contains("POLYGON") ? esriGeometryType.esriGeometryPolygon
            : Text.Contains("LINESTRING") ? esriGeometryType.esriGeometryPolyline : esriGeometryType.esriGeometryMultipoint;
        public int PointCount => Points.Count;
        public IPoint get_Point(int Index) => new Point(Points[Index].X, Points[Index].Y, Points[Index].Z);
        public void UpdatePoint(int Index, IPoint Point) => Points[Index] = new Point(Point.X, Point.Y, Point.Z);

        /// <summary>A point for "POINT ...", else a shape; null for no text.</summary>
        public static IGeometry FromWkt(string Text)
        {
            if (Text == null)
            {
                return null;
            }
            var S = new WktShape(Text.Trim().ToUpperInvariant());
            return S.Text.StartsWith("POINT") ? (IGeometry)S.Points[0] : S;
        }
        public static string ToWkt(IGeometry Geometry)
        {
            if (Geometry is Point P)
            {
                return $"POINT Z ({Format(P)})";
            }
            var S = (WktShape)Geometry;
            int I = 0;
            return Coordinates.Replace(S.Text, M => Format(S.Points[I++]));
        }
        public static IEnumerable<Point> PointsOf(IGeometry Geometry)
        {
            switch (Geometry)
            {
                case WktShape S: return S.Points;
                case Envelope E: return new[] { new Point(E.XMin, E.YMin, 0), new Point(E.XMax, E.YMax, 0) };
                default: return new[] { (Point)Geometry };
            }
        }
        static double Number(string Text) => double.Parse(Text, CultureInfo.InvariantCulture);
        static string Format(Point P) => string.Format(CultureInfo.InvariantCulture, "{0:R} {1:R} {2:R}", P.X, P.Y, P.Z);
    }
}
