/*
 * Declares managed views of the Windows Firewall COM interfaces, together with the enums their
 * members take. A caller starts from an INetFwMgr and goes through LocalPolicy to a profile,
 * either CurrentProfile or one chosen with GetProfileByType. From the profile it reads or sets
 * FirewallEnabled, or reaches the collections of authorized applications and globally open ports.
 * Entries in those collections can be enumerated, and new INetFwAuthorizedApplication or
 * INetFwOpenPort objects can be added.
 */
namespace NetFwTypeLib
{
    using System;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Interop declarations. The GUIDs, DispIds and enum values must match the Windows Firewall
    /// type library, or the COM calls bind to the wrong members. They carry no TypeIdentifier:
    /// compilers hide such types of a referenced assembly, and the utility and the firewall
    /// stand-in share these from this one assembly.
    /// </summary>
    [ComImport, Guid("F7898AF5-CAC4-4632-A2EC-DA06E5111AF2")]
    public interface INetFwMgr
    {
        /// <summary>
        /// The only member declared on the manager; the path to the policy and its profiles starts
        /// here.
        /// </summary>
        INetFwPolicy LocalPolicy
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    [ComImport, Guid("D46D2478-9AC9-4008-9DC7-5563CE5536CC")]
    public interface INetFwPolicy
    {
        INetFwProfile CurrentProfile
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

        [return: MarshalAs(UnmanagedType.Interface)]
        [DispId(2)]
        INetFwProfile GetProfileByType([In] NetFwTypeLib.NET_FW_PROFILE_TYPE_ profileType);
    }

    [ComImport, Guid("174A0DDA-E9F9-449D-993B-21AB667CA456")]
    public interface INetFwProfile
    {
        /// <summary>
        /// bool carries no MarshalAs here, so COM interop passes it as a VARIANT_BOOL by default.
        /// </summary>
        bool FirewallEnabled
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: In]
            set;
        }
        NetFwTypeLib.INetFwOpenPorts GloballyOpenPorts
        {
            [DispId(8)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
        NetFwTypeLib.INetFwAuthorizedApplications AuthorizedApplications
        {
            [DispId(10)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    [ComImport, Guid("644EFD52-CCF9-486C-97A2-39F352570B30")]
    public interface INetFwAuthorizedApplications : System.Collections.IEnumerable
    {
        /// <summary>
        /// Takes an application object the caller has filled in; Remove matches entries by image
        /// file name instead.
        /// </summary>
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] NetFwTypeLib.INetFwAuthorizedApplication app);
        [DispId(3)]
        void Remove([In, MarshalAs(UnmanagedType.BStr)] string imageFileName);

        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM. The custom marshaler wraps the returned COM
        /// enumerator as an IEnumerator so foreach works, and new hides the inherited IEnumerable
        /// method.
        /// </summary>
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
    }

    [ComImport, Guid("B5E64FFA-C2C5-444E-A301-FB5E00018050")]
    public interface INetFwAuthorizedApplication
    {
        /// <summary>
        /// Every string member here and in INetFwOpenPort is marshaled as a BSTR in both
        /// directions.
        /// </summary>
        string Name
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        string ProcessImageFileName
        {
            [DispId(2)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(2)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        NetFwTypeLib.NET_FW_IP_VERSION_ IpVersion
        {
            [DispId(3)]
            get;
            [DispId(3)]
            [param: In]
            set;
        }
        NetFwTypeLib.NET_FW_SCOPE_ Scope
        {
            [DispId(4)]
            get;
            [DispId(4)]
            [param: In]
            set;
        }
        string RemoteAddresses
        {
            [DispId(5)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(5)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        bool Enabled
        {
            [DispId(6)]
            get;
            [DispId(6)]
            [param: In]
            set;
        }
    }

    /// <summary>
    /// Same collection shape as INetFwAuthorizedApplications but without Remove; ports are only
    /// added and enumerated through it.
    /// </summary>
    [ComImport, Guid("C0E9D7FA-E07E-430A-B19A-090CE82D92E2")]
    public interface INetFwOpenPorts : System.Collections.IEnumerable
    {
        [DispId(2)]
        void Add([In, MarshalAs(UnmanagedType.Interface)] NetFwTypeLib.INetFwOpenPort Port);

        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarshalers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        [DispId(-4)]
        new System.Collections.IEnumerator GetEnumerator();
    }

    [ComImport, Guid("E0483BA0-47FF-4D9C-A6D6-7741D0B195F7")]
    public interface INetFwOpenPort
    {
        string Name
        {
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1)]
            [param: In, MarshalAs(UnmanagedType.BStr)]
            set;
        }
        NetFwTypeLib.NET_FW_IP_VERSION_ IpVersion
        {
            [DispId(2)]
            get;
            [DispId(2)]
            [param: In]
            set;
        }
        NetFwTypeLib.NET_FW_IP_PROTOCOL_ Protocol
        {
            [DispId(3)]
            get;
            [DispId(3)]
            [param: In]
            set;
        }
        /// <summary>
        /// Plain int with no range check on the managed side.
        /// </summary>
        int Port
        {
            [DispId(4)]
            get;
            [DispId(4)]
            [param: In]
            set;
        }
        NetFwTypeLib.NET_FW_SCOPE_ Scope
        {
            [DispId(5)]
            get;
            [DispId(5)]
            [param: In]
            set;
        }
        bool Enabled
        {
            [DispId(7)]
            get;
            [DispId(7)]
            [param: In]
            set;
        }
    }

    public enum NET_FW_IP_VERSION_
    {
        NET_FW_IP_VERSION_V4 = 0,
        NET_FW_IP_VERSION_V6 = 1,
        NET_FW_IP_VERSION_ANY = 2,
        NET_FW_IP_VERSION_MAX = 3,
    }

    public enum NET_FW_PROFILE_TYPE_
    {
        NET_FW_PROFILE_DOMAIN = 0,
        NET_FW_PROFILE_STANDARD = 1,
        NET_FW_PROFILE_CURRENT = 2,
        NET_FW_PROFILE_TYPE_MAX = 3,
    }

    public enum NET_FW_IP_PROTOCOL_
    {
        /// <summary>
        /// TCP and UDP use their IANA protocol numbers 6 and 17. ANY is 256, outside the 0 to 255
        /// range of real protocol numbers, so it cannot collide with one.
        /// </summary>
        NET_FW_IP_PROTOCOL_TCP = 6,
        NET_FW_IP_PROTOCOL_UDP = 17,
        NET_FW_IP_PROTOCOL_ANY = 256,
    }

    public enum NET_FW_SCOPE_
    {
        NET_FW_SCOPE_ALL = 0,
        NET_FW_SCOPE_LOCAL_SUBNET = 1,
        NET_FW_SCOPE_CUSTOM = 2,
        NET_FW_SCOPE_MAX = 3,
    }
}
