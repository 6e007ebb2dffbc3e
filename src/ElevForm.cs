/*
 * Takes Z values from a chosen elevation surface and writes them onto the vertices of a chosen
 * feature class, and can also set an attribute on every updated feature. The user picks a feature
 * class and a surface through catalog dialogs. The form keeps both as fields and refreshes a
 * "processed/filtered (total)" label whenever the choice or the attribute filter changes. Proceed
 * first turns the surface dataset into an ISurface in SetSurface, then runs CalculateElevations,
 * which walks the features that intersect the surface extent, updates their geometry and
 * attributes, and saves. When the class has the ETAK fields and lookup data, the attribute and its
 * allowed values come from the database instead of from the user.
 */
using System.Windows.Forms;
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using ESRI.ArcGIS.Geometry;
using ESRI.ArcGIS.Geodatabase;
using ESRI.ArcGIS.Analyst3D;
using ESRI.ArcGIS.GeoDatabaseExtensions;
using ESRI.ArcGIS.Catalog;
using ESRI.ArcGIS.CatalogUI;
using ESRI.ArcGIS.DataSourcesRaster;
using ESRI.ArcGIS.ADF;

namespace Elev
{
	/// <summary>
	/// All state lives on this form: the two chosen datasets, the derived ISurface and the ETAK
	/// settings. The button handlers fill these fields, and Proceed reads them. CalculateElevations
	/// relies on SetSurface having run just before it.
	/// </summary>
	public class ElevForm : System.Windows.Forms.Form
    {
        /// <summary>
        /// Surface dataset returned by OpenSurface; for rasters it holds band 0, not the raster
        /// dataset. Its extent also acts as the spatial filter in counts and in the run, so
        /// choosing a surface changes the filtered count.
        /// </summary>
        IGeoDataset Surface_GDS = null;
        /// <summary>
        /// Chosen feature class, kept as IGeoDataset and cast to IFeatureClass where needed.
        /// FindFeatureButton_Click clears it again when the shape field has no Z values.
        /// </summary>
        IGeoDataset Feature_GDS = null;
        /// <summary>
        /// Built by SetSurface on every Proceed. Null means the surface could not be used, and
        /// CalculateElevations then returns without a message of its own.
        /// </summary>
        ISurface Surface = null;
        /// <summary>
        /// Field indexes and editor name filled by FindETAKFields; the run reads them only while
        /// ETAK is true.
        /// </summary>
        ETAKFields ETAKFlds;
        /// <summary>
        /// True when the chosen class has the ETAK fields and lookup data. It switches the
        /// attribute controls to a fixed list and makes each updated feature also get the editor
        /// name and the current time.
        /// </summary>
        bool ETAK = false;
        /// <summary>
        /// Filled only by PopulateHSNewValueCombo and read only in ETAK mode in
        /// CalculateElevations.
        /// </summary>
        Dictionary<int,int> HSNewValueCodes = new Dictionary<int,int>();
        System.ComponentModel.IContainer components;
        private System.Windows.Forms.GroupBox Nahtusklass;
        private System.Windows.Forms.Label FeatureNameLabel;
        private System.Windows.Forms.GroupBox Korgusmudel;
        private System.Windows.Forms.Button FindTerrainButton;
        private System.Windows.Forms.Label TerrainNameLabel;
        private System.Windows.Forms.Button ProceedButton;
        private System.Windows.Forms.Button ExitButton;
        public System.Windows.Forms.Button FindFeatureButton;
        private System.Windows.Forms.Label VersionLabel;
        private System.Windows.Forms.Label label5;
        public System.Windows.Forms.TextBox MaxFeatures;
        private System.Windows.Forms.Label ProgressLabel;
        private System.Windows.Forms.GroupBox Tootlemine;
        private System.Windows.Forms.TextBox FilterText;
        private System.Windows.Forms.ComboBox HSNewValueCombo;
        private System.Windows.Forms.Label label4;
        public System.Windows.Forms.ComboBox HSCombo;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label2;
        private CheckBox NullValueCheckBox;
		
		public ElevForm()
		{
            InitializeComponent();
            System.Version VersionInfo = System.Reflection.Assembly.GetEntryAssembly().GetName().Version;
            string Name = System.Reflection.Assembly.GetEntryAssembly().GetName().Name;
            this.VersionLabel.Text = String.Format("{0} {1}.{2}.{3}  Quadaza {4}", Name,
                VersionInfo.Major, VersionInfo.Minor, VersionInfo.Build, System.DateTime.Now.Year);
		}
		/// <summary>
		/// Closes the form. ExitButton is also the form's CancelButton, so pressing Escape comes
		/// here too.
		/// </summary>
		void ExitButton_Click(object sender, System.EventArgs e)
		{
			try
			{
				this.Close();
			}
			catch (System.Exception er)
			{
				HandleException(er);
			}
        }

