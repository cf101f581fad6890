using System;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Renvenor.BRAVEBEX.Common.GUI;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    /// <summary>
    /// The work behind each "/" command, and the product settings of this installation (DLS.config
    /// beside the exe). Every command takes showMessages first and the BackgroundWorker last, and
    /// reports its steps as strings through the worker.
    /// </summary>
    public static partial class Functions
    {
        const string settingsFileName = "DLS.config";
        /// <summary>
        /// How long a failure box waits before it answers OK by itself, so an unattended install
        /// does not hang.
        /// </summary>
        const int messageTimeout = 15000;

        #region Names and flags
        public static string MarketingName { get; set; }
        public static string SqlExpressInstanceName { get; set; }

        /// <summary>
        /// Set by the -quiet flag: no status box and no message boxes.
        /// </summary>
        public static bool QuietInstallation { get; private set; }

        public static void Quiet(bool quiet)
        {
            QuietInstallation = quiet;
        }
        #endregion

        #region Product settings
        /// <summary>
        /// The folder of the running program, which is the installation folder.
        /// </summary>
        public static string InstallFolder
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        static Configuration OpenSettings()
        {
            ExeConfigurationFileMap map = new ExeConfigurationFileMap();
            map.ExeConfigFilename = Path.Combine(InstallFolder, settingsFileName);
            return ConfigurationManager.OpenMappedExeConfiguration(map, ConfigurationUserLevel.None);
        }

        /// <summary>
        /// The value of an appSetting in DLS.config; empty when it is not there.
        /// </summary>
        public static string GetSetting(string key)
        {
            KeyValueConfigurationElement setting = OpenSettings().AppSettings.Settings[key];
            return setting == null ? string.Empty : setting.Value;
        }

        public static void SetSetting(string key, string value)
        {
            Configuration config = OpenSettings();
            config.AppSettings.Settings.Remove(key);
            config.AppSettings.Settings.Add(key, value);
            config.Save(ConfigurationSaveMode.Modified);
        }

        static bool IsSettingTrue(string key)
        {
            bool value;
            return bool.TryParse(GetSetting(key), out value) && value;
        }

        public static bool IsStandalone()
        {
            return IsSettingTrue("Standalone");
        }

        public static bool IsSystemAdministrator()
        {
            return IsSettingTrue("SystemAdministrator");
        }

        public static bool IsAlrevanWeb()
        {
            return IsSettingTrue("AlrevanWeb");
        }

        public static bool IsAlrevanStandalone()
        {
            return IsSettingTrue("AlrevanStandalone");
        }

        /// <summary>
        /// The product's Windows services: the Services setting, names separated by ';'.
        /// </summary>
        static string[] ServiceNames()
        {
            return GetSetting("Services").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
        }

        /// <summary>
        /// A service's program: &lt;name&gt;.exe in the install folder.
        /// </summary>
        static string ServiceProgram(string name)
        {
            return Path.Combine(InstallFolder, name + ".exe");
        }

        /// <summary>
        /// The icon shown on the product's windows.
        /// </summary>
        public static Icon GetMarketIcon()
        {
            using (Stream stream = typeof(Functions).Assembly.GetManifestResourceStream("DLS.ico"))
            {
                return new Icon(stream);
            }
        }
        #endregion

        #region Reporting
        /// <summary>
        /// Reports a failure to the status box and the log and, when messages are wanted and the
        /// installation is not quiet, shows it in a box that answers OK by itself after its timeout.
        /// </summary>
        static void ReportFailure(bool showMessages, string text, BackgroundWorker bw)
        {
            if (showMessages && !QuietInstallation)
            {
                // The box reports the text through the worker itself before it opens.
                RENBELIXMessageBox.Show(text, MarketingName + " Installer", MessageBoxButtons.OK, messageTimeout, DialogResult.OK, bw);
            }
            else
            {
                bw.ReportProgress(-1, text);
            }
        }

        /// <summary>
        /// Runs a command's work and reports anything it throws as a failure of what it was doing,
        /// instead of letting it end the program. Returns whether the work succeeded.
        /// </summary>
        static bool RunReported(bool showMessages, string doing, BackgroundWorker bw, Action work)
        {
            try
            {
                work();
                return true;
            }
            catch (Exception ex)
            {
                ReportFailure(showMessages, doing + " failed: " + ex.Message, bw);
                return false;
            }
        }

        /// <summary>
        /// Runs a program (no shell) from the install folder and reports each line it writes. A
        /// non-zero exit code is a failure, reported with the program's own text.
        /// </summary>
        static bool RunProgram(bool showMessages, string fileName, string arguments, BackgroundWorker bw)
        {
            ProcessStartInfo start = new ProcessStartInfo(fileName, arguments);
            start.UseShellExecute = false;
            start.CreateNoWindow = true;
            start.RedirectStandardOutput = true;
            start.RedirectStandardError = true;
            start.WorkingDirectory = InstallFolder;
            try
            {
                using (Process process = Process.Start(start))
                {
                    StringBuilder errors = new StringBuilder();
                    process.ErrorDataReceived += (sender, e) => { if (e.Data != null) errors.AppendLine(e.Data); };
                    process.BeginErrorReadLine();
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    output = (output + errors).Trim();
                    if (process.ExitCode != 0)
                    {
                        ReportFailure(showMessages, fileName + " " + arguments + " failed (" + process.ExitCode + "): " + output, bw);
                        return false;
                    }
                    foreach (string line in output.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        bw.ReportProgress(-1, line);
                    }
                    return true;
                }
            }
            catch (Win32Exception ex)
            {
                ReportFailure(showMessages, fileName + " " + arguments + " failed: " + ex.Message, bw);
                return false;
            }
        }
        #endregion
    }
}
