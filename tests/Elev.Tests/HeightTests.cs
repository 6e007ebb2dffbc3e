/*
 * Drives Elev's height run end to end against throwaway SQLite files and a 3-by-3 ASCII grid
 * written beside them. Each test picks a table and the grid through the input boxes that the find
 * buttons open, sets controls, clicks the run button, then checks the message box text, the count
 * label as it stood then, and the stored shapes and columns. Expected heights are bilinear between
 * cell centres; a vertex outside the span of centres, or next to the no-data cell, keeps its Z.
 */
using System;
using System.Windows.Forms;
using Xunit;
using static Elev.Tests.Session;

namespace Elev.Tests
{
    public class HeightTests
    {
        // Cell centres at 0.5, 1.5 and 2.5; the cell whose centre is (2.5, 0.5) has no data.
        const string Grid = "ncols 3\nnrows 3\nxllcorner 0\nyllcorner 0\ncellsize 1\nNODATA_value -9999\n30 31 32\n20 21 22\n10 11 -9999\n";

        /// <summary>Makes the database and the grid, and chooses the table and the grid in Elev.</summary>
        static string Choose(Form Main, string Statements, string Table)
        {
            string Database = NewDatabase(Statements);
            // The input answers the box the button opens, naming the table as database path,
            // slash, table name.
            Click(Main, "FindFeatureButton", Database + "/" + Table);
            Click(Main, "FindTerrainButton", Grid(Database, HeightTests.Grid));
            return Database;
        }
        /// <summary>
        /// Rows come back in OBJECTID order as an array, so Assert.Equal compares them element by
        /// element.
        /// </summary>
        static object[] Shapes(string Database, string Table) => Column(Database, $"SELECT SHAPE FROM {Table} ORDER BY OBJECTID").ToArray();

        [Fact]
        public void ModelLabelShowsBandAndCountKeepsFeaturesOverIt()
        {
            Run(Main =>
            {
                string Database = Choose(Main, FeatureClassTests.Points, "PUNKTID");
                Assert.Equal(System.IO.Path.GetDirectoryName(Database) + "/dem.asc/Band_1", Control<Label>(Main, "TerrainNameLabel").Text);
                // The label reads handled/over-grid (total): nothing handled yet, two of the three
                // features lie over the grid, and the point at (9, 9) does not.
                Assert.Equal("0/2 (3)", Control<Label>(Main, "ProgressLabel").Text);
            });
        }

