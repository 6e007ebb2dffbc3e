// Stand-in for the GIS host's local geodatabase: a SQLite file (Mono.Data.Sqlite). Each table is a
// dataset; one with a SHAPE column (WKT text; a declared type ending in Z means Z values) is a
// feature class. Values follow the declared column types INTEGER, REAL, TEXT and DATE.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.InteropServices;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.Geometry;
using Mono.Data.Sqlite;

namespace ESRI.ArcGIS.Geodatabase
{
    /// <summary>A SQLite file, or the folder of a raster file.</summary>
    public class Workspace : IWorkspace, IWorkspaceReplicas2
    {
        public Workspace(string PathName, esriWorkspaceType Type)
        {
            this.PathName = PathName;
            this.Type = Type;
        }
        public string PathName { get; }
        public esriWorkspaceType Type { get; }
        // A SQLite file holds no replicas.
        public IEnumReplica Replicas => new Enumerator(new object[0]);

        public IEnumDataset get_Datasets(esriDatasetType DatasetType)
        {
            return new Enumerator(Tables().FindAll(T => T.Type == DatasetType));
        }
        internal List<Table> Tables()
        {
            var Names = new List<string>();
            using (var Connection = Open())
            using (var Command = new SqliteCommand("SELECT name FROM sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%'", Connection))
            using (var Reader = Command.ExecuteReader())
            {
                while (Reader.Read())
                {
                    Names.Add(Reader.GetString(0));
                }
            }
            return Names.ConvertAll(Name => new Table(this, Name));
        }
        internal SqliteConnection Open()
        {
            var Connection = new SqliteConnection("Data Source=" + PathName);
            Connection.Open();
            return Connection;
        }
    }

    /// <summary>A table of the file; with a SHAPE column, a feature class.</summary>
    public class Table : IDataset, IGeoDataset, ITable, IFeatureClass, IObjectClassInfo2
    {
        readonly Workspace Owner;
        readonly Fields Columns = new Fields();

        public Table(Workspace Owner, string Name)
        {
            this.Owner = Owner;
            this.Name = Name;
            using (var Connection = Owner.Open())
            using (var Command = new SqliteCommand("SELECT name, type FROM pragma_table_info(@Name)", Connection))
            {
                Command.Parameters.AddWithValue("@Name", Name);
                using (var Reader = Command.ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        Columns.Items.Add(new Field(Reader.GetString(0), Reader.GetString(1)));
                    }
                }
            }
        }
        public string Name { get; }
        public esriDatasetType Type => FindField(ShapeFieldName) < 0 ? esriDatasetType.esriDTTable : esriDatasetType.esriDTFeatureClass;
        public IWorkspace Workspace => Owner;
        public IEnumDataset Subsets => new Enumerator(new object[0]);
        public IFields Fields => Columns;
        public int FindField(string Name) => Columns.FindField(Name);
        public string ShapeFieldName => "SHAPE";
        /// <summary>
        /// Every class is standalone here, with no containing feature dataset.
        /// </summary>
        public IFeatureDataset FeatureDataset => null;
        /// <summary>
        /// Every table answers true, so Elev may write without an edit session; the host answers
        /// per class.
        /// </summary>
        public bool CanBypassEditSession() => true;
        public IEnvelope Extent => Envelope.Around(Query(null).FindAll(R => R.Shape != null).SelectMany(R => WktShape.PointsOf(R.Shape)));
        public int FeatureCount(IQueryFilter QueryFilter) => Query(QueryFilter).Count;
        /// <summary>
        /// Recycling is ignored: each row is its own object, whereas a recycling cursor of the host
        /// reuses one row object for every fetch.
        /// </summary>
        public IFeatureCursor Search(IQueryFilter QueryFilter, bool Recycling) => new Enumerator(Query(QueryFilter));
        ICursor ITable.Search(IQueryFilter QueryFilter, bool Recycling) => new Enumerator(Query(QueryFilter));

