// Stand-in for the GIS host's geodatabase interfaces: only the members that Elev calls.
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
    public enum esriDatasetType { esriDTFeatureClass, esriDTTable, esriDTRasterDataset, esriDTRasterBand, esriDTTin, esriDTTerrain }
    public enum esriWorkspaceType { esriFileSystemWorkspace, esriLocalDatabaseWorkspace, esriRemoteDatabaseWorkspace }
    public enum esriSpatialRelEnum { esriSpatialRelIntersects }
    public enum esriSearchOrder { esriSearchOrderSpatial }

    public interface IWorkspace
    {
        string PathName { get; }
        esriWorkspaceType Type { get; }
        IEnumDataset get_Datasets(esriDatasetType DatasetType);
    }
    public interface IWorkspaceEdit
    {
        void StartEditing(bool WithUndoRedo);
        void StopEditing(bool SaveEdits);
        bool IsBeingEdited();
        void StartEditOperation();
        void StopEditOperation();
        void AbortEditOperation();
    }
    public interface IWorkspaceEdit2
    {
        bool IsInEditOperation { get; }
    }
    public interface IWorkspaceReplicas2
    {
        IEnumReplica Replicas { get; }
    }
    public interface IReplica
    {
    }
    public interface IEnumReplica
    {
        IReplica Next();
    }
    public interface IVersionedWorkspace
    {
    }
    public interface IVersionInfo
    {
        string VersionName { get; }
        IVersionInfo Parent { get; }
    }
    public interface IVersion
    {
        IVersionInfo VersionInfo { get; }
    }
    public interface IVersionEdit4
    {
        bool Reconcile4(string VersionName, bool AcquireLock, bool AbortIfConflicts, bool ChildWins, bool ColumnLevel);
    }

    public interface IDataset
    {
        string Name { get; }
        esriDatasetType Type { get; }
        IWorkspace Workspace { get; }
        IEnumDataset Subsets { get; }
    }
    public interface IEnumDataset
    {
        IDataset Next();
    }
    public interface IGeoDataset
    {
        IEnvelope Extent { get; }
    }
    public interface IFeatureDataset : IDataset
    {
    }
    public interface ISurface
    {
        double GetElevation(IPoint Point);
        bool IsVoidZ(double Z);
    }
    public interface ITin
    {
    }

    public interface IGeometryDef
    {
        bool HasZ { get; }
    }
    public interface IField
    {
        string Name { get; }
        IGeometryDef GeometryDef { get; }
        bool CheckValue(object Value);
    }
    public interface IFields
    {
        int FieldCount { get; }
        IField get_Field(int Index);
        int FindField(string Name);
    }
    public interface IClass
    {
        IFields Fields { get; }
        int FindField(string Name);
    }
    public interface IObjectClass : IClass
    {
    }
    public interface IObjectClassInfo2
    {
        bool CanBypassEditSession();
    }
    public interface ITable : IClass
    {
        ICursor Search(IQueryFilter QueryFilter, bool Recycling);
    }
    public interface IFeatureClass : IObjectClass
    {
        string ShapeFieldName { get; }
        IFeatureDataset FeatureDataset { get; }
        int FeatureCount(IQueryFilter QueryFilter);
        IFeatureCursor Search(IQueryFilter QueryFilter, bool Recycling);
    }
    public interface IRow
    {
        object get_Value(int Index);
        void set_Value(int Index, object Value);
        void Store();
    }
    public interface IFeature : IRow
    {
        IGeometry Shape { get; set; }
        IObjectClass Class { get; }
    }
    public interface ICursor
    {
        IRow NextRow();
    }
    public interface IFeatureCursor
    {
        IFeature NextFeature();
    }

    public interface IQueryFilter
    {
        string SubFields { get; set; }
        string WhereClause { get; set; }
    }
    public interface ISpatialFilter : IQueryFilter
    {
        IGeometry Geometry { get; set; }
        esriSpatialRelEnum SpatialRel { get; set; }
        esriSearchOrder SearchOrder { get; set; }
    }
    public class QueryFilterClass : IQueryFilter
    {
        /// <summary>
        /// SubFields is only stored: the stub's queries always fetch every column, whereas the host
        /// fetches just the listed fields.
        /// </summary>
        public string SubFields { get; set; }
        public string WhereClause { get; set; }
    }
    /// <summary>Keeps the rows whose shape's envelope intersects the envelope of Geometry.</summary>
    public class SpatialFilterClass : QueryFilterClass, ISpatialFilter
    {
        public IGeometry Geometry { get; set; }
        /// <summary>
        /// SpatialRel and SearchOrder are only stored here; rows are kept by envelope overlap
        /// whatever relation is set, while the host tests the shapes themselves by the chosen
        /// relation.
        /// </summary>
        public esriSpatialRelEnum SpatialRel { get; set; }
        public esriSearchOrder SearchOrder { get; set; }
    }
}
