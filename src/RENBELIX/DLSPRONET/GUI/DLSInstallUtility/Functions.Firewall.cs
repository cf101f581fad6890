using System;
using System.ComponentModel;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    public static partial class Functions
    {
        public static void ServerShareModeOn(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Firewall, modes, file list, patches and languages"); }
        public static void ServerShareModeOff(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Firewall, modes, file list, patches and languages"); }
        public static void WorkgroupModeOn(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Firewall, modes, file list, patches and languages"); }
        public static void WorkgroupModeOff(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Firewall, modes, file list, patches and languages"); }
        public static void ConfigMultiCommsServer(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Firewall, modes, file list, patches and languages"); }
        public static void UpdateFileList(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Firewall, modes, file list, patches and languages"); }
        public static void InstallPatchFile(bool showMessages, string fileName, BackgroundWorker bw) { throw new NotImplementedException("Firewall, modes, file list, patches and languages"); }
        public static void InstallLanguageFile(bool showMessages, string language, BackgroundWorker bw) { throw new NotImplementedException("Firewall, modes, file list, patches and languages"); }
    }
}