        /// <summary>The rows that the where clause (evaluated by SQLite) and the spatial filter keep.</summary>
        List<Row> Query(IQueryFilter QueryFilter)
        {
            var Rows = new List<Row>();
            string Where = string.IsNullOrEmpty(QueryFilter?.WhereClause) ? "" : " WHERE " + QueryFilter.WhereClause;
            try
            {
                using (var Connection = Owner.Open())
                using (var Command = new SqliteCommand($"SELECT * FROM \"{Name}\"{Where}", Connection))
                using (var Reader = Command.ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        var Values = new object[Reader.FieldCount];
                        Reader.GetValues(Values);
                        Rows.Add(new Row(this, Values));
                    }
                }
            }
            catch (SqliteException Er)
            {
                // An SQLite error surfaces as a COMException with a fixed HRESULT, so callers
                // catch it as they would a failed query of the host.
                throw new COMException(Er.Message, -2147220985);
            }
            IGeometry Geometry = (QueryFilter as ISpatialFilter)?.Geometry;
            // SpatialRel is not consulted and only envelopes are compared, so a shape whose
            // envelope overlaps the filter's can pass without touching the filter geometry.
            return Geometry == null ? Rows : Rows.FindAll(R => R.Shape != null && Envelope.Of(R.Shape).Intersects(Envelope.Of(Geometry)));
        }

        /// <summary>A row or feature, written back by Store.</summary>
        class Row : IFeature
        {
            readonly Table Owner;
            readonly object[] Values;

            public Row(Table Owner, object[] Values)
            {
                this.Owner = Owner;
                this.Values = Values;
            }
            public object get_Value(int Index) => Values[Index];
            public void set_Value(int Index, object Value) => Values[Index] = Owner.Columns.Items[Index].Convert(Value);
            public IObjectClass Class => Owner;
            public IGeometry Shape
            {
                get => WktShape.FromWkt(Values[Owner.FindField(Owner.ShapeFieldName)] as string);
                set => Values[Owner.FindField(Owner.ShapeFieldName)] = WktShape.ToWkt(value);
            }
            public void Store()
            {
                using (var Connection = Owner.Owner.Open())
                using (var Command = new SqliteCommand(Connection))
                {
                    var Sets = new List<string>();
                    for (int i = 0; i < Values.Length; i++)
                    {
                        Sets.Add($"\"{Owner.Columns.Items[i].Name}\" = @p{i}");
                        Command.Parameters.AddWithValue("@p" + i, Values[i]);
                    }
                    // The row is found by the value of its first column, taken as its key, and
                    // every column is written back; the host identifies the row by its ObjectID.
                    Command.CommandText = $"UPDATE \"{Owner.Name}\" SET {string.Join(", ", Sets)} WHERE \"{Owner.Columns.Items[0].Name}\" = @p0";
                    Command.ExecuteNonQuery();
                }
            }
        }
    }

    public class Fields : IFields
    {
        internal readonly List<Field> Items = new List<Field>();

        public int FieldCount => Items.Count;
        public IField get_Field(int Index) => Items[Index];
        public int FindField(string Name) => Items.FindIndex(F => string.Equals(F.Name, Name, StringComparison.OrdinalIgnoreCase));
    }

    public class Field : IField, IGeometryDef
    {
        readonly string DeclaredType;

        public Field(string Name, string DeclaredType)
        {
            this.Name = Name;
            this.DeclaredType = DeclaredType.ToUpperInvariant();
        }
        public string Name { get; }
        public IGeometryDef GeometryDef => this;
        public bool HasZ => DeclaredType.EndsWith("Z");
        public bool CheckValue(object Value)
        {
            try
            {
                Convert(Value);
                return true;
            }
            catch (COMException)
            {
                return false;
            }
        }
        /// <summary>The value in the field's type; COMException -2147217395 when it cannot be.</summary>
        internal object Convert(object Value)
        {
            try
            {
                switch (Value == null || Value is DBNull ? "NULL" : DeclaredType)
                {
                    case "NULL": return DBNull.Value;
                    case "INTEGER": return System.Convert.ToInt64(Value, CultureInfo.InvariantCulture);
                    case "REAL": return System.Convert.ToDouble(Value, CultureInfo.InvariantCulture);
                    case "DATE": return System.Convert.ToDateTime(Value, CultureInfo.InvariantCulture);
                    default: return System.Convert.ToString(Value, CultureInfo.InvariantCulture);
                }
            }
            catch (Exception Er) when (Er is FormatException || Er is InvalidCastException || Er is OverflowException)
            {
                throw new COMException(Er.Message, -2147217395);
            }
        }
    }

    /// <summary>Hands out a list one item at a time: datasets, replicas, rows, features, catalog objects.</summary>
    class Enumerator : IEnumDataset, IEnumReplica, ICursor, IFeatureCursor, IEnumGxObject
    {
        readonly Queue<object> Items;

        public Enumerator(System.Collections.IEnumerable Items)
        {
            this.Items = new Queue<object>(Items.Cast<object>());
        }
        object Next() => Items.Count > 0 ? Items.Dequeue() : null;
        IDataset IEnumDataset.Next() => (IDataset)Next();
        IReplica IEnumReplica.Next() => (IReplica)Next();
        IGxObject IEnumGxObject.Next() => (IGxObject)Next();
        public IRow NextRow() => (IRow)Next();
        public IFeature NextFeature() => (IFeature)Next();
    }
}
