/*
 * Drives ElevForm against SQLite databases built from the SQL constants and checks its labels,
 * combo items and shown messages. Session.Run supplies the form; the extra argument to Click is
 * the dataset path given when the button asks, and null gives none. In the progress label "0/N
 * (M)", N is the number of rows the filter keeps and M the number of all rows of the class. ETAK
 * classes are checked for the locked height-source field and for the code lists read from the
 * source tables.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static Elev.Tests.Session;

namespace Elev.Tests
{
    public class FeatureClassTests
    {
        /// <summary>
        /// PUNKTID's SHAPE type ends in Z, so the stub gives it Z values; its three rows, a point,
        /// a line and another point, have KOOD 1, 3 and 5, which the filter tests count against.
        /// TASAND has no Z and no rows.
        /// </summary>
        public const string Points = @"
            CREATE TABLE PUNKTID (OBJECTID INTEGER PRIMARY KEY, SHAPE GEOMETRYZ, KOOD INTEGER, NIMI TEXT);
            INSERT INTO PUNKTID VALUES (1, 'POINT Z (1 1 0)', 1, 'a'), (2, 'LINESTRING Z (0 0 0, 2 2 0)', 3, 'b'), (3, 'POINT Z (9 9 0)', 5, 'c');
            CREATE TABLE TASAND (OBJECTID INTEGER PRIMARY KEY, SHAPE GEOMETRY, KOOD INTEGER);";
        /// <summary>
        /// One ETAK row whose changer, change date and height-source fields are empty, so the
        /// progress label reads 0/1 (1).
        /// </summary>
        public const string Etak = @"
            CREATE TABLE ETAK (OBJECTID INTEGER PRIMARY KEY, SHAPE GEOMETRYZ, MUUTJA TEXT, MUUTMISAEG DATE, KORGUSALLIKA_ID INTEGER, ETAK_ID INTEGER);
            INSERT INTO ETAK VALUES (1, 'POINT Z (1 1 0)', NULL, NULL, NULL, 1);";
        /// <summary>
        /// Codes 3, 12, 0, 999, 12, NULL and 7: the test expects 0, 999 and NULL left out, the
        /// second 12 (row 5) dropped in favour of row 2, and the rest listed down as 12, 7, 3, each
        /// shown as NIMETUS/ANDMEALLIKAS (code).
        /// </summary>
        public const string Documents = @"
            CREATE TABLE ALUSDOKUMENDID (OBJECTID INTEGER PRIMARY KEY, SHAPE GEOMETRY, KORGUSKOOD INTEGER, ANDMEALLIKAS TEXT, NIMETUS TEXT);
            INSERT INTO ALUSDOKUMENDID VALUES (1, NULL, 3, 'A3', 'N3'), (2, NULL, 12, 'A12', 'N12'), (3, NULL, 0, 'A0', 'N0'),
                (4, NULL, 999, 'A999', 'N999'), (5, NULL, 12, 'B12', 'M12'), (6, NULL, NULL, 'A', 'N'), (7, NULL, 7, 'A7', 'N7');";

        /// <summary>
        /// Cast&lt;string&gt; assumes every combo item is a string.
        /// </summary>
        static string[] Items(ComboBox Combo) => Combo.Items.Cast<string>().ToArray();

        [Fact]
        public void ClassWithZFillsLabelsFieldsAndCountsOthersAreRefused()
        {
            Run(Main =>
            {
                string Database = NewDatabase(Points);
                Click(Main, "FindFeatureButton", Database + "/PUNKTID");
                Assert.Equal(Database + "/PUNKTID", Control<Label>(Main, "FeatureNameLabel").Text);
                // The height-source combo lists an empty first entry, then every column in table
                // order, SHAPE included.
                Assert.Equal(new[] { "", "OBJECTID", "SHAPE", "KOOD", "NIMI" }, Items(Control<ComboBox>(Main, "HSCombo")));
                // All three rows count, the line as well as the two points.
                Assert.Equal("0/3 (3)", Control<Label>(Main, "ProgressLabel").Text);

                Click(Main, "FindFeatureButton", Database + "/TASAND");
                // A class without Z is refused with one message and not kept, so Proceed then
                // reports that no class is chosen.
                Assert.Equal(": Palun valige nähtusklass, millel eksisteerivad Z-koordinaadid!", Assert.Single(Messages));
                Click(Main, "ProceedButton");
                Assert.Equal("Elev - viga!: Nähtusklass valimata!", Assert.Single(Messages));

                // Giving no path clears the name, resets the counts to 0/0 (0) and empties the
                // field list.
                Click(Main, "FindFeatureButton", (string)null);
                Assert.Equal("", Control<Label>(Main, "FeatureNameLabel").Text);
                Assert.Equal("0/0 (0)", Control<Label>(Main, "ProgressLabel").Text);
                Assert.Empty(Control<ComboBox>(Main, "HSCombo").Items);
            });
        }

        [Fact]
        public void EtakClassLocksHeightSourceAndListsDocumentCodesHighestFirst()
        {
            Run(Main =>
            {
                string Database = NewDatabase(Etak + Documents);
                Click(Main, "FindFeatureButton", Database + "/ETAK");
                var Attribute = Control<ComboBox>(Main, "HSCombo");
                // With the document table present, the height-source field is fixed to
                // KORGUSALLIKA_ID and its combo disabled.
                Assert.False(Attribute.Enabled);
                Assert.Equal("KORGUSALLIKA_ID", Attribute.SelectedItem);
                Assert.Equal(new[] { "N12/A12 (12)", "N7/A7 (7)", "N3/A3 (3)" }, Items(Control<ComboBox>(Main, "HSNewValueCombo")));
                Assert.Equal("0/1 (1)", Control<Label>(Main, "ProgressLabel").Text);
            });
        }

        [Fact]
        public void EtakClassNeedsBothSourceTablesWithoutDocuments()
        {
            Run(Main =>
            {
                string Database = NewDatabase(Etak + @"
                    CREATE TABLE KORGUSALLIKAD (OBJECTID INTEGER PRIMARY KEY, KOOD INTEGER, NIMETUS TEXT);
                    INSERT INTO KORGUSALLIKAD VALUES (1, 2, 'Kaks'), (2, 999, 'X'), (3, 5, 'Viis'), (4, 0, 'Null');");
                Click(Main, "FindFeatureButton", Database + "/ETAK");
                // KORGUSALLIKAD alone is not enough: the class is handled as an ordinary one, with
                // an enabled combo starting with the empty entry.
                Assert.True(Control<ComboBox>(Main, "HSCombo").Enabled);
                Assert.Equal("", Control<ComboBox>(Main, "HSCombo").Items[0]);

                // Adding an ANDMEALLIKAD table, even an empty one, locks the field, and the codes
                // then come from KORGUSALLIKAD: 999 and 0 are dropped, and 5 and 2 are listed
                // highest first as NIMETUS (code).
                Execute(Database, "CREATE TABLE ANDMEALLIKAD (OBJECTID INTEGER PRIMARY KEY, KOOD INTEGER);");
                Click(Main, "FindFeatureButton", Database + "/ETAK");
                Assert.False(Control<ComboBox>(Main, "HSCombo").Enabled);
                Assert.Equal(new[] { "Viis (5)", "Kaks (2)" }, Items(Control<ComboBox>(Main, "HSNewValueCombo")));
            });
        }

        [Fact]
        public void FilterRecountsWhenLeftOrNewValueTypedAndReportsBadClause()
        {
            Run(Main =>
            {
                Click(Main, "FindFeatureButton", NewDatabase(Points) + "/PUNKTID");
                var Filter = Control<TextBox>(Main, "FilterText");
                var Progress = Control<Label>(Main, "ProgressLabel");
                // KOOD > 2 keeps rows 2 and 3 (KOOD 3 and 5), giving 0/2 (3) once the box is left.
                Filter.Text = "KOOD > 2";
                Leave(Main, Filter);
                Assert.Equal("0/2 (3)", Progress.Text);

                Filter.Text = "KOOD > 4";
                // Typing a new value recounts with the current filter text without leaving the
                // box: KOOD > 4 keeps only the row with KOOD 5.
                Control<ComboBox>(Main, "HSNewValueCombo").Text = "9";
                Assert.Equal("0/1 (3)", Progress.Text);

                Filter.Text = "KOOD >";
                // An incomplete clause makes the query fail, and the error is shown as one message
                // rather than thrown.
                Leave(Main, Filter);
                Assert.StartsWith("Elev - viga!: Viga moodulis", Assert.Single(Messages));
                // An empty filter counts every row again.
                Filter.Text = "";
                Leave(Main, Filter);
                Assert.Equal("0/3 (3)", Progress.Text);
            });
        }
    }
}
