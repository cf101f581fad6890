using System;
using System.ComponentModel;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    public static partial class Functions
    {
        public static void ConfigDatabase(bool showMessages, string server, BackgroundWorker bw) { throw new NotImplementedException("Database commands"); }
        public static void CreateDatabase(bool showMessages, string server, BackgroundWorker bw) { throw new NotImplementedException("Database commands"); }
        public static void DeleteDatabase(bool showMessages, string server, bool confirm, bool recreate, BackgroundWorker bw) { throw new NotImplementedException("Database commands"); }
        public static void MigrateDatabase(bool showMessages, BackgroundWorker bw) { throw new NotImplementedException("Database commands"); }
        public static void ExecuteActivateDevicesSQL(bool showMessages, string server, BackgroundWorker bw) { throw new NotImplementedException("Database commands"); }
    }
}
