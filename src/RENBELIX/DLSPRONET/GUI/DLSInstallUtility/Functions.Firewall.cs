/*
 * Drives the Windows Firewall through COM objects made from their ProgIDs and keeps DLS.config in
 * step with it. Share mode writes ServerShareMode, then adds or removes each service program in
 * the current profile's allowed applications; workgroup mode only writes WorkgroupMode; the comms
 * step opens the CommsServerPort TCP port. The file steps write a list of the install folder's
 * files with their sizes and MD5 hashes, run a patch's .cmd file, and copy language files into
 * place. Each public method runs its work inside RunReported, so an exception becomes a reported
 * failure, and each step reports its lines through the worker with progress -1.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Microsoft.VisualBasic;
using NetFwTypeLib;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    public static partial class Functions
    {
        /// <summary>
        /// The list is written into the install folder and is left out of its own entries.
        /// </summary>
        const string fileListName = "filelist.bin";

        #region Firewall and modes
        /// <summary>
        /// The Windows Firewall profile in force, made from its ProgID.
        /// </summary>
        static INetFwProfile FirewallProfile()
        {
            // A new manager object is made on each call, so each command reads the profile in
            // force at that moment.
            return ((INetFwMgr)Interaction.CreateObject("HNetCfg.FwMgr")).LocalPolicy.CurrentProfile;
        }

        /// <summary>
        /// Shares this installation's server: sets ServerShareMode and lets each service program
        /// through the firewall, skipping one that is already let through.
        /// </summary>
        public static void ServerShareModeOn(bool showMessages, BackgroundWorker bw)
        {
            RunReported(showMessages, "Turning server share mode on", bw, () =>
            {
                // The setting is saved before the firewall is touched, so if a firewall call
                // throws, ServerShareMode stays true while the failure is reported.
                SetSetting("ServerShareMode", "true");
                INetFwAuthorizedApplications applications = FirewallProfile().AuthorizedApplications;
                // Paths are matched ignoring case, because Windows paths ignore it: C:\App\Svc.exe
                // matches c:\app\svc.exe, and that service is skipped.
                HashSet<string> authorized = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                foreach (INetFwAuthorizedApplication application in applications)
                {
                    authorized.Add(application.ProcessImageFileName);
                }
                // An empty or missing Services setting yields no names, so nothing is added.
                foreach (string service in ServiceNames())
                {
                    string program = ServiceProgram(service);
                    if (authorized.Contains(program))
                    {
                        bw.ReportProgress(-1, service + " is already allowed through the firewall");
                        continue;
                    }
                    INetFwAuthorizedApplication application = (INetFwAuthorizedApplication)Interaction.CreateObject("HNetCfg.FwAuthorizedApplication");
                    application.ProcessImageFileName = program;
                    application.Name = service;
                    // Scope all and IP version any let the program be reached from any remote
                    // address over IPv4 or IPv6.
                    application.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                    application.IpVersion = NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                    application.Enabled = true;
                    // The entry is keyed by ProcessImageFileName, which is the same path that
                    // ServerShareModeOff passes to Remove.
                    applications.Add(application);
                    bw.ReportProgress(-1, service + " is allowed through the firewall");
                }
            });
        }

        /// <summary>
        /// Keeps the server to this computer: clears ServerShareMode and takes each service program
        /// off the firewall's allowed applications.
        /// </summary>
        public static void ServerShareModeOff(bool showMessages, BackgroundWorker bw)
        {
            RunReported(showMessages, "Turning server share mode off", bw, () =>
            {
                // The same order as turning the mode on: the setting is saved first, then the
                // firewall is changed.
                SetSetting("ServerShareMode", "false");
                INetFwAuthorizedApplications applications = FirewallProfile().AuthorizedApplications;
                foreach (string service in ServiceNames())
                {
                    // The program path built here matches the one stored on the way in. The
                    // progress line is reported whether or not an entry was present.
                    applications.Remove(ServiceProgram(service));
                    bw.ReportProgress(-1, service + " is no longer allowed through the firewall");
                }
            });
        }

        /// <summary>
        /// Sets WorkgroupMode on in DLS.config.
        /// </summary>
        public static void WorkgroupModeOn(bool showMessages, BackgroundWorker bw)
        {
            SetWorkgroupMode(showMessages, true, bw);
        }

        /// <summary>
        /// Sets WorkgroupMode off in DLS.config.
        /// </summary>
        public static void WorkgroupModeOff(bool showMessages, BackgroundWorker bw)
        {
            SetWorkgroupMode(showMessages, false, bw);
        }

        static void SetWorkgroupMode(bool showMessages, bool on, BackgroundWorker bw)
        {
            RunReported(showMessages, "Setting workgroup mode", bw, () =>
            {
                // bool.ToString gives "True" or "False". Lowering it writes "true" or "false", the
                // same form as the ServerShareMode literals, and bool.TryParse in IsSettingTrue
                // accepts it.
                SetSetting("WorkgroupMode", on.ToString().ToLower());
                bw.ReportProgress(-1, "WorkgroupMode is " + on.ToString().ToLower());
            });
        }

        /// <summary>
        /// Opens the comms server's TCP port (the CommsServerPort setting) in the firewall, unless it
        /// is open already.
        /// </summary>
        public static void ConfigMultiCommsServer(bool showMessages, BackgroundWorker bw)
        {
            RunReported(showMessages, "Opening the comms server's port", bw, () =>
            {
                // GetSetting returns an empty string for a missing key, so int.Parse throws.
                // RunReported then reports that opening the port failed, and nothing is opened.
                int port = int.Parse(GetSetting("CommsServerPort"));
                INetFwOpenPorts ports = FirewallProfile().GloballyOpenPorts;
                foreach (INetFwOpenPort open in ports)
                {
                    // Only a TCP entry on the same port counts. A UDP entry on that port does not
                    // stop a TCP one from being added.
                    if (open.Port == port && open.Protocol == NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP)
                    {
                        bw.ReportProgress(-1, "TCP port " + port + " is already open");
                        // This leaves only the lambda, so RunReported still counts the step as a
                        // success.
                        return;
                    }
                }
                INetFwOpenPort openPort = (INetFwOpenPort)Interaction.CreateObject("HNetCfg.FWOpenPort");
                // For example, a MarketingName of "Foo" gives an entry named "Foo Comms Server".
                openPort.Name = MarketingName + " Comms Server";
                openPort.Port = port;
                openPort.Protocol = NET_FW_IP_PROTOCOL_.NET_FW_IP_PROTOCOL_TCP;
                openPort.Scope = NET_FW_SCOPE_.NET_FW_SCOPE_ALL;
                openPort.IpVersion = NET_FW_IP_VERSION_.NET_FW_IP_VERSION_ANY;
                openPort.Enabled = true;
                ports.Add(openPort);
                bw.ReportProgress(-1, "TCP port " + port + " is open for " + openPort.Name);
            });
        }
        #endregion

        #region Files
        /// <summary>
        /// Writes filelist.bin: the count, then each file of the install folder and below (the list
        /// itself left out) as its relative path, size and MD5 hash.
        /// </summary>
        public static void UpdateFileList(bool showMessages, BackgroundWorker bw)
        {
            RunReported(showMessages, "Writing " + fileListName, bw, () =>
            {
                string listFile = Path.Combine(InstallFolder, fileListName);
                // Every path returned here begins with InstallFolder, which the Substring below
                // relies on to make relative paths.
                string[] files = Directory.GetFiles(InstallFolder, "*", SearchOption.AllDirectories)
                    .Where(f => !string.Equals(f, listFile, StringComparison.OrdinalIgnoreCase)).ToArray();
                // File.Create truncates any earlier list.
                using (BinaryWriter writer = new BinaryWriter(File.Create(listFile)))
                using (MD5 md5 = MD5.Create())
                {
                    // The count is written first as a 4-byte int, so a reader knows how many
                    // records follow.
                    writer.Write(files.Length);
                    foreach (string file in files)
                    {
                        using (FileStream stream = File.OpenRead(file))
                        {
                            // If InstallFolder is C:\App\, then C:\App\bin\a.dll is stored as
                            // bin\a.dll. BinaryWriter prefixes the string with its length.
                            writer.Write(file.Substring(InstallFolder.Length));
                            // The size is written as an 8-byte long.
                            writer.Write(stream.Length);
                            // BitConverter turns the 16-byte hash into "0A-1B-…", 47 characters.
                            // Dropping the dashes leaves 32 uppercase hex digits.
                            writer.Write(BitConverter.ToString(md5.ComputeHash(stream)).Replace("-", string.Empty));
                        }
                    }
                }
                bw.ReportProgress(-1, fileListName + " lists " + files.Length + " files");
            });
        }

        /// <summary>
        /// Runs a patch's .cmd file from the install folder with cmd.exe.
        /// </summary>
        public static void InstallPatchFile(bool showMessages, string fileName, BackgroundWorker bw)
        {
            RunReported(showMessages, "Installing " + fileName, bw, () =>
            {
                string patch = Path.Combine(InstallFolder, fileName);
                if (!File.Exists(patch))
                {
                    // A missing patch is reported but throws nothing, so RunReported still returns
                    // true.
                    ReportFailure(showMessages, patch + " was not found", bw);
                }
                else if (RunProgram(showMessages, "cmd.exe", "/c \"" + patch + "\"", bw))
                {
                    // This is reached only when cmd.exe exits with 0; RunProgram has already
                    // reported any other exit code.
                    bw.ReportProgress(-1, fileName + " is installed");
                }
            });
        }

        /// <summary>
        /// Copies the files of Languages\&lt;language&gt; into the install folder, overwriting.
        /// </summary>
        public static void InstallLanguageFile(bool showMessages, string language, BackgroundWorker bw)
        {
            RunReported(showMessages, "Installing language " + language, bw, () =>
            {
                // For example, language "fr" reads from InstallFolder\Languages\fr.
                string folder = Path.Combine(InstallFolder, "Languages", language);
                if (!Directory.Exists(folder))
                {
                    ReportFailure(showMessages, "Language " + language + " was not found in " + folder, bw);
                    return;
                }
                // Only the folder's top-level files are copied, and same-named files in the
                // install folder are overwritten.
                foreach (string file in Directory.GetFiles(folder))
                {
                    File.Copy(file, Path.Combine(InstallFolder, Path.GetFileName(file)), true);
                    bw.ReportProgress(-1, "Copied " + Path.GetFileName(file));
                }
            });
        }
        #endregion
    }
}
