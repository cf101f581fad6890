/*
 * Database command tests on SQLite. Each test makes its own `Installation` and runs the install
 * utility quietly with one or more commands. It then checks `DLS.db` directly or the log the
 * utility returns. The named xUnit collection keeps these tests from running in parallel with the
 * others in it.
 */
using System.Data.SQLite;
using System.IO;
using Xunit;

namespace DLS.Tests
{
    /// <summary>
    /// The database commands on SQLite, started in an installation of the test's own, with its
    /// DLS.db looked into directly.
    /// </summary>
    [Collection("Install folder")]
    public class DatabaseTests
    {
        /// <summary>
        /// Both devices start inactive, so a sum of 2 afterwards means both rows were changed.
        /// </summary>
        const string devices = "CREATE TABLE Devices (Id INTEGER PRIMARY KEY, Name VARCHAR(100), Active INTEGER);"
            + "INSERT INTO Devices VALUES (1, 'Door', 0), (2, 'Gate', 0);";

        /// <summary>
        /// Runs SQL on the installation's DLS.db and returns the first value it gives.
        /// </summary>
        static object Query(Installation installation, string sql)
        {
            // With this connection string, SQLite creates `DLS.db` if it is missing, so a call
            // made before any command creates the file.
            using (SQLiteConnection connection = new SQLiteConnection("Data Source=" + installation.Path("DLS.db")))
            {
                connection.Open();
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    // The first column of the first row. `COUNT` and `SUM` come back as long,
                    // hence `1L`, and an `INSERT` gives null.
                    return command.ExecuteScalar();
                }
            }
        }

        [Fact]
        public void ConfigDatabaseWithoutServerWritesTheSqlExpressInstance()
        {
            using (Installation installation = new Installation())
            {
                Settings.Write(installation.Folder, "DatabaseServer", "SQLITE");

                installation.Utility("-quiet", "/configdatabase");

                // After `/configdatabase` the setting that was SQLITE is expected to read
                // localhost.
                Assert.Equal("localhost", installation.Setting("DatabaseServer"));
            }
        }

        [Fact]
        public void CreateDatabaseTwiceLeavesRowsAlone()
        {
            using (Installation installation = new Installation())
            {
                installation.Utility("-quiet", "/createdatabase");
                // These inserts only work if the first run created both tables; the second run
                // must keep the one device and the document.
                Query(installation, "INSERT INTO Devices VALUES (1, 'Door', 0); INSERT INTO ConfigDocuments VALUES (1, '<doc/>')");

                installation.Utility("-quiet", "/createdatabase");

                Assert.Equal(1L, Query(installation, "SELECT COUNT(*) FROM Devices"));
                Assert.Equal("<doc/>", Query(installation, "SELECT Data FROM ConfigDocuments"));
            }
        }

        [Fact]
        public void DeleteDatabaseThenCreateGivesEmptyTables()
        {
            using (Installation installation = new Installation())
            {
                Query(installation, devices);

                // Both commands run in one call and in this order, on the two-device table made
                // just above.
                installation.Utility("-quiet", "/deletedatabase", "/createdatabase");

                Assert.Equal(0L, Query(installation, "SELECT COUNT(*) FROM Devices"));
                Assert.Equal(0L, Query(installation, "SELECT COUNT(*) FROM ConfigDocuments"));
            }
        }

        [Fact]
        public void ActivateDevicesSetsEveryDeviceActive()
        {
            using (Installation installation = new Installation())
            {
                Query(installation, devices);

                string log = installation.Utility("-quiet", "/activatedevicessqlite");

                Assert.Equal(2L, Query(installation, "SELECT SUM(Active) FROM Devices"));
                // The log reports the number of changed rows, here the 2 devices.
                Assert.Contains("ActivateDevices.sql changed 2 rows on SQLITE", log);
            }
        }

        [Fact]
        public void ActivateDevicesWithoutDatabaseIsReportedAsAFailure()
        {
            using (Installation installation = new Installation())
            {
                // Nothing has opened the database yet, so the file must still be missing
                // afterwards: the failing command may not create it.
                string log = installation.Utility("-quiet", "/activatedevicessqlite");

                Assert.Contains("Activating the devices on SQLITE failed", log);
                Assert.False(File.Exists(installation.Path("DLS.db")));
            }
        }
    }
}