        /// <summary>
        /// Lets the user pick a surface and shows its path, then recounts, because the surface
        /// extent now limits which features count. Cancelling clears the choice, and counts then
        /// depend on the attribute filter alone.
        /// </summary>
        private void FindTerrainButton_Click(object sender, EventArgs e)
        {
            try
            {
                this.Surface_GDS = OpenSurface();
                IDataset SurfaceDataset;
                IWorkspace ws;
                long TotalCount, FilteredCount;
                if (this.Surface_GDS != null)
                {
                    SurfaceDataset = Surface_GDS as IDataset;
                    ws = SurfaceDataset.Workspace;
                    if (SurfaceDataset.Type == esriDatasetType.esriDTTerrain)
                    {
                        ITerrain T = (ITerrain)SurfaceDataset;
                        // A terrain lives inside a feature dataset, so the path is workspace, then
                        // feature dataset, then terrain.
                        this.TerrainNameLabel.Text = System.IO.Path.Combine(System.IO.Path.Combine(ws.PathName, T.FeatureDataset.Name), SurfaceDataset.Name);

                    }
                    else if (SurfaceDataset.Type == esriDatasetType.esriDTRasterBand)
                    {
                        // OpenSurface returns a raster band, so the path is workspace, then the
                        // raster dataset's complete name, then the band name.
                        IRasterDataset RD = ((IRasterBand)SurfaceDataset).RasterDataset;
                        this.TerrainNameLabel.Text = System.IO.Path.Combine(System.IO.Path.Combine(ws.PathName, RD.CompleteName), SurfaceDataset.Name);
                    }
                    else
                    {
                        this.TerrainNameLabel.Text = System.IO.Path.Combine(ws.PathName, SurfaceDataset.Name);
                    }
                }
                else
                {
                    this.TerrainNameLabel.Text = "";
                }
                // Feature_GDS may still be null here; CalculateFilteredCount then returns 0 and 0,
                // shown as "0/0 (0)".
                CalculateFilteredCount(Feature_GDS as IFeatureClass, this.FilterText.Text.Trim(), out TotalCount, out FilteredCount);
                this.ProgressLabel.Text = $"0/{FilteredCount} ({TotalCount})";
            }
            catch (Exception er)
            {
                HandleException(er);
            }
        }
        /// <summary>
        /// Lets the user pick a feature class, rejects classes without Z values, shows the path,
        /// and sets up the attribute controls for ETAK or free mode before recounting. Cancelling
        /// or a failed open resets every dependent control and the label.
        /// </summary>
        private void FindFeatureButton_Click(object sender, EventArgs e)
        {
            try
            {
                IDataset FD;
                IFeatureClass FC;
                IField F;
                IWorkspace ws;
                string FullName;
                IGxRemoteDatabaseFolder GXFolder;

                this.Feature_GDS = OpenFeature(out GXFolder);
                if (this.Feature_GDS != null)
                {
                    FD = (IDataset)this.Feature_GDS;
                    // Decides the mode for the rest of this handler and for CalculateElevations;
                    // ETAKFlds is filled by reference.
                    ETAK = FindETAKFields((IFeatureClass)FD, ref ETAKFlds);
                    ws = FD.Workspace;
                    FC = (IFeatureClass)this.Feature_GDS;
                    F = FC.Fields.get_Field(FC.Fields.FindField(FC.ShapeFieldName));
                    // A class without Z is cleared, so a later Proceed stops with the "not chosen"
                    // message.
                    if (!F.GeometryDef.HasZ)
                    {
                        MessageBox.Show("Palun valige nähtusklass, millel eksisteerivad Z-koordinaadid!");
                        this.Feature_GDS = null;
                        return;
                    }
                    // Paths under the catalog's database connections folder are shown relative to
                    // it. A folder path of C:\Conn\ and a workspace path of C:\Conn\a.sde give
                    // Database Connections\a.sde.
                    if (GXFolder != null && ws.PathName.StartsWith(GXFolder.Path))
                    {
                        FullName = ws.PathName.Replace(GXFolder.Path, "Database Connections\\");
                    }
                    else
                    {
                        FullName = ws.PathName;
                    }
                    if (FC.FeatureDataset == null)
                    {
                        this.FeatureNameLabel.Text = System.IO.Path.Combine(FullName, FD.Name);
                    }
                    else
                    {
                        this.FeatureNameLabel.Text = System.IO.Path.Combine(System.IO.Path.Combine(FullName, FC.FeatureDataset.Name), FD.Name);
                    }
                    long TotalCount = FC.FeatureCount(null);
                    this.HSCombo.Items.Clear();
                    // Lists every field in class order, so without the blank entry a list position
                    // equals the field index.
                    for (int k = 0; k < FC.Fields.FieldCount; k++)
                    {
                        F = FC.Fields.get_Field(k);
                        this.HSCombo.Items.Add(F.Name);
                    }
                    this.HSNewValueCombo.Text = "";
                    if (ETAK)
                    {
                        this.HSCombo.Enabled = false;
                        // Setting SelectedIndex raises HSCombo_SelectedIndexChanged, which enables
                        // HSNewValueCombo for any index above 0 and recounts; the lines below
                        // enable it in any case.
                        this.HSCombo.SelectedIndex = ETAKFlds.HeightSourceField;
                        // DropDownList allows only the listed items, which keeps the combo
                        // position usable as a key into HSNewValueCodes.
                        this.HSNewValueCombo.DropDownStyle = ComboBoxStyle.DropDownList;
                        this.HSNewValueCombo.Enabled = true;
                        PopulateHSNewValueCombo(ws);
                        if (this.HSNewValueCombo.Items.Count > 0)
                        {
                            this.HSNewValueCombo.SelectedIndex = 0;
                        }
                        else
                        {
                            // No codes were found, and PopulateHSNewValueCombo has already shown a
                            // message. The filter box keeps its previous state and the count is
                            // not refreshed.
                            return;
                        }
                    }
                    else
                    {
                        // The blank first item means "change no attribute". CalculateElevations
                        // subtracts 1 from the position, so the blank gives -1, which SetField
                        // ignores. A field at index 3 sits at position 4 and maps back to 3.
                        this.HSCombo.Items.Insert(0, "");
                        this.HSCombo.SelectedIndex = 0;
                        this.HSCombo.Enabled = true;
                        // Free mode: the user may type any value, which is checked against the
                        // field with CheckValue before the run.
                        this.HSNewValueCombo.DropDownStyle = ComboBoxStyle.DropDown;
                        this.HSNewValueCombo.Items.Clear();
                        this.HSNewValueCombo.Enabled = false;
                    }
                    this.FilterText.Enabled = true;
                    // Counting happens after the controls are set, so the label shows the new
                    // class's counts starting from 0 processed.
                    this.CalculateFilteredCount(Feature_GDS as IFeatureClass, this.FilterText.Text.Trim(), out TotalCount, out long FilteredCount);
                    this.ProgressLabel.Text = $"0/{FilteredCount} ({TotalCount})";
                }
                else
                {
                    this.FeatureNameLabel.Text = "";
                    this.ProgressLabel.Text = "0/0 (0)";
                    this.HSCombo.Items.Clear();
                    this.HSCombo.Enabled = false;
                    this.FilterText.Enabled = false;
                    this.HSNewValueCombo.Enabled = false;
                    this.HSNewValueCombo.Items.Clear();
                }
            }
            catch (Exception er)
            {
                HandleException(er);
            }
        }
        /// <summary>
        /// Shows a single-select catalog dialog limited to surface datasets and returns the chosen
        /// surface, or null on cancel or failure. For a raster dataset or band it returns band 0,
        /// so SetSurface sees a raster band rather than a raster dataset.
        /// </summary>
        private IGeoDataset OpenSurface()
        {
            IGxDialog GXD;
            IGxObjectFilter Filter;
            IEnumGxObject Objects;
            IGxObject Object;
            IDataset DS;

            try
            {
                Filter = new GxFilterSurfaceDatasetsClass();
                GXD = new GxDialogClass();
                GXD.ObjectFilter = Filter;
                GXD.AllowMultiSelect = false;
                GXD.Title = "Vali kõrgusmudel";
                // DoModalOpen returns false on cancel; the resulting null clears the surface
                // choice in the caller.
                if (!GXD.DoModalOpen(0,out Objects))
                {
                    return null;
                }

                Object = Objects.Next();
                DS = AssignDataset(Object);

                if (DS == null)
                {
                    this.ErrorMsg("Viga kõrgusmudeli lugemisel!");
                    return null;
                }
                if (DS.Type == esriDatasetType.esriDTRasterDataset ||
                    DS.Type == esriDatasetType.esriDTRasterBand)
                {
                    return (IGeoDataset)((IRasterBandCollection)DS).Item(0);
                }
                return (IGeoDataset)DS;
            }
            catch (Exception er)
            {
                HandleException(er);
                return null;
            }
        }
        /// <summary>
        /// Turns a catalog item into its dataset, giving null for no item, an invalid item or a
        /// failure. An item that is not an IGxDataset makes the cast throw; the exception is
        /// reported and null is returned.
        /// </summary>
        private IDataset AssignDataset(IGxObject InObject)
        {
            try
            {
                if (InObject == null)
                {
                    return null;
                }
                if (!InObject.IsValid)
                {
                    return null;
                }
                IGxDataset GXD = (IGxDataset)InObject;
                if (GXD == null)
                {
                    return null;
                }
                return GXD.Dataset;
            }
            catch (Exception er)
            {
                HandleException(er);
                return null;
            }
        }
        /// <summary>
        /// Shows a single-select catalog dialog limited to feature classes. GXFolder receives the
        /// catalog's database connections folder so the caller can shorten paths. Both the result
        /// and GXFolder are null when the dialog is cancelled or anything throws.
        /// </summary>
        public IGeoDataset OpenFeature(out IGxRemoteDatabaseFolder GXFolder)
        {
            IGxDialog GXD;
            IGxObjectFilter Filter;
            IEnumGxObject Objects;

            try
            {
                int Index;
                Filter = new GxFilterFeatureClassesClass();
                GXD = new GxDialogClass();
                GXD.ObjectFilter = Filter;
                GXD.AllowMultiSelect = false;
                GXD.Title = "Vali nähtusklass";
                if (!GXD.DoModalOpen(0,out Objects))
                {
                    GXFolder = null;
                    return null;
                }

                IDataset DS = ((IGxDataset)Objects.Next()).Dataset;
                if (DS.Type != esriDatasetType.esriDTFeatureClass)
                {
                    // When the chosen item is not itself a feature class, the first of its subsets
                    // is taken instead.
                    DS = DS.Subsets.Next();
                }
                GXFolder = (IGxRemoteDatabaseFolder)GXD.InternalCatalog.GetObjectFromFullName(@"Database Connections",out Index);
                return (IGeoDataset)DS;
            }
            catch (Exception er)
            {
                HandleException(er);
                GXFolder = null;
                return null;
            }
        }
        /// <summary>
        /// Stops the edit session with saving and returns 0 on success. A versioned workspace
        /// failing with one of two handled COM codes is reconciled and gets 1, so the caller tries
        /// saving again. A conflict found by reconcile, any other error, or a failure without a
        /// versioned workspace gives -1 after a message.
        /// </summary>
        private int SaveEdits(IWorkspaceEdit WS, IVersionedWorkspace VWS)
        {
            IVersion GDBVersion;
            try
            {
                WS.StopEditing(true);
                return 0;
            }
            catch (COMException COMEx)
            {
                // Without a versioned workspace there is nothing to reconcile, so any COM failure
                // is final.
                if (VWS == null)
                {
                    Cursor.Current = Cursors.Default;
                    HandleException(COMEx);
                    return -1;
                }
                else
                {
                    // Only these two COM codes lead to a reconcile.
                    if (COMEx.ErrorCode == -2147217147 ||
                        COMEx.ErrorCode == -2147217149)
                    {
                        IVersionEdit4 VE = (IVersionEdit4)VWS;
                        GDBVersion = (IVersion)VWS;
                        string VersionName;
                        // The reconcile target is the parent version, or the version itself when
                        // it has no parent.
                        if (GDBVersion.VersionInfo.Parent == null)
                        {
                            VersionName = GDBVersion.VersionInfo.VersionName;
                        }
                        else
                        {
                            VersionName = GDBVersion.VersionInfo.Parent.VersionName;
                        }
                        // A true result from Reconcile4 is treated as a conflict, and the run
                        // stops without saving.
                        if (VE.Reconcile4(VersionName, false, true, false, true))
                        {
                            Cursor.Current = Cursors.Default;
                            ErrorMsg("Konflikt, keegi on vahepeal andmeid muutnud.\r\nLõpetan salvestamata.");
                            return -1;
                        }
                        return 1;
                    }
                    else
                    {
                        Cursor.Current = Cursors.Default;
                        HandleException(COMEx);
                        return -1;
                    }
                }
            }
            catch (Exception er)
            {
                Cursor.Current = Cursors.Default;
                HandleException(er);
                return -1;
            }
        }
        /// <summary>
        /// Converts Surface_GDS into the ISurface that CalculateElevations samples. A raster band
        /// is wrapped in a RasterSurface, a TIN is used directly, and a terrain becomes a TIN
        /// through a dynamic surface. Any other type, an invalid terrain or an exception leaves
        /// Surface null.
        /// </summary>
        private void SetSurface()
        {
            IEnvelope ptEnvelope;
            IDataset Dataset;
            ITerrain Terrain;
            IDynamicSurface DynamicSurface;
            IEnvelope Envelope;
            double Resolution = 0;

            try
            {
                Cursor.Current = Cursors.WaitCursor;
                ptEnvelope = Surface_GDS.Extent;
                Dataset = Surface_GDS as IDataset;
                if (Dataset.Type == esriDatasetType.esriDTRasterBand)
                {
                    IRasterSurface RST = new RasterSurfaceClass();
                    RST.RasterBand = Surface_GDS as IRasterBand;
                    Surface = RST as ISurface;
                    IRasterProps RP = Surface_GDS as IRasterProps;
                    // Cell size is the mean of the X and Y cell sizes; cells of 2 by 4 give 3, so
                    // the envelope is expanded by -1.5 in X and Y.
                    double CellSize = (RP.MeanCellSize().X + RP.MeanCellSize().Y) * 0.5;
                    ptEnvelope.Expand(CellSize * -0.5, CellSize * -0.5, false);
                }
                else if (Dataset.Type == esriDatasetType.esriDTTin)
                {
                    Surface = Surface_GDS as ISurface;
                }
                else if (Dataset.Type == esriDatasetType.esriDTTerrain)
                {
                    Terrain = Surface_GDS as ITerrain;
                    // An invalid terrain is rejected before CreateDynamicSurface, with a message
                    // naming it.
                    if (!Terrain.IsValid)
                    {
                        Cursor.Current = Cursors.Default;
                        ErrorMsg("Pinnamudel {0} pole kasutatav (tuleb uuesti genereerida)!", Terrain.Name);
                        Surface = null;
                        return;
                    }
                    DynamicSurface = Terrain.CreateDynamicSurface();
                    Envelope = Surface_GDS.Extent;
                    // The TIN covers the whole surface extent at the resolution of pyramid level
                    // 0.
                    Resolution = Terrain.get_PyramidLevel(0).Resolution;
                    Surface = (ISurface)DynamicSurface.GetTin(Envelope, Resolution, true, null);
                }
                else
                {
                    ErrorMsg("Imelik kõrgusandmestiku tüüp ({0}), ei oska sellega midagi teha.", Dataset.Type);
                    Surface = null;
                }
                Cursor.Current = Cursors.Default;
            }
            catch (Exception er)
            {
                Cursor.Current = Cursors.Default;
                HandleException(er);
                Surface = null;
            }
        }
        /// <summary>
        /// Returns true only when the class has all four listed fields, each at index 1 or more,
        /// and the workspace has either the ALUSDOKUMENDID feature class or both the KORGUSALLIKAD
        /// and ANDMEALLIKAD tables. Indexes are reset to -1 first. A missing field therefore leaves
        /// them at -1, while missing lookup data leaves them set.
        /// </summary>
        private bool FindETAKFields(IFeatureClass FC, ref ETAKFields Fields)
        {
            IDataset DS;
            IWorkspace ws;
            IEnumDataset EDS;
            IFeatureClass iMetadata = null;
            ITable iHSTable = null;
            ITable iHSArchive = null;

            string[] FieldsToFind = { "MUUTJA", "MUUTMISAEG", "KORGUSALLIKA_ID", "ETAK_ID" };

            Fields.ChangerField = Fields.ChangeDateField = Fields.HeightSourceField = -1;
            DS = FC as IDataset;
            ws = DS.Workspace;

            for (int i = 0; i < FieldsToFind.Length; i++)
            {
                if (FC.Fields.FindField(FieldsToFind[i]) < 1)
                {
                    return false;
                }
            }
            Fields.ChangerField = FC.Fields.FindField("MUUTJA");
            Fields.ChangeDateField = FC.Fields.FindField("MUUTMISAEG");
            Fields.HeightSourceField = FC.Fields.FindField("KORGUSALLIKA_ID");
            Fields.EditorName = GetEditorName();

            // Names match exactly or by the part after a dot, so a name with a prefix such as
            // X.ALUSDOKUMENDID also matches.
            EDS = ws.get_Datasets(esriDatasetType.esriDTFeatureClass);
            DS = EDS.Next();
            while (DS != null)
            {
                if (DS.Name == "ALUSDOKUMENDID" || DS.Name.EndsWith(".ALUSDOKUMENDID"))
                {
                    iMetadata = DS as IFeatureClass;
                    break;
                }
                DS = EDS.Next();
            }
            // The tables are searched only when the feature class was not found, because either
            // source is enough.
            if (iMetadata == null)
            {
                EDS = ws.get_Datasets(esriDatasetType.esriDTTable);
                DS = EDS.Next();
                while (DS != null)
                {
                    if (DS.Name == "KORGUSALLIKAD" || DS.Name.EndsWith(".KORGUSALLIKAD"))
                    {
                        iHSTable = DS as ITable;
                    }
                    else if (DS.Name == "ANDMEALLIKAD" || DS.Name.EndsWith(".ANDMEALLIKAD"))
                    {
                        iHSArchive = DS as ITable;
                    }
                    DS = EDS.Next();
                }
            }
            // && binds tighter than ||, so the feature class alone is enough; otherwise both
            // tables are needed.
            if (iMetadata != null || iHSTable != null && iHSArchive != null)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// Updates every feature that intersects the surface extent and passes the attribute
        /// filter, up to the MaxFeatures limit. It first checks the new value and the limit, then
        /// decides whether to open its own edit session. Each feature is sampled with
        /// ChangeGeometryElevation and stored only when a vertex changed, with its attributes set
        /// alongside. Saving, retries and discarding an unsaved session follow, and a summary
        /// message and a recount end a successful run.
        /// </summary>
        private void CalculateElevations()
        {
            IFeatureCursor FeatureCursor;
            IFeatureClass FeatureClass;
            IFeature FTR;
            long ProcessedCount, FeatureCount, TotalCount;
            ISpatialFilter SF;
            IWorkspaceEdit WEDIT;
            string NewValue = null;
            int FieldIndex = 0;
            IDataset DS;
            IVersionedWorkspace VWS;
            long MaxCount = 0;
            IWorkspace ws;
            IObjectClassInfo2 OCI;
            bool NonVersionedEdit;
            ComReleaser ComReleaser;
            long FeaturesWithoutElevation = 0;

            try
            {
                if (Surface == null)
                {
                    return;
                }
                Cursor.Current = Cursors.WaitCursor;
                if (this.ETAK)
                {
                    // In this mode the combo holds only listed codes, so the selected position is
                    // turned back into its code through HSNewValueCodes. That is why HSNewValueCodes
                    // and the combo items must be filled together.
                    NewValue = Convert.ToString(this.HSNewValueCodes[this.HSNewValueCombo.SelectedIndex]);
                    FieldIndex = this.ETAKFlds.HeightSourceField;
                }
                else
                {
                    if (this.HSNewValueCombo.Text.Trim() == "")
                    {
                        NewValue = null;
                    }
                    else
                    {
                        NewValue = this.HSNewValueCombo.Text.Trim();
                    }
                    // The blank first entry gives -1, which skips the CheckValue test below and
                    // makes SetField do nothing.
                    FieldIndex = this.HSCombo.SelectedIndex - 1;

                }
                FeatureClass = (IFeatureClass)this.Feature_GDS;
                // CheckValue gets a string or null; a value the field rejects stops the run before
                // any editing starts.
                if (FieldIndex >= 0 && !FeatureClass.Fields.get_Field(FieldIndex).CheckValue(NewValue))
                {
                    Cursor.Current = Cursors.Default;
                    ErrorMsg("Imelik ja sobimatu uus väärtus '{0}' atribuudile {1}!", NewValue, FeatureClass.Fields.get_Field(FieldIndex).Name);
                    return;
                }
                // Blank means no limit. Otherwise the text must parse as a whole number, with
                // surrounding spaces allowed: " 25 " gives 25. Zero or a negative number also
                // means no limit in the loop's check.
                if (this.MaxFeatures.Text.Trim() == "")
                {
                    MaxCount = 0;
                }
                else
                {
                    try
                    {
                        MaxCount = Int64.Parse(this.MaxFeatures.Text, System.Globalization.NumberStyles.AllowLeadingWhite | System.Globalization.NumberStyles.AllowTrailingWhite);
                    }
                    catch (FormatException)
                    {
                        Cursor.Current = Cursors.Default;
                        ErrorMsg("Imelik ja sobimatu maksiaalne töödeldavate objektide arv: {0}", this.MaxFeatures.Text);
                        return;
                    }
                    catch (OverflowException)
                    {
                        Cursor.Current = Cursors.Default;
                        ErrorMsg("Maksiaalne töödeldavate objektide arv on liiga suur: {0}", this.MaxFeatures.Text);
                        return;
                    }
                }
                DS = (IDataset)FeatureClass;
                OCI = (IObjectClassInfo2)FeatureClass;
                ws = DS.Workspace;
                WEDIT = DS.Workspace as IWorkspaceEdit;
                // NonVersionedEdit true means this method opens its own edit session. That happens
                // when the class cannot bypass an edit session, for a remote database, and for a
                // local database with replicas. In every other case features are stored without a
                // session.
                if (OCI.CanBypassEditSession())
                {
                    if (ws.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                    {
                        NonVersionedEdit = true;
                    }
                    else if (ws.Type == esriWorkspaceType.esriLocalDatabaseWorkspace)
                    {
                        if (((IWorkspaceReplicas2)ws).Replicas.Next() == null)
                        {
                            NonVersionedEdit = false;
                        }
                        else
                        {
                            NonVersionedEdit = true;
                        }
                    }
                    else
                    {
                        NonVersionedEdit = false;
                    }
                }
                else
                {
                    NonVersionedEdit = true;
                }
                if (NonVersionedEdit)
                {
                    // An edit session already open on this workspace is reported, and the user may
                    // stop here; answering yes goes on to StartEditing.
                    if (WEDIT.IsBeingEdited())
                    {
                        Cursor.Current = Cursors.Default;
                        if (MessageBox.Show(this, "Keegi redigeerib juba geoandmebaasi, kas jätkame?", "Elev - teade", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                        {
                            return;
                        }
                        Cursor.Current = Cursors.WaitCursor;
                    }
                    // The edit session is started without undo/redo.
                    WEDIT.StartEditing(false);
                }
                SF = CreateFilter(this.Surface_GDS.Extent, FilterText.Text);
                // The releaser frees the cursor and the first fetched feature in finally, on every
                // exit path including the early returns.
                ComReleaser = new ComReleaser();
                try
                {
                    // With recycling off, each fetched feature is its own object.
                    FeatureCursor = FeatureClass.Search(SF, false);
                    ComReleaser.ManageLifetime(FeatureCursor);
                    FTR = FeatureCursor.NextFeature();
                    ComReleaser.ManageLifetime(FTR);
                    ProcessedCount = 0;
                    // Both counts are taken once for the progress label; feature 3 of 40 filtered
                    // in a class of 100 shows "3/40 (100)".
                    TotalCount = FeatureClass.FeatureCount(null);
                    FeatureCount = FeatureClass.FeatureCount(SF);

                    while (FTR != null)
                    {
                        ProcessedCount++;
                        ProgressLabel.Text = $"{ProcessedCount}/{FeatureCount} ({TotalCount})";
                        // Processes pending window messages so the progress label repaints during
                        // the loop; other clicks on the form are handled meanwhile too.
                        Application.DoEvents();
                        if (NonVersionedEdit)
                        {
                            // Each feature is its own edit operation, so finally aborts only the
                            // operation open at the time of a failure.
                            WEDIT.StartEditOperation();
                        }
                        // Only features that got at least one new Z are stored and get attributes
                        // set; the rest are counted for the closing message.
                        if (this.ChangeGeometryElevation(FTR, this.Surface))
                        {
                            if (this.ETAK)
                            {
                                this.SetField(FTR, ETAKFlds.ChangerField, ETAKFlds.EditorName);
                                // ChangeDateField gets the local time of this feature's update.
                                this.SetField(FTR, ETAKFlds.ChangeDateField, DateTime.Now);
                                this.SetField(FTR, ETAKFlds.HeightSourceField, NewValue);
                            }
                            else
                            {
                                this.SetField(FTR, FieldIndex, NewValue);
                            }
                            FTR.Store();
                        }
                        else
                        {
                            FeaturesWithoutElevation++;
                        }
                        if (NonVersionedEdit)
                        {
                            WEDIT.StopEditOperation();
                        }
                        // The limit counts every feature fetched, updated or not; with MaxCount 5
                        // the loop stops after the fifth feature.
                        if (MaxCount > 0L && ProcessedCount >= MaxCount)
                        {
                            FTR = null;
                        }
                        else
                        {
                            FTR = FeatureCursor.NextFeature();
                        }
                    }

                    if (NonVersionedEdit)
                    {
                        // Remote databases are saved through SaveEdits so version conflicts can be
                        // reconciled; other workspaces are saved directly.
                        if (ws.Type == esriWorkspaceType.esriRemoteDatabaseWorkspace)
                        {
                            VWS = (IVersionedWorkspace)ws;
                            int Status = SaveEdits(WEDIT, VWS);
                            int i = 0;

                            // The save is repeated while it returns 1, with at most 10 repeats
                            // after the first attempt. When the tenth repeat still returns 1, the
                            // run ends with a message; -1 ends it at once, as SaveEdits has
                            // already told why.
                            while (Status == 1 && i < 10)
                            {
                                Status = SaveEdits(WEDIT, VWS);
                                i++;

                                if (i == 10 && Status == 1)
                                {
                                    Cursor.Current = Cursors.Default;
                                    ErrorMsg("Salvestada prooviti 10 korda, ikka esineb konflikte!\r\nLõpetan salvestamata.");
                                    return;
                                }
                            }
                            if (Status != 0)
                            {
                                return;
                            }
                        }
                        else
                        {
                            WEDIT.StopEditing(true);
                        }
                    }
                }
                finally
                {
                    // A run that ends without saving leaves no edit operation or session open;
                    // its edits are dropped.
                    if (NonVersionedEdit && WEDIT.IsBeingEdited())
                    {
                        if (((IWorkspaceEdit2)WEDIT).IsInEditOperation)
                        {
                            WEDIT.AbortEditOperation();
                        }
                        WEDIT.StopEditing(false);
                    }
                    if (ComReleaser != null)
                        ComReleaser.Dispose();
                }
                Cursor.Current = Cursors.Default;
                // The count covers features that got no new Z, whether from void samples or, with
                // the checkbox set, because no vertex had Z equal to 0.
                if (FeaturesWithoutElevation > 0L)
                {
                    MessageBox.Show(this, "VALMIS! Kõrgusmudelilt ei leitud uut kõrgusväärtust " + FeaturesWithoutElevation + " objektile", "Elev", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                }
                else
                {
                    MessageBox.Show(this, "VALMIS!", "Elev", MessageBoxButtons.OK, MessageBoxIcon.Asterisk);

                }
                GC.Collect();
                // The filter box's leave handler is called directly to reset the label to 0 of the
                // current filtered count.
                FilterText_Leave(this.FilterText, EventArgs.Empty);
            }
            catch (COMException COMEr)
            {
                Cursor.Current = Cursors.Default;
                // Three codes end quietly because SetField uses the same codes and has already
                // shown a message before rethrowing. One other code is reported with the filter
                // text, and one with the class name.
                switch (COMEr.ErrorCode)
                {
                    case -2147220985:
                        ErrorMsg("Vigane tärkfilter '{0}'!", this.FilterText.Text);
                        break;
                    case -2147217395:
                    case -2147219880:
                    case -2147219879:
                        break;
                    case -2147216556:
                        IDataset C = (IDataset)this.Feature_GDS;
                        ErrorMsg("Nähtusklassile {0} kõrguste leidmine peab toimuma redigeerimissessioonis!"
                            , C.Name);
                        break;
                    default:
                        HandleException(COMEr);
                        break;
                }
            }
            catch (Exception er)
            {
                Cursor.Current = Cursors.Default;
                HandleException(er);
            }
        }
        /// <summary>
        /// Samples the surface at each vertex and writes the Z back; void samples leave a vertex
        /// unchanged. With NullValueCheckBox checked, only vertices whose Z is exactly 0.0 are
        /// changed. Returns true when at least one vertex changed. Points are handled alone; every
        /// other shape is treated as a point collection and assigned back to the feature even when
        /// nothing changed.
        /// </summary>
        bool ChangeGeometryElevation(IFeature F, ISurface SurfaceModel)
        {
            IPoint P;
            IPointCollection4 PC;
            double Z;
            bool Updated = false;
            int i;

            if (F.Shape.GeometryType == esriGeometryType.esriGeometryPoint)
            {
                P = F.Shape as IPoint;
                Z = SurfaceModel.GetElevation(P);
                if (!SurfaceModel.IsVoidZ(Z))
                {
                    if (this.NullValueCheckBox.CheckState == CheckState.Checked)
                    {
                        if (P.Z == 0.0)
                        {
                            P.Z = Z;
                            F.Shape = P;
                            Updated = true;
                        }
                    }
                    else
                    {
                        P.Z = Z;
                        F.Shape = P;
                        Updated = true;
                    }
                }
            }
            else
            {
                PC = F.Shape as IPointCollection4;
                for (i = 0; i < PC.PointCount; i++)
                {
                    P = PC.get_Point(i);
                    Z = SurfaceModel.GetElevation(P);
                    if (!SurfaceModel.IsVoidZ(Z))
                    {
                        if (this.NullValueCheckBox.CheckState == CheckState.Checked)
                        {
                            if (P.Z == 0.0)
                            {
                                P.Z = Z;
                                PC.UpdatePoint(i, P);
                                Updated = true;
                            }
                        }
                        else
                        {
                            P.Z = Z;
                            PC.UpdatePoint(i, P);
                            Updated = true;
                        }
                    }
                }
                F.Shape = PC as IGeometry5;
            }
            return Updated;
        }
        /// <summary>
        /// Writes NewValue to the field, turning null into DBNull; a negative index does nothing,
        /// which is how "no attribute" passes through. For three known COM codes it shows a message
        /// naming the field, and it rethrows every COM error so the run stops.
        /// </summary>
        private void SetField(IFeature F, int FieldIndex, object NewValue)
        {
            IObjectClass OC;
            try
            {
                if (FieldIndex < 0)
                {
                    return;
                }
                if (NewValue == null)
                {
                    F.set_Value(FieldIndex, DBNull.Value);
                }
                else
                {
                    F.set_Value(FieldIndex, NewValue);
                }
            }
            catch (COMException Er)
            {
                OC = F.Class;
                switch (Er.ErrorCode)
                {
                    case -2147219880:
                        ErrorMsg("Atribuut {0} ei ole redigeeritav!",
                        OC.Fields.get_Field(FieldIndex).Name);
                        break;
                    case -2147219879:
                        ErrorMsg("Atribuuti {0} ei saa salvestada tühja väärtust!",
                        OC.Fields.get_Field(FieldIndex).Name);
                        break;
                    case -2147217395:
                        ErrorMsg("Uus väärtus '{0}' ei vasta atribuudi {1} tüübile!",
                        NewValue.ToString(), OC.Fields.get_Field(FieldIndex).Name);
                        break;
                }
                throw;
            }
        }
        /// <summary>
        /// Fills HSNewValueCombo with the allowed height source codes, highest first. Codes come
        /// from the ALUSDOKUMENDID feature class, or from the KORGUSALLIKAD table when that class
        /// yields none. Null codes, 0 and 999 are skipped. With no codes at all it shows a message
        /// and leaves the combo empty.
        /// </summary>
        private void PopulateHSNewValueCombo(IWorkspace ws)
        {
            IEnumDataset EDS;
            IDataset DS;
            int Kood;
            object Value;
            string Allikas, Nimetus;

            try
            {
                this.HSNewValueCombo.Items.Clear();
                EDS = ws.get_Datasets(esriDatasetType.esriDTFeatureClass);
                DS = EDS.Next();
                // HSNewValueCodes is cleared together with the combo items so positions and codes
                // stay in step; stale entries would give a wrong code for a selection.
                HSNewValueCodes.Clear();
                SortedList<int, string> NameValueList = new SortedList<int, string>();

                while (DS != null)
                {
                    if (DS.Name == "ALUSDOKUMENDID" || DS.Name.EndsWith(".ALUSDOKUMENDID"))
                    {
                        IFeature feature;
                        IFeatureCursor cursor;
                        IFeatureClass FC = DS as IFeatureClass;
                        cursor = FC.Search(null, false);

                        while ((feature = cursor.NextFeature()) != null)
                        {
                            Value = feature.get_Value(FC.FindField("KORGUSKOOD"));
                            if (Value != DBNull.Value)
                            {
                                Kood = Convert.ToInt32(Value);
                                if (Kood == 0 || Kood == 999) continue;
                                Allikas = Convert.ToString(feature.get_Value(FC.FindField("ANDMEALLIKAS")));
                                Nimetus = Convert.ToString(feature.get_Value(FC.FindField("NIMETUS")));
                                // A repeated code makes Add throw; the catch skips it, so the
                                // first row with that code wins.
                                try
                                {
                                    NameValueList.Add(Kood, $"{Nimetus}/{Allikas} ({Kood})");
                                }
                                catch
                                {
                                    continue;
                                }
                            }
                        }
                        // The cursor is released right after reading, and the search stops at the
                        // first matching class.
                        ComReleaser.ReleaseCOMObject(cursor);
                        break;
                    }
                    DS = EDS.Next();
                }
                // The table is read only when the feature class gave no codes, either because it
                // is missing or because all its codes were skipped.
                if (NameValueList.Count == 0)
                {
                    EDS = ws.get_Datasets(esriDatasetType.esriDTTable);
                    DS = EDS.Next();
                    while (DS != null)
                    {
                        if (DS.Name == "KORGUSALLIKAD" || DS.Name.EndsWith(".KORGUSALLIKAD") )
                        {
                            ICursor cursor;
                            ITable HSTable = null;
                            IRow row = null;

                            HSTable = DS as ITable;
                            cursor = HSTable.Search(null, false);
                            while ((row = cursor.NextRow()) != null)
                            {
                                Value = row.get_Value(HSTable.FindField("KOOD"));
                                if (Value != DBNull.Value)
                                {
                                    Kood = Convert.ToInt32(Value);
                                    if (Kood == 0 || Kood == 999) continue;
                                    Nimetus = Convert.ToString(row.get_Value(HSTable.FindField("NIMETUS")));
                                    // Table items show only the name and code, while items from
                                    // the feature class also show the source value.
                                    NameValueList.Add(Kood, $"{Nimetus} ({Kood})");
                                }
                            }
                            ComReleaser.ReleaseCOMObject(cursor);
                            break;
                        }
                        DS = EDS.Next();
                    }
                }
                if (NameValueList.Count == 0)
                {
                    ErrorMsg("Ei leitud ühtki ETAK alusdokumenti ega kõrgusallikat!");
                    return;
                }
                // SortedList keeps codes ascending, and the combo is filled from the highest code
                // down. HSNewValueCodes maps each combo position to its code. Example: codes 3, 7
                // and 12 give combo items 12, 7, 3 and HSNewValueCodes {0:12, 1:7, 2:3}.
                for (int i = 0; i < NameValueList.Count; i++)
                {
                    this.HSNewValueCombo.Items.Add(NameValueList[NameValueList.Keys[NameValueList.Count - i - 1]]);
                    HSNewValueCodes.Add(i, NameValueList.Keys[NameValueList.Count - i - 1]);
                }
            }
            catch (Exception er)
            {
                HandleException(er);
            }
        }
        /// <summary>
        /// Tries the directory user principal first; when that throws, it returns
        /// Environment.UserName, or the Windows identity name if that is null. When the principal
        /// lookup succeeds, the value returned is the principal's Name, read again, not the
        /// UserPrincipalName fetched for the test.
        /// </summary>
        private string GetEditorName()
        {
            string FullName;

            try
            {
                FullName = System.DirectoryServices.AccountManagement.UserPrincipal.Current.UserPrincipalName;
            }
            catch (Exception)
            {
                FullName = null;
            }
            string ShortName = Environment.UserName;
            if (FullName == null)
            {
                if (ShortName == null)
                {
                    return System.Security.Principal.WindowsIdentity.GetCurrent().Name;
                }
                else
                {
                    return Environment.UserName;
                }
            }
            return System.DirectoryServices.AccountManagement.UserPrincipal.Current.Name;
        }
        /// <summary>
        /// Creates new dialog and displays given error message
        /// </summary>
        public void ErrorMsg(string Message, params object[] Args)
        {
            string S;
            // Message is a composite format string, so literal braces in it must be doubled.
            S = string.Format(Message, Args);
            MessageBox.Show(this, S, "Elev - viga!", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        /// <summary>
        /// Processes exception.
        /// </summary>
        /// <param name="Ex">Catched exception</param>
        /// <remarks>Displays error dialog about unexpected exception and script place</remarks>
        public void HandleException(System.Exception Ex)
        {
            System.Reflection.Module ExecutingModule = System.Reflection.Assembly.GetExecutingAssembly().GetModules()[0];
            var trace = new System.Diagnostics.StackTrace(Ex, true);
            // Placeholder order differs from argument order: the dialog shows module name,
            // exception type, message, then the stack trace, which includes file and line data
            // when available.
            ErrorMsg("Viga moodulis {0}\n{3}\n{2}\n\n{1}", ExecutingModule.Name, trace.ToString(), Ex.Message, Ex.GetType().ToString());
        }
		/// <summary>
        /// Creates new spatial filter.
		/// </summary>
		/// <param name="SpatialFilter">Geometry to use as spatial filter, if null no filter is used</param>
		/// <param name="WhereClause">Where clause to use, if null no filter is used</param>
		ISpatialFilter CreateFilter(IGeometry SpatialFilter, string WhereClause)
		{
			ISpatialFilter SF;
			try
			{
				// The where clause is attached only to a spatial filter, so with no geometry it is
				// dropped along with it.
				if (SpatialFilter != null)
				{
					SF = new SpatialFilterClass();
					SF.Geometry = SpatialFilter;
					// Intersects also keeps features that only partly overlap the surface extent.
					SF.SpatialRel = esriSpatialRelEnum.esriSpatialRelIntersects;
					SF.SearchOrder = esriSearchOrder.esriSearchOrderSpatial;
					if (WhereClause != null && !(WhereClause == ""))
					{
						SF.SubFields = "*";
						SF.WhereClause = WhereClause;
					}
					return SF;
				}
				else
				{
					return null;
				}
			}
			catch (Exception Er)
			{
				HandleException(Er);
				return null;
			}
		}
		/// <summary>
		/// Calculates count of features in layer and also calculates number of filtered features based on current filter
		/// </summary>
		/// <param name="FC">Feature class to calculate from</param>
		/// <param name="AttrFilter">Filter for attributes</param>
		/// <param name="TotalCount">Total count of features</param>
		/// <param name="FilteredCount">Count of filtered features</param>
		void CalculateFilteredCount(IFeatureClass FC, string AttrFilter, out long TotalCount, out long FilteredCount)
		{
			try
			{
				if (FC == null)
				{
					TotalCount = FilteredCount = 0L;
					return;
				}
				TotalCount = FC.FeatureCount(null);

                // Without a surface only the attribute filter applies; with one, the surface
                // extent applies as well. With no surface and an empty filter box, FilteredCount
                // equals TotalCount.
                if (Surface_GDS == null)
                {
                    IQueryFilter QF;

                    QF = new QueryFilterClass();

                    if (this.FilterText.Text == "")
                    {
                        FilteredCount = TotalCount;
                    }
                    else
                    {
                        QF.SubFields = "*";
                        QF.WhereClause = AttrFilter;
                        FilteredCount = FC.FeatureCount(QF);
                    }
                }
                else
                {
                    ISpatialFilter SF;
                    SF = CreateFilter(this.Surface_GDS.Extent, AttrFilter);
                    FilteredCount = FC.FeatureCount(SF);
                }
            }
			catch (Exception er)
			{
				HandleException(er);
				TotalCount = FilteredCount = 0L;
			}
		}

        /// <summary>
        /// Checks that both datasets are chosen, then rebuilds the surface and runs the update.
        /// SetSurface runs on every click, so a terrain's TIN is rebuilt each run.
        /// </summary>
        private void ProceedButton_Click(object sender, EventArgs e)
        {
            try
            {
                if (Feature_GDS == null)
                {
                    ErrorMsg("Nähtusklass valimata!");
                    return;
                }
                if (Surface_GDS == null)
                {
                    ErrorMsg("Kõrgusmudel valimata!");
                    return;
                }
                SetSurface();
                this.CalculateElevations();
            }
            catch (Exception er)
            {
                HandleException(er);
            }
        }
        void HSCombo_SelectedIndexChanged(object Sender, EventArgs E)
        {
            // Position 0 is the blank "no attribute" entry, and -1 is no selection, so the new
            // value box is enabled only for a real field.
            if (((ComboBox)Sender).SelectedIndex <= 0)
            {
                this.HSNewValueCombo.Enabled = false;
            }
            else
            {
                this.HSNewValueCombo.Enabled = true;
            }
            long FilteredCount, TotalCount;
            CalculateFilteredCount(Feature_GDS as IFeatureClass, this.FilterText.Text.Trim(), out TotalCount, out FilteredCount);
            this.ProgressLabel.Text = String.Format("{0}/{1} ({2})", 0, FilteredCount, TotalCount);
        }
        /// <summary>
        /// Only recounts and resets the label to 0 processed; the counts do not depend on the
        /// chosen value.
        /// </summary>
        void HSNewValueCombo_SelectedIndexChanged(object sender, EventArgs e)
        {
            long FilteredCount, TotalCount;
            CalculateFilteredCount(Feature_GDS as IFeatureClass, this.FilterText.Text.Trim(), out TotalCount, out FilteredCount);
            this.ProgressLabel.Text = String.Format("{0}/{1} ({2})", 0, FilteredCount, TotalCount);
        }

        void HSNewValueCombo_TextChanged(object Sender, EventArgs E)
        {
            long FilteredCount, TotalCount;
            CalculateFilteredCount(Feature_GDS as IFeatureClass, this.FilterText.Text.Trim(), out TotalCount, out FilteredCount);
            this.ProgressLabel.Text = String.Format("{0}/{1} ({2})", 0, FilteredCount, TotalCount);
        }

		/// <summary>
		/// Recounts with the trimmed filter when focus leaves the box. An invalid filter is
		/// reported through HandleException and shows "0/0 (0)".
		/// </summary>
		private void FilterText_Leave(object sender, EventArgs e)
		{
			this.Cursor = Cursors.WaitCursor;
			long FilteredCount, TotalCount;
			CalculateFilteredCount(Feature_GDS as IFeatureClass, this.FilterText.Text.Trim(), out TotalCount, out FilteredCount);
			this.ProgressLabel.Text = String.Format("{0}/{1} ({2})", 0, FilteredCount, TotalCount);
			this.Cursor = Cursors.Default;
		}

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ElevForm));
            this.Nahtusklass = new System.Windows.Forms.GroupBox();
            this.FilterText = new System.Windows.Forms.TextBox();
            this.HSNewValueCombo = new System.Windows.Forms.ComboBox();
            this.label4 = new System.Windows.Forms.Label();
            this.HSCombo = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.FeatureNameLabel = new System.Windows.Forms.Label();
            this.FindFeatureButton = new System.Windows.Forms.Button();
            this.Korgusmudel = new System.Windows.Forms.GroupBox();
            this.TerrainNameLabel = new System.Windows.Forms.Label();
            this.FindTerrainButton = new System.Windows.Forms.Button();
            this.ProceedButton = new System.Windows.Forms.Button();
            this.ExitButton = new System.Windows.Forms.Button();
            this.VersionLabel = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.MaxFeatures = new System.Windows.Forms.TextBox();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.Tootlemine = new System.Windows.Forms.GroupBox();
            this.NullValueCheckBox = new System.Windows.Forms.CheckBox();
            this.Nahtusklass.SuspendLayout();
            this.Korgusmudel.SuspendLayout();
            this.Tootlemine.SuspendLayout();
            this.SuspendLayout();
            // 
            // Nahtusklass
            // 
            this.Nahtusklass.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Nahtusklass.Controls.Add(this.FilterText);
            this.Nahtusklass.Controls.Add(this.HSNewValueCombo);
            this.Nahtusklass.Controls.Add(this.label4);
            this.Nahtusklass.Controls.Add(this.HSCombo);
            this.Nahtusklass.Controls.Add(this.label3);
            this.Nahtusklass.Controls.Add(this.label2);
            this.Nahtusklass.Controls.Add(this.FeatureNameLabel);
            this.Nahtusklass.Controls.Add(this.FindFeatureButton);
            this.Nahtusklass.Location = new System.Drawing.Point(12, 12);
            this.Nahtusklass.Name = "Nahtusklass";
            this.Nahtusklass.Size = new System.Drawing.Size(558, 147);
            this.Nahtusklass.TabIndex = 1;
            this.Nahtusklass.TabStop = false;
            this.Nahtusklass.Text = "Nähtusklass";
            // 
            // FilterText
            // 
            this.FilterText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FilterText.Enabled = false;
            this.FilterText.Location = new System.Drawing.Point(119, 65);
            this.FilterText.Name = "FilterText";
            this.FilterText.Size = new System.Drawing.Size(433, 20);
            this.FilterText.TabIndex = 19;
            this.FilterText.Leave += new System.EventHandler(this.FilterText_Leave);
            // 
            // HSNewValueCombo
            // 
            this.HSNewValueCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HSNewValueCombo.Enabled = false;
            this.HSNewValueCombo.FormattingEnabled = true;
            this.HSNewValueCombo.Location = new System.Drawing.Point(119, 114);
            this.HSNewValueCombo.Name = "HSNewValueCombo";
            this.HSNewValueCombo.Size = new System.Drawing.Size(433, 21);
            this.HSNewValueCombo.TabIndex = 18;
            this.HSNewValueCombo.SelectedIndexChanged += new System.EventHandler(this.HSNewValueCombo_SelectedIndexChanged);
            this.HSNewValueCombo.TextChanged += new System.EventHandler(this.HSNewValueCombo_TextChanged);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 118);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(67, 13);
            this.label4.TabIndex = 17;
            this.label4.Text = "Uus väärtus:";
            // 
            // HSCombo
            // 
            this.HSCombo.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.HSCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.HSCombo.Enabled = false;
            this.HSCombo.FormattingEnabled = true;
            this.HSCombo.Location = new System.Drawing.Point(119, 89);
            this.HSCombo.Name = "HSCombo";
            this.HSCombo.Size = new System.Drawing.Size(433, 21);
            this.HSCombo.TabIndex = 16;
            this.HSCombo.SelectedIndexChanged += new System.EventHandler(this.HSCombo_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 69);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(51, 13);
            this.label3.TabIndex = 15;
            this.label3.Text = "Tärkfilter:";
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(6, 93);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(96, 13);
            this.label2.TabIndex = 14;
            this.label2.Text = "Muudetav atribuut:";
            // 
            // FeatureNameLabel
            // 
            this.FeatureNameLabel.AutoSize = true;
            this.FeatureNameLabel.Location = new System.Drawing.Point(6, 25);
            this.FeatureNameLabel.Name = "FeatureNameLabel";
            this.FeatureNameLabel.Size = new System.Drawing.Size(10, 13);
            this.FeatureNameLabel.TabIndex = 1;
            this.FeatureNameLabel.Text = " ";
            this.FeatureNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FindFeatureButton
            // 
            this.FindFeatureButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.FindFeatureButton.Location = new System.Drawing.Point(452, 17);
            this.FindFeatureButton.Name = "FindFeatureButton";
            this.FindFeatureButton.Size = new System.Drawing.Size(100, 29);
            this.FindFeatureButton.TabIndex = 0;
            this.FindFeatureButton.Text = "Vali klass";
            this.FindFeatureButton.UseVisualStyleBackColor = true;
            this.FindFeatureButton.Click += new System.EventHandler(this.FindFeatureButton_Click);
            // 
            // Korgusmudel
            // 
            this.Korgusmudel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Korgusmudel.Controls.Add(this.TerrainNameLabel);
            this.Korgusmudel.Controls.Add(this.FindTerrainButton);
            this.Korgusmudel.Location = new System.Drawing.Point(12, 165);
            this.Korgusmudel.Name = "Korgusmudel";
            this.Korgusmudel.Size = new System.Drawing.Size(558, 63);
            this.Korgusmudel.TabIndex = 2;
            this.Korgusmudel.TabStop = false;
            this.Korgusmudel.Text = "Kõrgusmudel";
            // 
            // TerrainNameLabel
            // 
            this.TerrainNameLabel.AutoSize = true;
            this.TerrainNameLabel.Location = new System.Drawing.Point(6, 25);
            this.TerrainNameLabel.Name = "TerrainNameLabel";
            this.TerrainNameLabel.Size = new System.Drawing.Size(10, 13);
            this.TerrainNameLabel.TabIndex = 6;
            this.TerrainNameLabel.Text = " ";
            this.TerrainNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // FindTerrainButton
            // 
            this.FindTerrainButton.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FindTerrainButton.Location = new System.Drawing.Point(452, 17);
            this.FindTerrainButton.Name = "FindTerrainButton";
            this.FindTerrainButton.Size = new System.Drawing.Size(100, 29);
            this.FindTerrainButton.TabIndex = 2;
            this.FindTerrainButton.Text = "Vali mudel";
            this.FindTerrainButton.UseVisualStyleBackColor = true;
            this.FindTerrainButton.Click += new System.EventHandler(this.FindTerrainButton_Click);
            // 
            // ProceedButton
            // 
            this.ProceedButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.ProceedButton.Location = new System.Drawing.Point(48, 391);
            this.ProceedButton.Name = "ProceedButton";
            this.ProceedButton.Size = new System.Drawing.Size(133, 36);
            this.ProceedButton.TabIndex = 9;
            this.ProceedButton.Text = "Leia kõrgused";
            this.ProceedButton.UseVisualStyleBackColor = true;
            this.ProceedButton.Click += new System.EventHandler(this.ProceedButton_Click);
            // 
            // ExitButton
            // 
            this.ExitButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.ExitButton.Location = new System.Drawing.Point(400, 391);
            this.ExitButton.Name = "ExitButton";
            this.ExitButton.Size = new System.Drawing.Size(133, 36);
            this.ExitButton.TabIndex = 10;
            this.ExitButton.Text = "Välju";
            this.ExitButton.UseVisualStyleBackColor = true;
            this.ExitButton.Click += new System.EventHandler(this.ExitButton_Click);
            // 
            // VersionLabel
            // 
            this.VersionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.VersionLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.VersionLabel.Location = new System.Drawing.Point(12, 442);
            this.VersionLabel.Name = "VersionLabel";
            this.VersionLabel.Size = new System.Drawing.Size(558, 20);
            this.VersionLabel.TabIndex = 11;
            this.VersionLabel.Text = "VERSIOON";
            this.VersionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 26);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(232, 13);
            this.label5.TabIndex = 0;
            this.label5.Text = "Maksimaalne töötlemisele kuuluv objektide arv: ";
            // 
            // MaxFeatures
            // 
            this.MaxFeatures.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.MaxFeatures.Location = new System.Drawing.Point(255, 22);
            this.MaxFeatures.Name = "MaxFeatures";
            this.MaxFeatures.Size = new System.Drawing.Size(297, 20);
            this.MaxFeatures.TabIndex = 6;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(186)));
            this.ProgressLabel.Location = new System.Drawing.Point(6, 54);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(407, 16);
            this.ProgressLabel.TabIndex = 7;
            this.ProgressLabel.Text = "0/0/(0)";
            this.ProgressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // Tootlemine
            // 
            this.Tootlemine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Tootlemine.Controls.Add(this.ProgressLabel);
            this.Tootlemine.Controls.Add(this.MaxFeatures);
            this.Tootlemine.Controls.Add(this.label5);
            this.Tootlemine.Location = new System.Drawing.Point(12, 234);
            this.Tootlemine.Name = "Tootlemine";
            this.Tootlemine.Size = new System.Drawing.Size(558, 85);
            this.Tootlemine.TabIndex = 8;
            this.Tootlemine.TabStop = false;
            this.Tootlemine.Text = "Töötlemine";
            // 
            // NullValueCheckBox
            // 
            this.NullValueCheckBox.AutoSize = true;
            this.NullValueCheckBox.Location = new System.Drawing.Point(13, 338);
            this.NullValueCheckBox.Name = "NullValueCheckBox";
            this.NullValueCheckBox.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.NullValueCheckBox.Size = new System.Drawing.Size(311, 17);
            this.NullValueCheckBox.TabIndex = 12;
            this.NullValueCheckBox.Text = "Määra uus kõrgus ainult punktidele, mille kõrgusväärtus on 0";
            this.NullValueCheckBox.UseVisualStyleBackColor = true;
            // 
            // ElevForm
            // 
            this.AcceptButton = this.ProceedButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.ExitButton;
            this.ClientSize = new System.Drawing.Size(581, 468);
            this.Controls.Add(this.NullValueCheckBox);
            this.Controls.Add(this.VersionLabel);
            this.Controls.Add(this.ExitButton);
            this.Controls.Add(this.ProceedButton);
            this.Controls.Add(this.Nahtusklass);
            this.Controls.Add(this.Tootlemine);
            this.Controls.Add(this.Korgusmudel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(450, 450);
            this.Name = "ElevForm";
            this.Text = "Elev";
            this.Nahtusklass.ResumeLayout(false);
            this.Nahtusklass.PerformLayout();
            this.Korgusmudel.ResumeLayout(false);
            this.Korgusmudel.PerformLayout();
            this.Tootlemine.ResumeLayout(false);
            this.Tootlemine.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
	}
}
