using System.Collections;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib {

    //
    // Summary:
    //     Action in firewall.
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_ {
        //
        // Summary:
        //     Block action.
        NET_FW_ACTION_BLOCK = 0,
        //
        // Summary:
        //     Allow action.
        NET_FW_ACTION_ALLOW = 1,
        //
        // Summary:
        //     Maximum known NET_FW_ACTION value (used for validation).
        NET_FW_ACTION_MAX = 2
    }

    //
    // Summary:
    //     Windows Firewall Policy2 object
    [ComImport]
    [Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    [TypeIdentifier]
    public interface INetFwPolicy2 {
        //
        // Summary:
        //     Gets the profile types that are currently active on the computer for a Windows
        //     Firewall Policy.
        //
        // Returns:
        //     The profile types that are currently active, as a combination of NET_FW_PROFILE_TYPE2
        //     enumeration values.
        [DispId(1)]
        int CurrentProfileTypes {
            // InternalCall with a DispId routes the getter through the COM object rather than a
            // managed body; the DispId must match the type library.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
        }
        void _VtblGap1_10();
        //
        // Summary:
        //     Gets the firewall rule collection of the Windows Firewall Policy.
        //
        // Returns:
        //     An INetFwRules interface.
        [DispId(7)]
        INetFwRules Rules {
            // Returned as a COM interface pointer, so the collection is a live view of the
            // firewall policy.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }
    }

    /// <summary>
    ///     Windows Firewall Rule2 object
    /// </summary>
    [ComImport]
    [Guid("9C27C8DA-189B-4DDE-89F7-8B39A316782C")]
    [TypeIdentifier]
    public interface INetFwRule2 : INetFwRule {
        //
        // Summary:
        //     Gets or sets the friendly name of a firewall rule.
        //
        // Returns:
        //     The friendly name of the firewall rule.
        [DispId(1)]
        string Name {
            // Strings cross the COM boundary as BSTRs in both directions.
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(1)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            set;
        }
        void _VtblGap1_6();
        //
        // Summary:
        //     Gets or sets the IP protocol number of a firewall rule.
        //
        // Returns:
        //     The protocol number of the firewall rule.
        [DispId(5)]
        int Protocol {
            // Holds the IP protocol number, for example 6 for TCP and 17 for UDP.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            [param: In]
            set;
        }
        //
        // Summary:
        //     Gets or sets the local ports of communication associated with a firewall rule.
        //
        // Returns:
        //     The local ports of communication associated with the firewall rule.
        [DispId(6)]
        string LocalPorts {
            // Several ports go in one string, so the caller formats the list.
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(6)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            set;
        }
        void _VtblGap2_14();
        //
        // Summary:
        //     Gets or sets a value that specifies whether a firewall rule is enabled.
        //
        // Returns:
        //     Set to True to enable the firewall rule; otherwise, False.
        [DispId(14)]
        bool Enabled {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(14)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(14)]
            [param: In]
            set;
        }
        void _VtblGap3_2();
        //
        // Summary:
        //     Gets or sets the firewall profile that the firewall rule applies to.
        //
        // Returns:
        //     An association of NET_FW_PROFILE_TYPE2_ constants.
        [DispId(16)]
        int Profiles {
            // Holds a bitwise combination of profile flags, not a single profile value.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(16)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(16)]
            [param: In]
            set;
        }
        void _VtblGap4_2();
        //
        // Summary:
        //     Gets or sets the action of a firewall rule.
        //
        // Returns:
        //     The action of the firewall rule.
        [DispId(18)]
        NET_FW_ACTION_ Action {
            // Only values below NET_FW_ACTION_MAX are valid actions.
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(18)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(18)]
            [param: In]
            set;
        }
    }

    //
    // Summary:
    //     A collection of Windows Firewall rules.
    [ComImport]
    [Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    [TypeIdentifier]
    public interface INetFwRules : IEnumerable {
        void _VtblGap1_1();

        //
        // Summary:
        //     Creates a new firewall rule in the firewall rule collection.
        //
        // Parameters:
        //   rule:
        //     The firewall rule object to be added to the collection.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(2)]
        void Add([In][MarshalAs(UnmanagedType.Interface)] INetFwRule rule);
        //
        // Summary:
        //     Removes a firewall rule in the firewall rule collection by name.
        //
        // Parameters:
        //   Name:
        //     The name of the firewall rule to be removed.
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(3)]
        void Remove([In][MarshalAs(UnmanagedType.BStr)] string Name);
    }
}
