/*
 * Windows Firewall COM interop declarations covering only the members this program reaches: the
 * policy's active profiles and rule collection, the rule properties for name, protocol, local
 * ports, enablement, profiles and action, and adding or removing rules by name. Each member
 * carries its dispatch ID, and the gap methods keep the remaining members at their native vtable
 * positions.
 */
namespace NetFwTypeLib
{
	using System;
	using System.Collections;
	using System.Runtime.CompilerServices;
	using System.Runtime.InteropServices;

	#pragma warning disable 108
	// 
	// Enumeration: NetFwTypeLib.NET_FW_ACTION_

	[TypeIdentifier("58fbcf7c-e7a9-467c-80b3-fc65e8fcca08", "NetFwTypeLib.NET_FW_ACTION_")]
	public enum NET_FW_ACTION_
	{
		/// <summary>
		/// Rule actions: 0 blocks matching traffic and 1 allows it; NET_FW_ACTION_MAX marks the end
		/// of the range rather than an action.
		/// </summary>
		NET_FW_ACTION_BLOCK = 0,
		NET_FW_ACTION_ALLOW = 1,
		NET_FW_ACTION_MAX = 2
	}

	#pragma warning restore 108
	// 
	// Interface: NetFwTypeLib.INetFwPolicy2

	[ComImport]
	[Guid("98325047-C671-4174-8D81-DEFCD3F03186")]
	[TypeIdentifier]
	public interface INetFwPolicy2
	{
		/// <summary>
		/// Bitmask of the firewall profiles currently active.
		/// </summary>
		[DispId(1)]
		int CurrentProfileTypes {
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
		}
		/// <summary>
		/// Occupies ten vtable slots for members not declared here; removing or reordering gap
		/// methods shifts every later member onto the wrong native slot.
		/// </summary>
		void _VtblGap1_10();

		[DispId(7)]
		INetFwRules Rules {
			[DispId(7)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.Interface)]
			get;
		}
	}

	// 
	// Interface: NetFwTypeLib.INetFwRule2

	[ComImport]
	[TypeIdentifier]
	[Guid("9C27C8DA-189B-4DDE-89F7-8B39A316782C")]
	public interface INetFwRule2 : INetFwRule
	{
		[DispId(1)]
		string Name {
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(1)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
		/// <summary>
		/// Skips six native slots between Name and Protocol.
		/// </summary>
		void _VtblGap1_6();

		/// <summary>
		/// IP protocol number of the rule, such as 6 for TCP or 17 for UDP.
		/// </summary>
		[DispId(5)]
		int Protocol {
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(5)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: In]
			set;
		}

		/// <summary>
		/// Local ports as a string, such as a comma-separated list of ports or ranges.
		/// </summary>
		[DispId(6)]
		string LocalPorts {
			[DispId(6)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[return: MarshalAs(UnmanagedType.BStr)]
			get;
			[DispId(6)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: In, MarshalAs(UnmanagedType.BStr)]
			set;
		}
		void _VtblGap2_14();

		[DispId(14)]
		bool Enabled {
			[DispId(14)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(14)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: In]
			set;
		}
		void _VtblGap3_2();

		[DispId(16)]
		int Profiles {
			[DispId(16)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(16)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: In]
			set;
		}
		void _VtblGap4_2();

		/// <summary>
		/// Whether traffic matching the rule is blocked or allowed.
		/// </summary>
		[DispId(18)]
		NET_FW_ACTION_ Action {
			[DispId(18)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			get;
			[DispId(18)]
			[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
			[param: In]
			set;
		}
	}

	// 
	// Interface: NetFwTypeLib.INetFwRules

	[ComImport]
	[Guid("9C4C6277-5027-441E-AFAE-CA1F542DA009")]
	[TypeIdentifier]
	public interface INetFwRules : IEnumerable
	{
		void _VtblGap1_1();

		/// <summary>
		/// Registers a new rule object with the firewall.
		/// </summary>
		[DispId(2)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Add([In] [MarshalAs(UnmanagedType.Interface)] INetFwRule rule);
		/// <summary>
		/// Deletes a rule by its name.
		/// </summary>
		[DispId(3)]
		[MethodImpl(MethodImplOptions.InternalCall, MethodCodeType=MethodCodeType.Runtime)]
		void Remove([In] [MarshalAs(UnmanagedType.BStr)] string Name);
	}
}
