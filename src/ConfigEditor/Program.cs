using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Windows.Forms;

namespace Renvenor.BRAVEBEX.ConfigEditor
{
    /// <summary>
    /// The Config Editor: edits the verification rules of one document of the ConfigDocuments
    /// table of DLS.db in the program's folder. The document's id is the first argument (1
    /// without one).
    /// </summary>
    public class Program
    {
        const string databaseFileName = "DLS.db";

        /// <summary>
        /// One open editor: its panel, the document it edits, and how that was loaded.
        /// </summary>
        private class Editor
        {
            public frmVerifyDocumentEditPanel Panel;
            public ConfigDocument Document;
            public ELoadType LoadType;
        }

        /// <summary>
        /// The open editors; the index is the one WriteRecord takes.
        /// </summary>
        private static readonly List<Editor> editors = new List<Editor>();

        [STAThread]
        public static void Main(string[] args)
        {
            GlobalSettings.ThreadConfigId = args.Length >= 1 ? int.Parse(args[0]) : 1;
            Application.EnableVisualStyles();

            using (Form form = new Form())
            {
                Editor editor = new Editor();
                editor.Document = LoadDocument(GlobalSettings.ThreadConfigId);
                editor.LoadType = ELoadType.Load;
                editor.Panel = new frmVerifyDocumentEditPanel();
                editor.Panel.Dock = DockStyle.Fill;
                form.Text = "Config Editor - document " + editor.Document.Id;
                form.ClientSize = editor.Panel.Size;
                form.Controls.Add(editor.Panel);
                editors.Add(editor);
                editor.Panel.LoadControls(editor.Document);
                // Closing writes the entry while the panel's controls still have their handles.
                form.FormClosing += (sender, e) => WriteRecord(0);
                try
                {
                    Application.Run(form);
                }
                finally
                {
                    editors.Remove(editor);
                }
            }
        }

        /// <summary>
        /// Whether an editor for the document is open, loaded that way.
        /// </summary>
        public static bool GridIsActive(int configId, ELoadType loadType)
        {
            return editors.Exists(e => e.Document.Id == configId && e.LoadType == loadType);
        }

        /// <summary>
        /// Has open editor index write its entry and, when its document is modified, saves the
        /// document to DLS.db.
        /// </summary>
        public static void WriteRecord(int index)
        {
            Editor editor = editors[index];
            editor.Panel.WriteEntry();
            if (!editor.Document.IsModified)
            {
                return;
            }
            using (SQLiteConnection connection = OpenDatabase())
            using (SQLiteCommand command = new SQLiteCommand("INSERT OR REPLACE INTO ConfigDocuments (Id, Data) VALUES (@id, @data)", connection))
            {
                command.Parameters.AddWithValue("@id", editor.Document.Id);
                command.Parameters.AddWithValue("@data", editor.Document.Data);
                command.ExecuteNonQuery();
            }
            editor.Document.IsModified = false;
        }

        #region Database
        /// <summary>
        /// The document from DLS.db; a new empty one when it has no row yet.
        /// </summary>
        private static ConfigDocument LoadDocument(int id)
        {
            using (SQLiteConnection connection = OpenDatabase())
            using (SQLiteCommand command = new SQLiteCommand("SELECT Data FROM ConfigDocuments WHERE Id = @id", connection))
            {
                command.Parameters.AddWithValue("@id", id);
                ConfigDocument document = new ConfigDocument();
                document.Id = id;
                document.Data = command.ExecuteScalar() as string ?? string.Empty;
                return document;
            }
        }

        private static SQLiteConnection OpenDatabase()
        {
            string file = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, databaseFileName);
            SQLiteConnection connection = new SQLiteConnection("Data Source=" + file + ";FailIfMissing=True");
            connection.Open();
            return connection;
        }
        #endregion
    }
}
