/*
 * Runs the Config Editor against a `DLS.db` in the test binary's folder. Each test deletes the
 * file and creates the database again. It stores a rules document as row 7 through SQLite, then
 * starts `Program.Main` on "7". A WinForms timer works the editor's window once it is showing and
 * then closes it, and the test reads row 7 back afterwards. The last test loads the edit panel
 * without showing it, and `Dispose` deletes the database file.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Renvenor.BRAVEBEX.ConfigEditor;
using Renvenor.BRAVEBEX.ConfigEditor.Defs;
using Functions = Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility.Functions;
using Xunit;

namespace DLS.Tests
{
    /// <summary>
    /// The Config Editor started in the tests' own folder on a DLS.db of the test's own: the
    /// rules of a stored document, an edit and a deleted row written back.
    /// </summary>
    public class ConfigEditorTests : IDisposable
    {
        /// <summary>
        /// The editor is started in the tests' own folder, so the database is created, read and
        /// deleted at this path.
        /// </summary>
        readonly string database = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DLS.db");

        public ConfigEditorTests()
        {
            // Deleting first means each test starts on a freshly created database with no rows
            // left by another test.
            File.Delete(database);
            List<string> lines;
            // The lines collected here are not checked.
            Functions.CreateDatabase(false, "SQLITE", Worker.Recording(out lines));
        }

        public void Dispose()
        {
            File.Delete(database);
        }

        object Sql(string sql, string data)
        {
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + database))
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                connection.Open();
                command.Parameters.AddWithValue("@data", data);
                return command.ExecuteScalar();
            }
        }

        void Store(params string[] names)
        {
            List<Rule> rules = new List<Rule>();
            foreach (string name in names)
            {
                // Each rule's first argument is its position: 0, 1 and so on. The 5 is the Timeout
                // that the conversion test expects to find unchanged.
                rules.Add(new Rule(rules.Count, name, VerifyOption.NONE, StateOption.ACTIVE, "db", 5, ServiceOption.DATABASE, ""));
            }
            // Id 7 is the document that `Edit` opens by passing "7" to `Program.Main`.
            Sql("INSERT INTO ConfigDocuments (Id, Data) VALUES (7, @data)", new VerificationRules(rules).Serialize());
        }

        List<Rule> Stored()
        {
            return new VerificationRules().DeserializeDataArray((string)Sql("SELECT Data FROM ConfigDocuments WHERE Id = 7", null));
        }

        /// <summary>
        /// Starts the editor on document 7, does the work in its window once shown, then closes it.
        /// </summary>
        static void Edit(Action<Control> work)
        {
            // A failure in the work is caught so that `form.Close` still runs and `Main` returns.
            // It is then rethrown here with the editor named in the message.
            Exception failure = null;
            using (Timer timer = new Timer())
            {
                timer.Interval = 500;
                timer.Tick += (sender, e) =>
                {
                    timer.Stop();
                    // The first open form is taken to be the editor's main window.
                    Form form = Application.OpenForms[0];
                    try { work(form); } catch (Exception ex) { failure = ex; }
                    // `Program.Main` blocks until this close; the tests whose names speak of
                    // writing "on closing" rely on it to write.
                    form.Close();
                };
                timer.Start();
                Program.Main(new[] { "7" });
            }
            if (failure != null)
            {
                throw new Exception("In the editor", failure);
            }
        }

        static T Find<T>(Control form, string name) where T : Control
        {
            // Searches all nested controls by Name; `[0]` throws when none is found.
            return (T)form.Controls.Find(name, true)[0];
        }

        /// <summary>
        /// The text box the grid edits its selected value in, as the user types into it.
        /// </summary>
        static TextBox EditBox(Control parent)
        {
            // Depth first: a text box that is present but not visible is passed over, and so are
            // its children.
            foreach (Control child in parent.Controls)
            {
                TextBox edit = child as TextBox ?? EditBox(child);
                if (edit != null && edit.Visible)
                {
                    return edit;
                }
            }
            return null;
        }

        [Fact]
        public void StoredDocumentShowsItsRulesInTheGrid()
        {
            Store("first", "second");
            List<string> shown = new List<string>();

            Edit(form =>
            {
                foreach (DataGridViewRow row in Find<DataGridView>(form, "gvVerification").Rows)
                {
                    // Each row becomes its Name and State joined by a space, for example "first
                    // ACTIVE".
                    shown.Add(row.Cells["Name"].Value + " " + row.Cells["State"].Value);
                }
            });

            Assert.Equal(new[] { "first ACTIVE", "second ACTIVE" }, shown);
        }

        [Fact]
        public void ValueTypedInTheEditingGridIsWrittenOnClosing()
        {
            Store("first");

            Edit(form =>
            {
                PropertyGrid editor = Find<PropertyGrid>(form, "EPropGrid");
                // The selected item's parent holds all the rule's properties, so Target is picked
                // by its label.
                editor.SelectedGridItem = editor.SelectedGridItem.Parent.GridItems["Target"];
                // Only typed, not confirmed with Enter; the test expects closing to write it.
                EditBox(editor).Text = "server1";
            });

            Assert.Equal("server1", Stored()[0].Target);
        }

        [Fact]
        public void TextThatDoesNotConvertIsLeftAndTheRestWrittenOnClosing()
        {
            Store("first");

            Edit(form =>
            {
                PropertyGrid editor = Find<PropertyGrid>(form, "EPropGrid");
                GridItemCollection items = editor.SelectedGridItem.Parent.GridItems;
                editor.SelectedGridItem = items["Target"];
                TextBox edit = EditBox(editor);
                edit.Text = "server1";
                // Enter, as the grid gets it from its edit box.
                typeof(Control).GetMethod("ProcessDialogKey", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(edit, new object[] { Keys.Enter });
                editor.SelectedGridItem = items["Timeout"];
                // "xyz" does not convert to the Timeout number, so Timeout is expected to stay 5
                // while Target is still written.
                EditBox(editor).Text = "xyz";
            });

            Rule written = Stored()[0];
            Assert.Equal("server1", written.Target);
            Assert.Equal(5, written.Timeout);
        }

        [Fact]
        public void DeletedRowIsWrittenAtOnce()
        {
            Store("first", "second");
            List<Rule> written = null;

            Edit(form =>
            {
                DataGridView grid = Find<DataGridView>(form, "gvVerification");
                // Selects the first row, "first", so that Delete removes it.
                grid.CurrentCell = grid.Rows[0].Cells["Name"];
                // The key as the grid gets it; without a window manager no window has the focus.
                typeof(Control).GetMethod("OnKeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { new KeyEventArgs(Keys.Delete) });
                // Read inside the work, before the window closes, so that only a write made at
                // once can pass.
                written = Stored();
            });

            // `Assert.Single` fails unless exactly one rule remains, and returns that rule.
            Assert.Equal("second", Assert.Single(written).Name);
        }

        [Fact]
        public void PanelNotShownWritesNothing()
        {
            ConfigDocument document = new ConfigDocument();
            document.Data = "";
            using (frmVerifyDocumentEditPanel panel = new frmVerifyDocumentEditPanel())
            {
                // The panel is loaded but never shown, so `WriteEntry` is expected to write
                // nothing and to leave the document unmodified.
                panel.LoadControls(document);

                Assert.False(panel.WriteEntry());
                Assert.False(document.IsModified);
                Assert.Equal("", document.Data);
            }
        }
    }
}
