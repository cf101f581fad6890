using System;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    /// <summary>
    /// The product's Windows services, driven through sc.exe, and its updater service and client
    /// program.
    /// </summary>
    public static partial class Functions
    {
        const string serviceControlProgram = "sc.exe";

        #region Services
        /// <summary>
        /// Installs each service to start automatically, running &lt;name&gt;.exe from the install
        /// folder.
        /// </summary>
        public static void InstallServices(bool showMessages, BackgroundWorker bw)
        {
            ControlServices(showMessages, "Installing the services", bw, "create {0} binPath= \"{1}\" start= auto");
        }

        /// <summary>
        /// Stops, then deletes, each service.
        /// </summary>
        public static void UninstallServices(bool showMessages, BackgroundWorker bw)
        {
            ControlServices(showMessages, "Uninstalling the services", bw, "stop {0}", "delete {0}");
        }

        public static void StartServices(bool showMessages, BackgroundWorker bw)
        {
            ControlServices(showMessages, "Starting the services", bw, "start {0}");
        }

        public static void StopServices(bool showMessages, BackgroundWorker bw)
        {
            ControlServices(showMessages, "Stopping the services", bw, "stop {0}");
        }

        /// <summary>
        /// Stops all the services, then starts them all.
        /// </summary>
        public static void RestartServices(bool showMessages, BackgroundWorker bw)
        {
            StopServices(showMessages, bw);
            StartServices(showMessages, bw);
        }

        /// <summary>
        /// Sets each service to restart one minute after a failure, counting failures afresh after
        /// a day.
        /// </summary>
        public static void ConfigServices(bool showMessages, BackgroundWorker bw)
        {
            ControlServices(showMessages, "Configuring the services", bw, "failure {0} reset= 86400 actions= restart/60000");
        }
        #endregion

        #region Updater and client
        /// <summary>
        /// Stops, then deletes, the updater service (the Updater setting).
        /// </summary>
        public static void UninstallUpdater(bool showMessages, BackgroundWorker bw)
        {
            RunReported(showMessages, "Uninstalling the updater", bw, () => ControlService(showMessages, GetSetting("Updater"), bw, "stop {0}", "delete {0}"));
        }

        /// <summary>
        /// Stops the client, uninstalls the services and the updater, then turns server share mode
        /// off.
        /// </summary>
        public static void UninstallEverything(bool showMessages, BackgroundWorker bw)
        {
            StopClient(showMessages, bw);
            UninstallServices(showMessages, bw);
            UninstallUpdater(showMessages, bw);
            ServerShareModeOff(showMessages, bw);
        }

        /// <summary>
        /// Starts the client program (the Client setting) from the install folder and leaves it
        /// running.
        /// </summary>
        public static void StartClient(bool showMessages, BackgroundWorker bw)
        {
            RunReported(showMessages, "Starting the client", bw, () =>
            {
                ProcessStartInfo start = new ProcessStartInfo(Path.Combine(InstallFolder, GetSetting("Client")));
                start.UseShellExecute = false;
                start.WorkingDirectory = InstallFolder;
                using (Process client = Process.Start(start))
                {
                    bw.ReportProgress(-1, "Started " + start.FileName + " (process " + client.Id + ")");
                }
            });
        }

        /// <summary>
        /// Ends every running process of the client, found by its process name (the file name less
        /// ".exe"), and waits for each to exit. None running is reported, not a failure.
        /// </summary>
        public static void StopClient(bool showMessages, BackgroundWorker bw)
        {
            RunReported(showMessages, "Stopping the client", bw, () =>
            {
                string name = Path.GetFileNameWithoutExtension(GetSetting("Client"));
                Process[] running = Process.GetProcessesByName(name);
                if (running.Length == 0)
                {
                    bw.ReportProgress(-1, name + " is not running");
                }
                foreach (Process client in running)
                {
                    using (client)
                    {
                        client.Kill();
                        client.WaitForExit();
                        bw.ReportProgress(-1, "Stopped " + name + " (process " + client.Id + ")");
                    }
                }
            });
        }
        #endregion

        #region Service helpers
        /// <summary>
        /// Runs sc.exe with each command for each service of the Services setting in turn. A step
        /// that fails is reported and the next one is still run.
        /// </summary>
        static void ControlServices(bool showMessages, string doing, BackgroundWorker bw, params string[] commands)
        {
            RunReported(showMessages, doing, bw, () =>
            {
                foreach (string name in ServiceNames())
                {
                    ControlService(showMessages, name, bw, commands);
                }
            });
        }

        /// <summary>
        /// Runs sc.exe with each command for one service: {0} in a command is the service's name,
        /// {1} its program in the install folder.
        /// </summary>
        static void ControlService(bool showMessages, string name, BackgroundWorker bw, params string[] commands)
        {
            foreach (string command in commands)
            {
                RunProgram(showMessages, serviceControlProgram, string.Format(command, name, ServiceProgram(name)), bw);
            }
        }
        #endregion
    }
}
