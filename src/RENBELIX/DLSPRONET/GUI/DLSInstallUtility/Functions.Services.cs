using System;
using System.ComponentModel;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    public static partial class Functions
    {
        public static void InstallServices(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void UninstallServices(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void StartServices(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void StopServices(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void RestartServices(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void ConfigServices(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void UninstallUpdater(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void UninstallEverything(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void StartClient(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
        public static void StopClient(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Services, updater and client"); }
    }
}
