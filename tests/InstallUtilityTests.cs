/*
 * Tests the install utility's start, either as a separate process in a fresh installation folder
 * or by calling Program.Main inside the test process. Tests that rewrite the tests' own DLS.config
 * count on the settings field to put its text back. Dispose also turns quiet mode back off. The
 * collection attribute keeps these tests from running in parallel with any class in the same
 * collection.
 */
using System;
using System.IO;
using Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility;
using Xunit;

namespace DLS.Tests
{
    /// <summary>
    /// The utility's start: its command loop, the log, quiet mode and the edition settings.
    /// </summary>
    [Collection("Install folder")]
    public class InstallUtilityTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so the config is saved again before every
        /// test.
        /// </summary>
        readonly IDisposable settings = Settings.Keep();

        public void Dispose()
        {
            // Quiet is static state set by one test; left on, it would carry into later tests in
            // the same process.
            Functions.Quiet(false);
            settings.Dispose();
        }

        [Fact]
        public void CommandShowsItsProgressInTheLog()
        {
            using (Installation installation = new Installation())
            {
                string log = installation.Utility("/configdatabasesqlite");

                Assert.Contains("Setting the active database to SQLITE...", log);
            }
        }

        [Fact]
        public void QuietKeepsTheStatusBoxHidden()
        {
            Functions.Quiet(true);
            using (StatusBox box = new StatusBox())
            {
                box.Show();
                box.WriteLine("quiet line");

                Assert.False(box.Visible);
            }
        }

        [Fact]
        public void ErrorBeforeAnyCommandIsWrittenOut()
        {
            // This unclosed XML makes reading the settings fail before any command runs; the
            // settings field restores the file afterwards.
            File.WriteAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DLS.config"), "<configuration><appSettings>");
            TextWriter standardError = Console.Error;
            StringWriter error = new StringWriter();
            // The finally block puts the real stream back even if Main throws.
            Console.SetError(error);
            try
            {
                Program.Main(new[] { "/configdatabasesqlite", "-quiet" });
            }
            finally
            {
                Console.SetError(standardError);
            }

            Assert.Contains("ConfigurationErrorsException", error.ToString());
        }

        /// <summary>
        /// Rows one and five differ only in AlrevanStandalone, which turns "DLS 5" into "BOSS".
        /// </summary>
        [Theory]
        [InlineData("true", "false", "false", "false", "DLS 5", ".\\SQLEXPRESS")]
        [InlineData("false", "false", "false", "false", "RENBELIX ES", "localhost")]
        [InlineData("false", "true", "false", "false", "DLS SA", ".\\SQLEXPRESS")]
        [InlineData("false", "false", "true", "true", "RENBELIX ES Alrevan Web", "localhost")]
        [InlineData("true", "false", "false", "true", "BOSS", ".\\SQLEXPRESS")]
        public void EditionSettingsPickTheNames(string standalone, string administrator, string web, string alrevanStandalone,
            string marketingName, string instance)
        {
            Settings.Write(null, "Standalone", standalone, "SystemAdministrator", administrator,
                "AlrevanWeb", web, "AlrevanStandalone", alrevanStandalone);

            // Only the quiet flag is given, yet Main still fills the edition names checked below.
            Program.Main(new[] { "-quiet" });

            Assert.Equal(marketingName, Functions.MarketingName);
            Assert.Equal(instance, Functions.SqlExpressInstanceName);
        }
    }
}
