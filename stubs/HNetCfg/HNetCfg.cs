// Stand-in for Windows Firewall (the COM classes HNetCfg.FwMgr, HNetCfg.FwAuthorizedApplication
// and HNetCfg.FWOpenPort), for running the install utility off Windows. Mono's CreateObject makes
// these classes by their full names. The current profile's authorized applications and open ports
// are kept as tab-separated lines in HNetCfg.txt, in the folder the HNETCFG_FOLDER environment
// variable names, else in the temp folder, so that a later run sees what an earlier one added.
// Only the members the install utility calls do work.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NetFwTypeLib;

namespace HNetCfg
{
    /// <summary>
    /// The firewall manager: its local policy.
    /// </summary>
    public class FwMgr : INetFwMgr
    {
        public INetFwPolicy LocalPolicy
        {
            get { return new Policy(); }
        }
    }

    class Policy : INetFwPolicy
    {
        public INetFwProfile CurrentProfile
        {
            get { return new Profile(); }
        }

        public INetFwProfile GetProfileByType(NET_FW_PROFILE_TYPE_ profileType)
        {
            throw new NotImplementedException();
        }
    }

    class Profile : INetFwProfile
    {
        public bool FirewallEnabled
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public INetFwOpenPorts GloballyOpenPorts
        {
            get { return new OpenPorts(); }
        }

        public INetFwAuthorizedApplications AuthorizedApplications
        {
            get { return new AuthorizedApplications(); }
        }
    }

    /// <summary>
    /// An application allowed through the firewall, before and after it is added.
    /// </summary>
    public class FwAuthorizedApplication : INetFwAuthorizedApplication
    {
        public string Name { get; set; }
        public string ProcessImageFileName { get; set; }
        public NET_FW_IP_VERSION_ IpVersion { get; set; }
        public NET_FW_SCOPE_ Scope { get; set; }
        public string RemoteAddresses { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// A port opened in the firewall, before and after it is added.
    /// </summary>
    public class FWOpenPort : INetFwOpenPort
    {
        public string Name { get; set; }
        public NET_FW_IP_VERSION_ IpVersion { get; set; }
        public NET_FW_IP_PROTOCOL_ Protocol { get; set; }
        public int Port { get; set; }
        public NET_FW_SCOPE_ Scope { get; set; }
        public bool Enabled { get; set; }
    }

    /// <summary>
    /// The applications allowed through, found by their program path. Adding one that is there
    /// already replaces it, as the firewall does.
    /// </summary>
    class AuthorizedApplications : INetFwAuthorizedApplications
    {
        public void Add(INetFwAuthorizedApplication app)
        {
            Store.Put("app", app.ProcessImageFileName, app.Name, app.Scope.ToString(), app.IpVersion.ToString(), app.Enabled.ToString());
        }

        public void Remove(string imageFileName)
        {
            Store.Put("app", imageFileName);
        }

        public IEnumerator GetEnumerator()
        {
            return Store.Read("app").Select(f => new FwAuthorizedApplication
            {
                ProcessImageFileName = f[1],
                Name = f[2],
                Scope = (NET_FW_SCOPE_)Enum.Parse(typeof(NET_FW_SCOPE_), f[3]),
                IpVersion = (NET_FW_IP_VERSION_)Enum.Parse(typeof(NET_FW_IP_VERSION_), f[4]),
                Enabled = bool.Parse(f[5])
            }).GetEnumerator();
        }
    }

    /// <summary>
    /// The globally open ports, found by port and protocol. Adding one that is there already
    /// replaces it.
    /// </summary>
    class OpenPorts : INetFwOpenPorts
    {
        public void Add(INetFwOpenPort port)
        {
            Store.Put("port", port.Port + "/" + port.Protocol, port.Name, port.Scope.ToString(), port.IpVersion.ToString(), port.Enabled.ToString());
        }

        public IEnumerator GetEnumerator()
        {
            return Store.Read("port").Select(f => new FWOpenPort
            {
                Port = int.Parse(f[1].Split('/')[0]),
                Protocol = (NET_FW_IP_PROTOCOL_)Enum.Parse(typeof(NET_FW_IP_PROTOCOL_), f[1].Split('/')[1]),
                Name = f[2],
                Scope = (NET_FW_SCOPE_)Enum.Parse(typeof(NET_FW_SCOPE_), f[3]),
                IpVersion = (NET_FW_IP_VERSION_)Enum.Parse(typeof(NET_FW_IP_VERSION_), f[4]),
                Enabled = bool.Parse(f[5])
            }).GetEnumerator();
        }
    }

    /// <summary>
    /// The file of the firewall's entries: one line each, kind, key and fields separated by tabs.
    /// </summary>
    static class Store
    {
        static string FileName
        {
            get { return Path.Combine(Environment.GetEnvironmentVariable("HNETCFG_FOLDER") ?? Path.GetTempPath(), "HNetCfg.txt"); }
        }

        static List<string[]> ReadAll()
        {
            return File.Exists(FileName) ? File.ReadAllLines(FileName).Select(l => l.Split('\t')).ToList() : new List<string[]>();
        }

        public static IEnumerable<string[]> Read(string kind)
        {
            return ReadAll().Where(f => f[0] == kind);
        }

        /// <summary>
        /// Drops the entry of this kind and key, then adds it with these fields when any are given.
        /// </summary>
        public static void Put(string kind, string key, params string[] fields)
        {
            List<string[]> entries = ReadAll();
            entries.RemoveAll(f => f[0] == kind && string.Equals(f[1], key, StringComparison.OrdinalIgnoreCase));
            if (fields.Length > 0)
            {
                entries.Add(new[] { kind, key }.Concat(fields).ToArray());
            }
            File.WriteAllLines(FileName, entries.Select(f => string.Join("\t", f)));
        }
    }
}