        [Fact]
        public void RunWritesBilinearHeightsAndAttribute()
        {
            Run(Main =>
            {
                string Database = Choose(Main, @"
                    CREATE TABLE PUNKTID (OBJECTID INTEGER PRIMARY KEY, SHAPE GEOMETRYZ, KOOD INTEGER);
                    INSERT INTO PUNKTID VALUES (1, 'POINT Z (1.5 1.5 0)', 1), (2, 'LINESTRING Z (1 2 0, 2 2.5 0, 2.8 2.9 4)', 2),
                        (3, 'POINT Z (2.2 0.8 7)', 3), (4, 'POINT Z (9 9 0)', 4);", "PUNKTID");
                Control<ComboBox>(Main, "HSCombo").SelectedItem = "KOOD";
                Control<ComboBox>(Main, "HSNewValueCombo").Text = "9";
                Click(Main, "ProceedButton");
                // Point 3 at (2.2, 0.8) needs the no-data cell, so it is the one reported; point 4
                // at (9, 9) lies off the grid and is not counted.
                Assert.Equal("Elev: VALMIS! Kõrgusmudelilt ei leitud uut kõrgusväärtust 1 objektile", Assert.Single(Messages));
                Assert.Equal("3/3 (4)", ProgressAtMessage);
                // Point 1 sits on a centre: 21. Vertex (1, 2) averages 20, 21, 30 and 31 to 25.5;
                // (2, 2.5) averages 31 and 32 to 31.5; (2.8, 2.9) lies past the last centres and
                // keeps 4.
                Assert.Equal(new object[] { "POINT Z (1.5 1.5 21)", "LINESTRING Z (1 2 25.5, 2 2.5 31.5, 2.8 2.9 4)", "POINT Z (2.2 0.8 7)", "POINT Z (9 9 0)" },
                    Shapes(Database, "PUNKTID"));
                // Only features that got a height take the new value 9.
                Assert.Equal(new object[] { 9L, 9L, 3L, 4L }, Column(Database, "SELECT KOOD FROM PUNKTID ORDER BY OBJECTID").ToArray());
            });
        }

        [Fact]
        public void MaxCountStopsRunRejectsSignAndZeroMeansNoLimit()
        {
            Run(Main =>
            {
                string Database = Choose(Main, FeatureClassTests.Points, "PUNKTID");
                var MaxCount = Control<TextBox>(Main, "MaxFeatures");
                MaxCount.Text = "-5";
                Click(Main, "ProceedButton");
                // A negative limit is refused before anything is written.
                Assert.Equal("Elev - viga!: Imelik ja sobimatu maksiaalne töödeldavate objektide arv: -5", Assert.Single(Messages));
                Assert.Equal(new object[] { "POINT Z (1 1 0)", "LINESTRING Z (0 0 0, 2 2 0)", "POINT Z (9 9 0)" }, Shapes(Database, "PUNKTID"));

                MaxCount.Text = "1";
                Click(Main, "ProceedButton");
                Assert.Equal("1/2 (3)", ProgressAtMessage);
                // Limit 1 handles only the first point: (1, 1) averages 10, 11, 20 and 21 to 15.5.
                Assert.Equal(new object[] { "POINT Z (1 1 15.5)", "LINESTRING Z (0 0 0, 2 2 0)", "POINT Z (9 9 0)" }, Shapes(Database, "PUNKTID"));

                MaxCount.Text = "0";
                Click(Main, "ProceedButton");
                // Zero lifts the limit; the line's (2, 2) averages 21, 22, 31 and 32 to 26.5,
                // while (0, 0) lies outside the centres and keeps 0.
                Assert.Equal("2/2 (3)", ProgressAtMessage);
                Assert.Equal("LINESTRING Z (0 0 0, 2 2 26.5)", Shapes(Database, "PUNKTID")[1]);
            });
        }

        [Fact]
        public void OnlyZeroBoxChangesOnlyVerticesWithZeroZ()
        {
            Run(Main =>
            {
                string Database = Choose(Main, @"
                    CREATE TABLE PUNKTID (OBJECTID INTEGER PRIMARY KEY, SHAPE GEOMETRYZ);
                    INSERT INTO PUNKTID VALUES (1, 'LINESTRING Z (1 1 0, 2 2 0.001)'), (2, 'POINT Z (1.5 1.5 5)');", "PUNKTID");
                // Only Z exactly 0 is replaced; 0.001 stays.
                Control<CheckBox>(Main, "NullValueCheckBox").Checked = true;
                Click(Main, "ProceedButton");
                // The point at Z 5 has no zero vertex, so it is the object reported.
                Assert.Equal("Elev: VALMIS! Kõrgusmudelilt ei leitud uut kõrgusväärtust 1 objektile", Assert.Single(Messages));
                Assert.Equal(new object[] { "LINESTRING Z (1 1 15.5, 2 2 0.001)", "POINT Z (1.5 1.5 5)" }, Shapes(Database, "PUNKTID"));
            });
        }

        [Fact]
        public void EtakRunWritesEditorTimeAndHeightSource()
        {
            Run(Main =>
            {
                string Database = Choose(Main, FeatureClassTests.Etak + FeatureClassTests.Documents, "ETAK");
                // One second of slack below the run start.
                DateTime Before = DateTime.Now.AddSeconds(-1);
                Click(Main, "ProceedButton");
                Assert.Equal("Elev: VALMIS!", Assert.Single(Messages));
                Assert.Equal(new object[] { "POINT Z (1 1 15.5)" }, Shapes(Database, "ETAK"));
                Assert.Equal(Environment.UserName, Column(Database, "SELECT MUUTJA FROM ETAK")[0]);
                Assert.InRange((DateTime)Column(Database, "SELECT MUUTMISAEG FROM ETAK")[0], Before, DateTime.Now);
                Assert.Equal(12L, Column(Database, "SELECT KORGUSALLIKA_ID FROM ETAK")[0]);
            });
        }

        [Fact]
        public void RunStopsWithItsMessageAndWritesNothing()
        {
            Run(Main =>
            {
                // Each click clears Messages, so every Assert.Single sees only that click's box;
                // the checks come in order: feature class, terrain, new value, filter.
                Click(Main, "ProceedButton");
                Assert.Equal("Elev - viga!: Nähtusklass valimata!", Assert.Single(Messages));
                string Database = NewDatabase(FeatureClassTests.Points);
                Click(Main, "FindFeatureButton", Database + "/PUNKTID");
                Click(Main, "ProceedButton");
                Assert.Equal("Elev - viga!: Kõrgusmudel valimata!", Assert.Single(Messages));

                Click(Main, "FindTerrainButton", Grid(Database, HeightTests.Grid));
                Control<ComboBox>(Main, "HSCombo").SelectedItem = "KOOD";
                Control<ComboBox>(Main, "HSNewValueCombo").Text = "abc";
                Click(Main, "ProceedButton");
                Assert.Equal("Elev - viga!: Imelik ja sobimatu uus väärtus 'abc' atribuudile KOOD!", Assert.Single(Messages));

                // Emptying the new value lets the run reach the filter check.
                Control<ComboBox>(Main, "HSNewValueCombo").Text = "";
                Control<TextBox>(Main, "FilterText").Text = "KOOD >";
                Click(Main, "ProceedButton");
                Assert.Equal("Elev - viga!: Vigane tärkfilter 'KOOD >'!", Assert.Single(Messages));
                // No refused run changed a shape or a KOOD value.
                Assert.Equal(new object[] { "POINT Z (1 1 0)", "LINESTRING Z (0 0 0, 2 2 0)", "POINT Z (9 9 0)" }, Shapes(Database, "PUNKTID"));
                Assert.Equal(new object[] { 1L, 3L, 5L }, Column(Database, "SELECT KOOD FROM PUNKTID ORDER BY OBJECTID").ToArray());
            });
        }
    }
}
