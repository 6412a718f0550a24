/*
 * Declares a small set of Windows Firewall COM types. A policy reports its current profile types
 * and exposes its rules collection. A rule's name, protocol, local ports, enabled flag, profiles
 * and action can be read and set. The collection adds rules or removes them by name. Placeholder
 * gap methods stand in for undeclared native members, so each declared member calls the right
 * native vtable slot, and their order must not change.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace NetFwTypeLib
{
    /// <summary>
    /// ComImport with TypeIdentifier makes this a local interface that the runtime treats as equal
    /// to the COM interface with this Guid.
    /// </summary>
    [ComImport]
    [Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
    [TypeIdentifier]
    public interface INetFwPolicy2
    {
        [DispId(1)]
        int CurrentProfileTypes
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1)]
            get;
        }
        /// <summary>
        /// Reserves vtable slots for policy members not declared here, so Rules maps to its native
        /// slot. Removing or moving this line would make Rules call a different native method.
        /// </summary>
        void _VtblGap1_10();


        [DispId(7)]
        INetFwRules Rules
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.Interface)]
            get;
        }

    }
    [ComImport]
    [Guid("9C27C8DA-189B-4DDE-89F7-8B39A316782C")]
    [TypeIdentifier]
    public interface INetFwRule2 : INetFwRule
    {
        /// <summary>
        /// Redeclared with new, so calls through INetFwRule2 use this dispatch ID and pass strings
        /// as BSTRs.
        /// </summary>
        [DispId(1)]
        new string Name
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(1)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            set;
        }
        /// <summary>
        /// Fills the slots between Name and Protocol. The gaps below do the same for Enabled,
        /// Profiles and Action.
        /// </summary>
        void _VtblGap1_6();

        [DispId(5)]
        new int Protocol
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(5)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(5)]
            [param: In]
            set;
        }

        [DispId(6)]
        new string LocalPorts
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(6)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(6)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            set;
        }
        void _VtblGap2_14();

        [DispId(14)]
        new bool Enabled
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(14)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(14)]
            [param: In]
            set;
        }
        void _VtblGap3_2();

        [DispId(16)]
        new int Profiles
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(16)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(16)]
            [param: In]
            set;
        }
        void _VtblGap4_2();

        [DispId(18)]
        new NET_FW_ACTION_ Action
        {
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(18)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
            [DispId(18)]
            [param: In]
            set;
        }

    }
    [ComImport]
    [Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
    [TypeIdentifier]
    public interface INetFwRules : IEnumerable
    {
        /// <summary>
        /// Reserves the slot before Add, so Add and Remove match the native collection's methods.
        /// </summary>
        void _VtblGap1_1();

        [DispId(2)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Add([In][MarshalAs(UnmanagedType.Interface)] INetFwRule rule);
        /// <summary>
        /// Rules are removed by name, not by object reference.
        /// </summary>
        [DispId(3)]
        [MethodImpl(MethodImplOptions.InternalCall, MethodCodeType = MethodCodeType.Runtime)]
        void Remove([In][MarshalAs(UnmanagedType.BStr)] string Name);
    }

    /// <summary>
    /// Values match the native firewall action constants. NET_FW_ACTION_MAX marks the end of the
    /// range and is not an action to assign.
    /// </summary>
    [TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
    public enum NET_FW_ACTION_
    {
        NET_FW_ACTION_BLOCK = 0,
        NET_FW_ACTION_ALLOW = 1,
        NET_FW_ACTION_MAX = 2
    }
}
