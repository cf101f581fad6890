/*
 * Runs installer commands from the command line. Main first picks display and SQL instance names
 * from the Functions environment checks and opens the trace log, then applies every "-" flag, then
 * runs each "/" argument in turn on a BackgroundWorker while the main thread pumps window
 * messages. bw_DoWork maps the lowercased command to a Functions call, and progress text flows
 * through bw_ProgressChanged into a StatusBox. The fields statusBox and extraParameters are shared
 * between Main and the handlers and are reset for each command before its worker starts. With no
 * arguments a help message box is shown instead, and the trace log is flushed and closed on every
 * exit path.
 */
using System;
using System.Windows.Forms;
using System.IO;
using System.Threading;
using System.ComponentModel;
using System.ServiceProcess;
using System.Diagnostics;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    public class Program
    {
        /// <summary>
        /// File name of the trace log, joined to the LogFiles folder built in SetupTraceListener.
        /// </summary>
        const string configLogFileName = "DLSInstallUtility.xml";
        /// <summary>
        /// Null until the first "/" argument is reached. Each command gets a new StatusBox, so this
        /// always refers to the latest one, and it stays set after that box is closed.
        /// </summary>
        static StatusBox statusBox = null;
        /// <summary>
        /// Holds the ':'-separated pieces of the command being run, e.g. "/Install:CP0535" gives
        /// {"/Install", "CP0535"}. It is assigned before RunWorkerAsync, so bw_DoWork reads this
        /// command's pieces on the worker thread.
        /// </summary>
        static string[] extraParameters = new string[0];
        
        public static void Main(string[] args)
        {
            try
            {
                
                // Set the marketing names of DLS and SQL Express instance (not actual code names)
                if (Functions.IsStandalone())
                {
                    // Later checks overwrite these defaults, so their order matters:
                    // IsSystemAdministrator overrides both values, then the Alrevan checks change
                    // only MarketingName. For example, standalone plus IsAlrevanWeb gives
                    // "RENBELIX ES Alrevan Web" with ".\\SQLEXPRESS".
                    Functions.MarketingName = "DLS 5";
                    Functions.SqlExpressInstanceName = ".\\SQLEXPRESS";
                }
                else
                {
                    Functions.MarketingName = "RENBELIX ES";
                    Functions.SqlExpressInstanceName = "localhost";
                }
                
                //Override default values if required
                if (Functions.IsSystemAdministrator())
                {
                    Functions.MarketingName = "DLS SA";
                    Functions.SqlExpressInstanceName = ".\\SQLEXPRESS";
                }
                //Override more values if required
                if (Functions.IsAlrevanWeb())
                {
                    Functions.MarketingName = "RENBELIX ES Alrevan Web";
                }
                else if (Functions.IsAlrevanStandalone())
                {
                    Functions.MarketingName = "BOSS";
                }

                // Called before any command, so Trace output from Functions reaches the log file.
                // If it throws, the catch below still writes to the error output.
                SetupTraceListener();

                // Help is shown only for zero arguments. Arguments with no "/" entry run nothing,
                // create no status box and only reach the final wait.
                if (args.Length >= 1)
                {
                    //Process the command line arguments
                    //We expect arguments in this format
                    // -quiet
                    //  - this is a flag to make the installation more "quiet" and not show the status box but behave as normal

                    //Determine the flag that we have been given
                    foreach (string arg in args)
                    {
                        // This first pass applies flags before any command runs, wherever they
                        // appear, so "/StartServices -quiet" still runs quietly.
                        if (arg.StartsWith("-"))
                        {
                            switch (arg.ToLower())
                            {
                                // Matching is case-insensitive through ToLower. Any other flag is
                                // ignored without a message.
                                case "-quiet": Functions.Quiet(true); break;
                            }
                        }
                    }
                    
                    //Do the commands
                    foreach (string arg in args)
                    {
                        // Commands run one at a time in argument order, and an argument starting
                        // with neither "-" nor "/" is skipped.
                        if (arg.StartsWith("/"))
                        {
                            //First open the console window
                            statusBox = new StatusBox();
                            statusBox.Text = Functions.MarketingName + " Installer";
                            // Left empty so that bw_ProgressChanged can use the first progress
                            // message as the description.
                            statusBox.Description = string.Empty;
                            statusBox.Show();
                            
                            //Then do the command
                            extraParameters = arg.Split(':');
                            
                            // A new worker is created for each command, and its handlers are
                            // detached again once it is no longer busy.
                            BackgroundWorker bw = new BackgroundWorker();
                            bw.WorkerReportsProgress = true;
                            bw.DoWork += new DoWorkEventHandler(bw_DoWork);
                            bw.RunWorkerCompleted += new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                            bw.ProgressChanged += new ProgressChangedEventHandler(bw_ProgressChanged);
                            // Only the first piece is lowercased and passed on. Extra pieces keep
                            // their case in extraParameters, and a command that matches no case in
                            // bw_DoWork does nothing.
                            bw.RunWorkerAsync(extraParameters[0].ToLower());
                            // Main waits here instead of running a message loop, so this loop is
                            // what keeps the status box responsive and lets the worker's progress
                            // and completion events run on this thread.
                            while (bw.IsBusy)
                            {
                                Application.DoEvents();
                            }
                            bw.DoWork -= new DoWorkEventHandler(bw_DoWork);
                            bw.RunWorkerCompleted -= new RunWorkerCompletedEventHandler(bw_RunWorkerCompleted);
                            bw.ProgressChanged -= new ProgressChangedEventHandler(bw_ProgressChanged);

                            //Keep the "console" showing for a while so a developer can check the output
                            for (int i=0; i<200; i++)
                            {
                                Application.DoEvents();
                                Thread.Sleep(10);
                            }

                            //Close the status box
                            statusBox.Close();
                        }
                    }
                }
                else
                {
                    //We didnt have any commands so show a help page
                    ShowCommandLineHelp(args);
                }

                //Close the console window in 10 seconds... if it was opened
                if (statusBox != null)
                {
                    // Reached only if some "/" command ran. The call goes to the last status box
                    // created.
                    statusBox.InitiateShutdownTimer();
                }

                //Give the thread time to shut down
                for (int i = 0; i < 500; i++)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
            }
            catch (Exception ex)
            {
                // statusBox is assigned only when a "/" argument is reached, so an exception
                // thrown before that (in the Functions checks or SetupTraceListener) goes to the
                // log, if it is set up by then, and to the error output.
                string critical = "Critical exception was thrown: " + ex.ToString();
                if (statusBox != null)
                {
                    statusBox.WriteLine(critical);
                }
                else
                {
                    Trace.WriteLine(critical);
                    Console.Error.WriteLine(critical);
                }
            }
            finally
            {
                // In finally so buffered log text is written even after a critical exception.
                // Closing the listeners ends logging for the process.
                Trace.Flush();
                Trace.Close();
            }
        }

        /// <summary>
        /// Runs for each ReportProgress call from bw_DoWork. A non-empty text state is appended to
        /// the status box, and the first such text also becomes its Description. A percentage of
        /// -1, which every call in bw_DoWork uses, leaves the progress bar unchanged; only values
        /// from 0 up move it.
        /// </summary>
        static void bw_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            if (e.UserState != null && (e.UserState as string).Length > 0 && (e.UserState is string))
            {
                statusBox.WriteLine(e.UserState as string);
                //First time we set to to display the message in the window
                if (statusBox.Description.Length == 0)
                {
                    statusBox.Description = e.UserState as string;
                }
            }

            if (e.ProgressPercentage >= 0)
            {
                statusBox.ProgressBarValue = e.ProgressPercentage;
            }
        }

        /// <summary>
        /// Errors thrown in DoWork are carried in e.Error here, and go to the status box and the
        /// log; the next command still runs.
        /// </summary>
        static void bw_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                statusBox.WriteLine("Critical exception was thrown: " + e.Error.ToString());
            }
        }

        /// <summary>
        /// Runs on the worker thread with the lowercased first piece of the command. Every case
        /// passes true and the worker itself to Functions so the called method can report its own
        /// progress. The status line is sent only when QuietInstallation is off, and any exception
        /// thrown here reaches bw_RunWorkerCompleted through e.Error.
        /// </summary>
        static void bw_DoWork(object sender, DoWorkEventArgs e)
        {
            string param = e.Argument as string;
            switch (param)
            {
                case "/createdatabase":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Creating/Updating the database...");
                    }
                    // The empty string passed here is the same parameter that the /configdatabase
                    // variants fill with "SQLITE" or ".\\SQLEXPRESS".
                    Functions.CreateDatabase(true, string.Empty, (BackgroundWorker)sender);
                    break;

                case "/deletedatabase":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Deleting the existing database...");
                    }
                    Functions.DeleteDatabase(true, string.Empty, true, false, (BackgroundWorker)sender);
                    break;

                case "/configdatabase":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Setting the active database to connect to...");
                    }
                    // Passes an empty target, where the two cases below pass a fixed one.
                    Functions.ConfigDatabase(true, string.Empty, (BackgroundWorker)sender);
                    break;

                case "/configdatabasesqlite":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Setting the active database to SQLITE...");
                    }
                    // Same call as /configdatabase but with the literal "SQLITE" in place of the
                    // empty string.
                    Functions.ConfigDatabase(true, "SQLITE", (BackgroundWorker)sender);
                    break;

                case "/configdatabasesqlexpress":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Setting the active database to SQLEXPRESS...");
                    }
                    // Uses the same ".\\SQLEXPRESS" literal that Main assigns to
                    // SqlExpressInstanceName in standalone and system administrator modes.
                    Functions.ConfigDatabase(true, ".\\SQLEXPRESS", (BackgroundWorker)sender);
                    break;
                
                case "/migratedatabase":
                    //You must first update the config to point to SQLite... OR point the connect string to the correct DB
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Migrating data from SQLEXPRESS to SQLite database...");
                    }
                    // Takes no target argument, so it relies on the database configuration set by
                    // an earlier command.
                    Functions.MigrateDatabase(true, (BackgroundWorker)sender);
                    break;

                case "/activatedevicessqlite":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Running script for activating devices...");
                    }
                    // The target strings match those of the /configdatabase variants, so the
                    // script runs against SQLite here and SQL Express below.
                    Functions.ExecuteActivateDevicesSQL(true, "SQLITE", (BackgroundWorker)sender);
                    break;

                case "/activatedevicessqlexpress":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Running script for activating devices...");
                    }
                    Functions.ExecuteActivateDevicesSQL(true, ".\\SQLEXPRESS", (BackgroundWorker)sender);
                    break;

                case "/configmulticommsserver":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Extended configuration of the communications service...");
                    }
                    Functions.ConfigMultiCommsServer(true, (BackgroundWorker)sender);
                    break;

                case "/installservices":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Installing all services...");
                    }
                    // Service commands such as this one take only the flag and the worker. Their
                    // order across arguments is up to the caller, e.g. "/InstallServices
                    // /ConfigServices /StartServices".
                    Functions.InstallServices(true, (BackgroundWorker)sender);
                    break;

                case "/restartservices":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Restarting all services...");
                    }
                    Functions.RestartServices(true, (BackgroundWorker)sender);
                    break;

                case "/configservices":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Configuring all services...");
                    }
                    Functions.ConfigServices(true, (BackgroundWorker)sender);
                    break;

                case "/updatefilelist":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Updating filelist.bin...");
                    }
                    // This status text names filelist.bin.
                    Functions.UpdateFileList(true, (BackgroundWorker)sender);
                    break;

                case "/startclient":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Starting the client...");
                    }
                    Functions.StartClient(true, (BackgroundWorker)sender);
                    break;

                case "/startservices":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Starting all services...");
                    }
                    Functions.StartServices(true, (BackgroundWorker)sender);
                    break;

                case "/stopservices":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Stopping all services...");
                    }
                    Functions.StopServices(true, (BackgroundWorker)sender);
                    break;

                case "/stopclient":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Stopping the client...");
                    }
                    Functions.StopClient(true, (BackgroundWorker)sender);
                    break;

                case "/uninstalleverything":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Uninstalling everything...");
                    }
                    // Called like every other case; what it covers is decided inside
                    // Functions.UninstallEverything.
                    Functions.UninstallEverything(true, (BackgroundWorker)sender);
                    break;

                case "/uninstallservices":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Uninstalling services...");
                    }
                    Functions.UninstallServices(true, (BackgroundWorker)sender);
                    break;

                case "/uninstallupdater":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Uninstalling updater...");
                    }
                    Functions.UninstallUpdater(true, (BackgroundWorker)sender);
                    break;

                case "/install":
                    //The second parameter in teh extraParameters array should be the filename e.g. CP0535. We need to append .cmd to this
                    if (extraParameters.Length < 2)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "No patch was given: /Install:<patch>, e.g. /Install:CP0535");
                        break;
                    }
                    // The patch name keeps its case because only the first piece was lowercased,
                    // e.g. "/Install:CP0535" gives "CP0535.cmd".
                    string installPatchFileName = extraParameters[1] + ".cmd";
                    
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Installing " + installPatchFileName);
                    }
                    Functions.InstallPatchFile(true, installPatchFileName, (BackgroundWorker)sender);
                    break;

                case "/installlanguage":
                    //The second parameter in the extraParameters array should be the "name" of the language to install
                    if (extraParameters.Length < 2)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "No language was given: /InstallLanguage:<language>");
                        break;
                    }
                    string languageToInstall = extraParameters[1];

                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Installing Language: " + languageToInstall);
                    }
                    // The language name goes to Functions unchanged, with no extension added.
                    Functions.InstallLanguageFile(true, languageToInstall, (BackgroundWorker)sender);
                    break;

                case "/workgroupmodeon":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Setting this installation to workgroup mode ON...");
                    }
                    // The mode commands in this and the cases below pass only the flag and the
                    // worker.
                    Functions.WorkgroupModeOn(true, (BackgroundWorker)sender);
                    break;

                case "/workgroupmodeoff":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Setting this installation to workgroup mode OFF...");
                    }
                    Functions.WorkgroupModeOff(true, (BackgroundWorker)sender);
                    break;

                case "/serversharemodeon":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Setting this installation to shared server mode...");
                    }
                    // The status text for this command says shared server mode.
                    Functions.ServerShareModeOn(true, (BackgroundWorker)sender);
                    break;

                case "/serversharemodeoff":
                    if (!Functions.QuietInstallation)
                    {
                        ((BackgroundWorker)sender).ReportProgress(-1, "Setting this installation to local server only mode...");
                    }
                    // The status text for this command says local server only mode.
                    Functions.ServerShareModeOff(true, (BackgroundWorker)sender);
                    break;
            }
        }

        /// <summary>
        /// Shows fixed usage text in a blocking message box. The switch in bw_DoWork, not this
        /// list, decides which commands exist, and the mixed-case names shown work because commands
        /// are lowercased before matching.
        /// </summary>
        static void ShowCommandLineHelp(string[] args)
        {
            // Main calls this only with an empty array, so the "Started with:" line ends with
            // nothing after the label.
            string argumentString = String.Join(" ", args);
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            sb.AppendLine("****************************************");
            sb.AppendLine("DLSInstallUtility.exe - Help");
            sb.AppendLine("****************************************");
            sb.AppendLine("Started with: " + argumentString);
            sb.AppendLine("Supported flags:");
            sb.AppendLine("DLSInstallUtility -Quiet");
            sb.AppendLine("Supported commands:");
            sb.AppendLine("DLSInstallUtility /ConfigServices");
            sb.AppendLine("DLSInstallUtility /CreateDatabase");
            sb.AppendLine("DLSInstallUtility /DeleteDatabase");
            sb.AppendLine("DLSInstallUtility /MigrateDatabase");
            sb.AppendLine("DLSInstallUtility /InstallServices");
            sb.AppendLine("DLSInstallUtility /InstallLanguage");
            sb.AppendLine("DLSInstallUtility /RestartServices");
            sb.AppendLine("DLSInstallUtility /StartClient");
            sb.AppendLine("DLSInstallUtility /StartServices");
            sb.AppendLine("DLSInstallUtility /StopClient");
            sb.AppendLine("DLSInstallUtility /StopServices");
            sb.AppendLine("DLSInstallUtility /UninstallEverything");
            sb.AppendLine("DLSInstallUtility /UninstallServices");
            sb.AppendLine("DLSInstallUtility /UninstallUpdater");
            sb.AppendLine("DLSInstallUtility /UpdateFileList");
            sb.AppendLine("DLSInstallUtility /WorkgroupModeOn");
            sb.AppendLine("DLSInstallUtility /WorkgroupModeOff");
            sb.AppendLine("");
            
            // Blocks until the user clicks OK, after which Main continues into its final 5-second
            // wait.
            MessageBox.Show(sb.ToString(), "Help", MessageBoxButtons.OK, MessageBoxIcon.Information);
        }

        /// <summary>
        /// Sends all Trace output to a file under the machine-wide application data folder. The
        /// existing listeners are removed first, so nothing goes to the default listener.
        /// </summary>
        static void SetupTraceListener()
        {
            //This shows any Trace.WriteLine(...) statements
            Trace.Listeners.Clear();
            // CommonApplicationData is the same for every user on the machine, so each run writes
            // to the same DLSInstallUtility.xml.
            string sLogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData),
                @"RENBELIX\DLS\LogFiles");
            if (!Directory.Exists(sLogPath))
            {
                // Creates any missing parent folders in the path as well.
                Directory.CreateDirectory(sLogPath);
            }
            string sLogFile = Path.Combine(sLogPath, configLogFileName);
            // Trace.AutoFlush is not set here, so text may stay buffered until the Trace.Flush in
            // Main's finally block.
            Trace.Listeners.Add(new TextWriterTraceListener(sLogFile));
        }
    }
}
