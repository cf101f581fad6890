using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;

namespace DLS.Tests
{
    /// <summary>
    /// An installation folder of one test's own: the programs copied from the tests' output folder,
    /// started as a user starts them.
    /// </summary>
    public sealed class Installation : IDisposable
    {
        public static readonly string LogFile = System.IO.Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "RENBELIX", "DLS", "LogFiles", "DLSInstallUtility.xml");

        public string Folder { get; }

        public Installation()
        {
            Folder = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dls-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Folder);
            foreach (string file in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory))
            {
                File.Copy(file, Path(System.IO.Path.GetFileName(file)));
            }
        }

        public string Path(string name)
        {
            return System.IO.Path.Combine(Folder, name);
        }

        /// <summary>
        /// Runs a program of the installation with its arguments and returns what the log file
        /// gained meanwhile.
        /// </summary>
        public string Run(string program, params string[] args)
        {
            long logLength = File.Exists(LogFile) ? new FileInfo(LogFile).Length : 0;
            ProcessStartInfo start = new ProcessStartInfo("mono", "\"" + Path(program) + "\" " + string.Join(" ", args.Select(a => "\"" + a + "\"")));
            start.UseShellExecute = false;
            using (Process process = Process.Start(start))
            {
                if (!process.WaitForExit(120000))
                {
                    process.Kill();
                    throw new TimeoutException(program + " " + string.Join(" ", args));
                }
            }
            using (FileStream log = new FileStream(LogFile, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                log.Seek(Math.Min(logLength, log.Length), SeekOrigin.Begin);
                return new StreamReader(log).ReadToEnd();
            }
        }

        public string Utility(params string[] args)
        {
            return Run("DLSInstallUtility.exe", args);
        }

        public string Setting(string key)
        {
            return Settings.Read(Folder, key);
        }

        public void Dispose()
        {
            try { Directory.Delete(Folder, true); } catch (IOException) { }
        }
    }

    /// <summary>
    /// DLS.config of an installation folder, read and written as XML.
    /// </summary>
    public static class Settings
    {
        /// <summary>
        /// Writes a fresh DLS.config into the folder (the tests' own by default) holding just these
        /// keys and values.
        /// </summary>
        public static void Write(string folder, params string[] keysAndValues)
        {
            XElement settings = new XElement("appSettings");
            for (int i = 0; i < keysAndValues.Length; i += 2)
            {
                settings.Add(new XElement("add", new XAttribute("key", keysAndValues[i]), new XAttribute("value", keysAndValues[i + 1])));
            }
            new XDocument(new XElement("configuration", settings)).Save(System.IO.Path.Combine(folder ?? AppDomain.CurrentDomain.BaseDirectory, "DLS.config"));
        }

        /// <summary>
        /// Keeps the tests' own DLS.config as it is now and puts it back when disposed.
        /// </summary>
        public static IDisposable Keep()
        {
            return new Restorer(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DLS.config"));
        }

        sealed class Restorer : IDisposable
        {
            readonly string file;
            readonly string text;

            public Restorer(string file)
            {
                this.file = file;
                text = File.ReadAllText(file);
            }

            public void Dispose()
            {
                File.WriteAllText(file, text);
            }
        }

        public static string Read(string folder, string key)
        {
            XElement setting = XDocument.Load(System.IO.Path.Combine(folder, "DLS.config")).Descendants("add")
                .FirstOrDefault(e => (string)e.Attribute("key") == key);
            return setting == null ? null : (string)setting.Attribute("value");
        }
    }

    /// <summary>
    /// A worker for calling a command in the test's thread: not running, it hands each report to
    /// the handler at once.
    /// </summary>
    public static class Worker
    {
        public static BackgroundWorker Recording(out List<string> lines)
        {
            List<string> reported = new List<string>();
            BackgroundWorker bw = new BackgroundWorker();
            bw.WorkerReportsProgress = true;
            bw.ProgressChanged += (sender, e) => reported.Add(e.UserState as string);
            lines = reported;
            return bw;
        }
    }
}
