// Stand-in for the GIS host's catalog and its open dialog: a plain input box asks for a dataset path,
// "<database file>/<table>" or "<file>.asc". There is no "Database Connections" folder here.
using System.IO;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.Geodatabase;
using Microsoft.VisualBasic;
using Mono.Data.Sqlite;

namespace ESRI.ArcGIS.Catalog
{
    public interface IGxObject
    {
        bool IsValid { get; }
    }
    public interface IGxDataset
    {
        IDataset Dataset { get; }
    }
    public interface IEnumGxObject
    {
        IGxObject Next();
    }
    public interface IGxObjectFilter
    {
        bool CanChooseObject(IGxObject Object);
    }
    public interface IGxCatalog
    {
        object GetObjectFromFullName(string Name, out int NumberFound);
    }
    public interface IGxRemoteDatabaseFolder
    {
        string Path { get; }
    }

    public class GxDataset : IGxObject, IGxDataset
    {
        public GxDataset(IDataset Dataset)
        {
            this.Dataset = Dataset;
        }
        public IDataset Dataset { get; }
        public bool IsValid => Dataset != null;
    }

    public class GxFilterFeatureClassesClass : IGxObjectFilter
    {
        public bool CanChooseObject(IGxObject Object) => ((IGxDataset)Object).Dataset?.Type == esriDatasetType.esriDTFeatureClass;
    }

    public class GxFilterSurfaceDatasetsClass : IGxObjectFilter
    {
        // Rasters are the only surfaces that can be opened here.
        public bool CanChooseObject(IGxObject Object) => ((IGxDataset)Object).Dataset?.Type == esriDatasetType.esriDTRasterDataset;
    }

    public class GxCatalogClass : IGxCatalog
    {
        /// <summary>
        /// Nothing is ever found in this stub: NumberFound is always 0 and the result null, whereas
        /// the host's catalog returns the objects named by the full name.
        /// </summary>
        public object GetObjectFromFullName(string Name, out int NumberFound)
        {
            NumberFound = 0;
            return null;
        }
    }
}

namespace ESRI.ArcGIS.CatalogUI
{
    public interface IGxDialog
    {
        IGxObjectFilter ObjectFilter { get; set; }
        bool AllowMultiSelect { get; set; }
        string Title { get; set; }
        IGxCatalog InternalCatalog { get; }
        bool DoModalOpen(int ParentWindow, out IEnumGxObject Selection);
    }

    public class GxDialogClass : IGxDialog
    {
        public IGxObjectFilter ObjectFilter { get; set; }
        public bool AllowMultiSelect { get; set; }
        public string Title { get; set; }
        public IGxCatalog InternalCatalog { get; } = new GxCatalogClass();

        /// <summary>Asks until the path names an object that the filter accepts; false on Cancel or an empty path.</summary>
        public bool DoModalOpen(int ParentWindow, out IEnumGxObject Selection)
        {
            // ParentWindow and AllowMultiSelect are ignored here and at most one object is
            // returned, unlike the host's dialog, which can return several when multi-select is
            // on.
            Selection = null;
            while (true)
            {
                string Name = Interaction.InputBox("<andmebaas>/<tabel> või <fail>.asc:", Title, "").Trim();
                if (Name == "")
                {
                    return false;
                }
                var Object = new GxDataset(Open(Name));
                if (ObjectFilter.CanChooseObject(Object))
                {
                    Selection = new Enumerator(new[] { Object });
                    return true;
                }
            }
        }
        static IDataset Open(string Name)
        {
            if (Name.EndsWith(".asc", System.StringComparison.OrdinalIgnoreCase))
            {
                return File.Exists(Name) ? new RasterDataset(Name) : null;
            }
            if (!File.Exists(Path.GetDirectoryName(Name)))
            {
                return null;
            }
            try
            {
                var Database = new Workspace(Path.GetFullPath(Path.GetDirectoryName(Name)), esriWorkspaceType.esriLocalDatabaseWorkspace);
                return Database.Tables().Find(T => string.Equals(T.Name, Path.GetFileName(Name), System.StringComparison.OrdinalIgnoreCase));
            }
            catch (SqliteException)
            {
                return null;
            }
        }
    }
}
