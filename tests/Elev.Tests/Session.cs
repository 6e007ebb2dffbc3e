using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Mono.Data.Sqlite;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Elev.Tests
{
    /// <summary>
    /// Runs Elev as Program starts it, in an application domain of its own so that the entry assembly
    /// is Elev, and hands its window to a script once the window is idle. A timer answers the input
    /// boxes that a click opens and closes its message boxes, keeping their texts. The script runs in
    /// that domain: it must be a lambda that captures nothing.
    /// </summary>
    public static class Session
    {
        static readonly Queue<string> Answers = new Queue<string>();
        /// <summary>"caption: text" of each message box, with the count label as it stood then.</summary>
        public static readonly List<string> Messages = new List<string>();
        public static string ProgressAtMessage;

        public static void Run(Action<Form> Script)
        {
            var Domain = AppDomain.CreateDomain("Elev", null, AppDomain.CurrentDomain.SetupInformation);
            Domain.SetData("Script", Script);
            Domain.DoCallBack(Install);
            Domain.ExecuteAssembly(typeof(ElevForm).Assembly.Location);
            string Failure = (string)Domain.GetData("Failure");
            AppDomain.Unload(Domain);
            Assert.True(Failure == null, Failure);
        }
        static void Install()
        {
            var Script = (Action<Form>)AppDomain.CurrentDomain.GetData("Script");
            var Answerer = new Timer { Interval = 20 };
            Answerer.Tick += (Sender, E) => Answer();
            EventHandler Idle = null;
            Idle = (Sender, E) =>
            {
                Application.Idle -= Idle;
                Form Main = Application.OpenForms[0];
                Answerer.Start();
                try
                {
                    Script(Main);
                }
                catch (Exception Er)
                {
                    AppDomain.CurrentDomain.SetData("Failure", Er.ToString());
                }
                Answerer.Stop();
                Main.Close();
            };
            Application.Idle += Idle;
        }
        static void Answer()
        {
            foreach (Form Open in Application.OpenForms.Cast<Form>().Skip(1).ToList())
            {
                TextBox Box = Open.Controls.OfType<TextBox>().FirstOrDefault();
                if (Box == null)
                {
                    ProgressAtMessage = Control<Label>(Application.OpenForms[0], "ProgressLabel").Text;
                    Messages.Add(Open.Text + ": " + Open.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(Open));
                    Open.Close();
                }
                else if (Answers.Count > 0 && Answers.Peek() != null)
                {
                    Box.Text = Answers.Dequeue();
                    Open.AcceptButton.PerformClick();
                }
                else
                {
                    Answers.Clear();
                    Open.CancelButton.PerformClick();
                }
            }
        }

        /// <summary>Clicks the named button; the input boxes it opens get the answers in turn (null: Cancel).</summary>
        public static void Click(Form Main, string Button, params string[] Inputs)
        {
            Messages.Clear();
            foreach (string Input in Inputs)
            {
                Answers.Enqueue(Input);
            }
            Control<Button>(Main, Button).PerformClick();
        }
        /// <summary>Moves the focus into the control and out of it again.</summary>
        public static void Leave(Form Main, Control Box)
        {
            Messages.Clear();
            Box.Select();
            Control<Button>(Main, "FindFeatureButton").Select();
        }
        public static T Control<T>(Form Main, string Name) where T : Control => (T)Main.Controls.Find(Name, true)[0];

        /// <summary>A new SQLite file made by the statements.</summary>
        public static string NewDatabase(string Statements)
        {
            string Folder = Path.Combine(Path.GetTempPath(), "elev-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            Execute(Path.Combine(Folder, "geo.sqlite"), Statements);
            return Path.Combine(Folder, "geo.sqlite");
        }
        public static void Execute(string Database, string Statements)
        {
            using (var Connection = new SqliteConnection("Data Source=" + Database))
            {
                Connection.Open();
                new SqliteCommand(Statements, Connection).ExecuteNonQuery();
            }
        }
        /// <summary>The values of the query's first column.</summary>
        public static List<object> Column(string Database, string Query)
        {
            var Values = new List<object>();
            using (var Connection = new SqliteConnection("Data Source=" + Database))
            {
                Connection.Open();
                using (var Reader = new SqliteCommand(Query, Connection).ExecuteReader())
                {
                    while (Reader.Read())
                    {
                        Values.Add(Reader.GetValue(0));
                    }
                }
            }
            return Values;
        }
        /// <summary>An ASCII grid beside the database.</summary>
        public static string Grid(string Database, string Text)
        {
            string FileName = Path.Combine(Path.GetDirectoryName(Database), "dem.asc");
            File.WriteAllText(FileName, Text);
            return FileName;
        }
    }
}
