using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.Common;
using System.Data.SqlClient;
using System.Data.SQLite;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using Renvenor.BRAVEBEX.Common.GUI;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    public static partial class Functions
    {
        /// <summary>
        /// The DatabaseServer value that means the SQLite file DLS.db in the install folder; any
        /// other value is the name of a SQL Server instance holding the database DLS.
        /// </summary>
        const string sqliteServer = "SQLITE";
        const string databaseFileName = "DLS.db";
        const string createDatabaseScript = "CreateDatabase.sql";
        const string activateDevicesScript = "ActivateDevices.sql";

        #region Database commands
        /// <summary>
        /// Makes a server the active database: writes it to the DatabaseServer setting (an empty
        /// server means the SQL Express instance).
        /// </summary>
        public static void ConfigDatabase(bool showMessages, string server, BackgroundWorker bw)
        {
            string active = string.IsNullOrEmpty(server) ? SqlExpressInstanceName : server;
            RunReported(showMessages, "Setting the active database to " + active, bw, () =>
            {
                SetSetting("DatabaseServer", active);
                bw.ReportProgress(-1, "The active database is now " + active);
            });
        }

        /// <summary>
        /// Creates the database DLS on a server (empty: the active one) when it is not there, then
        /// each table of CreateDatabase.sql it lacks. Tables already there keep their rows.
        /// </summary>
        public static void CreateDatabase(bool showMessages, string server, BackgroundWorker bw)
        {
            server = DatabaseServer(server);
            RunReported(showMessages, "Creating the database on " + server, bw, () =>
            {
                if (!IsSQLite(server))
                {
                    using (DbConnection master = OpenDatabase(server, false, "master"))
                    {
                        ExecuteSql(master, "IF DB_ID('DLS') IS NULL CREATE DATABASE DLS");
                    }
                }
                using (DbConnection connection = OpenDatabase(server, false))
                {
                    CreateTables(connection, bw);
                }
            });
        }

        /// <summary>
        /// Deletes the database on a server (empty: the active one), after a Yes when confirm is
        /// set and the installation is not quiet; recreate then creates it anew.
        /// </summary>
        public static void DeleteDatabase(bool showMessages, string server, bool confirm, bool recreate, BackgroundWorker bw)
        {
            server = DatabaseServer(server);
            if (confirm && !QuietInstallation &&
                RENBELIXMessageBox.Show("Delete the database on " + server + "? All its data will be lost.", MarketingName + " Installer",
                    MessageBoxButtons.YesNo, messageTimeout, DialogResult.Yes, bw) == DialogResult.No)
            {
                bw.ReportProgress(-1, "The database on " + server + " is left as it is");
                return;
            }
            bool deleted = RunReported(showMessages, "Deleting the database on " + server, bw, () =>
            {
                if (IsSQLite(server))
                {
                    File.Delete(Path.Combine(InstallFolder, databaseFileName));
                }
                else
                {
                    // Pooled connections of this process to DLS would keep it from being dropped.
                    SqlConnection.ClearAllPools();
                    using (DbConnection master = OpenDatabase(server, false, "master"))
                    {
                        ExecuteSql(master, "IF DB_ID('DLS') IS NOT NULL DROP DATABASE DLS");
                    }
                }
                bw.ReportProgress(-1, "Deleted the database on " + server);
            });
            if (deleted && recreate)
            {
                CreateDatabase(showMessages, server, bw);
            }
        }

        /// <summary>
        /// Copies the rows of every table from DLS on the SQL Express instance into the active
        /// database, which gets the tables it lacks first. Rows with an Id the target already holds
        /// replace the target's.
        /// </summary>
        public static void MigrateDatabase(bool showMessages, BackgroundWorker bw)
        {
            string target = DatabaseServer(string.Empty);
            RunReported(showMessages, "Migrating the database from " + SqlExpressInstanceName + " to " + target, bw, () =>
            {
                using (DbConnection source = OpenDatabase(SqlExpressInstanceName, true))
                using (DbConnection destination = OpenDatabase(target, false))
                {
                    foreach (string table in CreateTables(destination, bw))
                    {
                        bw.ReportProgress(-1, "Copied " + CopyRows(source, destination, table) + " rows of " + table);
                    }
                }
            });
        }

        /// <summary>
        /// Runs ActivateDevices.sql on the DLS database of a server (empty: the active one) and
        /// reports how many rows it changed.
        /// </summary>
        public static void ExecuteActivateDevicesSQL(bool showMessages, string server, BackgroundWorker bw)
        {
            server = DatabaseServer(server);
            RunReported(showMessages, "Activating the devices on " + server, bw, () =>
            {
                using (DbConnection connection = OpenDatabase(server, true))
                {
                    int rows = ExecuteSql(connection, File.ReadAllText(Path.Combine(InstallFolder, activateDevicesScript)));
                    bw.ReportProgress(-1, activateDevicesScript + " changed " + rows + " rows on " + server);
                }
            });
        }
        #endregion

        #region Database helpers
        /// <summary>
        /// The server given; when empty, the DatabaseServer setting; when that is empty too, the
        /// SQL Express instance.
        /// </summary>
        static string DatabaseServer(string server)
        {
            if (string.IsNullOrEmpty(server))
            {
                server = GetSetting("DatabaseServer");
            }
            return string.IsNullOrEmpty(server) ? SqlExpressInstanceName : server;
        }

        static bool IsSQLite(string server)
        {
            return string.Equals(server, sqliteServer, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Opens a database of a server: for SQLITE the file DLS.db in the install folder (created
        /// unless mustExist), else the catalog on that SQL Server instance.
        /// </summary>
        static DbConnection OpenDatabase(string server, bool mustExist, string catalog = "DLS")
        {
            DbConnection connection;
            if (IsSQLite(server))
            {
                SQLiteConnectionStringBuilder builder = new SQLiteConnectionStringBuilder();
                builder.DataSource = Path.Combine(InstallFolder, databaseFileName);
                builder.FailIfMissing = mustExist;
                connection = new SQLiteConnection(builder.ConnectionString);
            }
            else
            {
                connection = new SqlConnection("Data Source=" + server + ";Initial Catalog=" + catalog + ";Integrated Security=True");
            }
            connection.Open();
            return connection;
        }

        static int ExecuteSql(DbConnection connection, string sql)
        {
            using (DbCommand command = connection.CreateCommand())
            {
                command.CommandText = sql;
                return command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Creates each table of CreateDatabase.sql that the database does not have yet, and
        /// returns the names of all the script's tables.
        /// </summary>
        static List<string> CreateTables(DbConnection connection, BackgroundWorker bw)
        {
            HashSet<string> existing = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            foreach (DataRow row in connection.GetSchema("Tables").Rows)
            {
                existing.Add((string)row["TABLE_NAME"]);
            }
            List<string> tables = new List<string>();
            foreach (string statement in File.ReadAllText(Path.Combine(InstallFolder, createDatabaseScript)).Split(';'))
            {
                Match match = Regex.Match(statement, @"^\s*CREATE\s+TABLE\s+(\w+)", RegexOptions.IgnoreCase | RegexOptions.Multiline);
                if (!match.Success)
                {
                    continue;
                }
                string table = match.Groups[1].Value;
                tables.Add(table);
                if (existing.Contains(table))
                {
                    bw.ReportProgress(-1, "Table " + table + " is already there");
                }
                else
                {
                    ExecuteSql(connection, statement);
                    bw.ReportProgress(-1, "Created table " + table);
                }
            }
            return tables;
        }

        /// <summary>
        /// Copies every row of a table into the target in one transaction, first deleting the
        /// target's row with the same Id; returns how many rows were copied.
        /// </summary>
        static int CopyRows(DbConnection source, DbConnection target, string table)
        {
            int count = 0;
            using (DbCommand select = source.CreateCommand())
            using (DbTransaction transaction = target.BeginTransaction())
            {
                select.CommandText = "SELECT * FROM " + table;
                using (DbDataReader reader = select.ExecuteReader())
                {
                    while (reader.Read())
                    {
                        using (DbCommand delete = target.CreateCommand())
                        using (DbCommand insert = target.CreateCommand())
                        {
                            string[] columns = new string[reader.FieldCount];
                            for (int i = 0; i < columns.Length; i++)
                            {
                                columns[i] = reader.GetName(i);
                                AddParameter(insert, columns[i], reader.GetValue(i));
                            }
                            AddParameter(delete, "Id", reader["Id"]);
                            delete.CommandText = "DELETE FROM " + table + " WHERE Id = @Id";
                            insert.CommandText = "INSERT INTO " + table + " (" + string.Join(", ", columns) + ") VALUES (@" + string.Join(", @", columns) + ")";
                            delete.Transaction = transaction;
                            insert.Transaction = transaction;
                            delete.ExecuteNonQuery();
                            insert.ExecuteNonQuery();
                        }
                        count++;
                    }
                }
                transaction.Commit();
            }
            return count;
        }

        static void AddParameter(DbCommand command, string name, object value)
        {
            DbParameter parameter = command.CreateParameter();
            parameter.ParameterName = "@" + name;
            parameter.Value = value;
            command.Parameters.Add(parameter);
        }
        #endregion
    }
}
