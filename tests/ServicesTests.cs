using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace DLS.Tests
{
    /// <summary>
    /// One installation with two services, an updater and a client, put through the service and
    /// client commands in three quiet runs of the utility. The stand-in sc.exe keeps the services
    /// in the installation's "services" folder.
    /// </summary>
    public sealed class ServiceRuns : IDisposable
    {
        public readonly Installation Installation = new Installation();
        public readonly string Built, Everything;
        public readonly Dictionary<string, string> Services;
        public readonly string[] LeftAfterUninstall, LeftAfterEverything;

        public ServiceRuns()
        {
            string state = Installation.Path("services");
            Environment.SetEnvironmentVariable("SC_STATE_DIR", state);
            Settings.Write(Installation.Folder, "Services", "DLSAlpha;DLSBeta", "Updater", "DLSUpdater", "Client", "DLSClient.exe");
            // The client, started with no arguments, is a script (made from a copy of sleep to have
            // its executable bit) that keeps a copy of sleep named DLSClient.exe running: Mono names
            // a process it started by its program's whole path unless that ends in ".exe".
            Directory.CreateDirectory(Installation.Path("client"));
            File.Copy("/bin/sleep", Installation.Path("client/DLSClient.exe"));
            File.Copy("/bin/sleep", Installation.Path("DLSClient.exe"));
            File.WriteAllText(Installation.Path("DLSClient.exe"), "#!/bin/sh\nexec \"${0%/*}/client/DLSClient.exe\" 120\n");

            Built = Installation.Utility("-quiet", "/installservices", "/installservices", "/configservices", "/startservices",
                "/restartservices", "/stopservices", "/startclient", "/stopclient", "/stopclient");
            Services = Directory.GetFiles(state).ToDictionary(f => Path.GetFileName(f), f => File.ReadAllText(f));
            CreateUpdater();
            Installation.Utility("-quiet", "/uninstallservices", "/uninstallupdater");
            LeftAfterUninstall = Directory.GetFiles(state);
            CreateUpdater();
            Everything = Installation.Utility("-quiet", "/installservices", "/startclient", "/uninstalleverything");
            LeftAfterEverything = Directory.GetFiles(state);
        }

        void CreateUpdater()
        {
            using (Process sc = Process.Start(new ProcessStartInfo("sc.exe", "create DLSUpdater binPath= updater.exe") { UseShellExecute = false, RedirectStandardOutput = true }))
            {
                sc.WaitForExit();
            }
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("SC_STATE_DIR", null);
            Installation.Dispose();
        }
    }

    /// <summary>
    /// The service, updater and client commands, as the stand-in sc.exe and the log see them.
    /// </summary>
    public class ServicesTests : IClassFixture<ServiceRuns>
    {
        readonly ServiceRuns runs;

        public ServicesTests(ServiceRuns runs)
        {
            this.runs = runs;
        }

        static int Count(string text, string part)
        {
            return Regex.Matches(text, Regex.Escape(part)).Count;
        }

        [Fact]
        public void InstallServicesCreatesEachRunningItsProgramAutomatically()
        {
            Assert.Equal(new[] { "dlsalpha", "dlsbeta" }, runs.Services.Keys.OrderBy(k => k));
            Assert.Contains("binpath=" + runs.Installation.Path("DLSAlpha.exe") + "\n", runs.Services["dlsalpha"]);
            Assert.Contains("start=auto\n", runs.Services["dlsbeta"]);
        }

        [Fact]
        public void InstallingTwiceReportsAlreadyExistsForEachAndGoesOn()
        {
            Assert.Equal(2, Count(runs.Built, "The specified service already exists."));
        }

        [Fact]
        public void ConfigServicesRestartsEachAMinuteAfterAFailure()
        {
            Assert.All(runs.Services.Values, s => Assert.Contains("reset=86400\nactions=restart/60000\n", s));
        }

        [Fact]
        public void StartRestartAndStopDriveEachService()
        {
            // Started, stopped and started again by the restart, then stopped, with no failure but
            // the second install's.
            Assert.Equal(2, Count(runs.Built, "FAILED"));
            Assert.Equal(4, Count(runs.Built, "4  RUNNING"));
            Assert.Equal(4, Count(runs.Built, "1  STOPPED"));
            Assert.All(runs.Services.Values, s => Assert.Contains("state=STOPPED\n", s));
        }

        [Fact]
        public void StartClientRunsItAndStopClientEndsItThenFindsNoneRunning()
        {
            Assert.Contains("Started " + runs.Installation.Path("DLSClient.exe"), runs.Built);
            Assert.Matches("(?s)Stopped DLSClient \\(process \\d+\\).*DLSClient is not running", runs.Built);
        }

        [Fact]
        public void UninstallServicesAndUninstallUpdaterDeleteThem()
        {
            Assert.Empty(runs.LeftAfterUninstall);
        }

        [Fact]
        public void UninstallEverythingStopsTheClientAndDeletesServicesAndUpdater()
        {
            Assert.Contains("Stopped DLSClient", runs.Everything);
            Assert.Empty(runs.LeftAfterEverything);
        }
    }
}
