/*
 * Declares a dual COM interface whose properties and methods all go to the COM object, either
 * through vtable slots in declaration order or through IDispatch by DispId. Strings cross as
 * BSTRs, DateTime as OLE Automation DATE, bool as VARIANT_BOOL, and optional object arguments as
 * VARIANTs. Each read-write property uses one DispId for both accessors, and dispatch tells get
 * from set by invoke kind. A failed HRESULT from any member surfaces as an exception in the
 * caller. Issuer returns another ICertificate, so the same interface reads the issuer's values.
 */
namespace Interop.zendeLio {

    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    /// <summary>
    /// ComImport with this Guid lets the runtime QueryInterface for the interface, and
    /// FNonExtensible tells dispatch clients that no members exist beyond those listed.
    /// </summary>
    [ComImport]
    [Guid("98D91670-2BF1-441C-8997-650087E9F3AA")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
    public interface ICertificate {
        /// <summary>
        /// DispId -552 is the standard DISPID_ABOUTBOX value, so containers can invoke it as the
        /// About command.
        /// </summary>
        [DispId(-552)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void About();
        /// <summary>
        /// Password is a VARIANT. Omitting it passes Type.Missing, which COM sees as a missing
        /// argument, while null arrives as an empty VARIANT, so the COM side receives different
        /// values for the two.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(10)]
        void Load([MarshalAs(UnmanagedType.BStr)] string Filename, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Password);
        /// <summary>
        /// Uses the same Filename and optional Password shape as Load, and a null Filename reaches
        /// COM as a null BSTR.
        /// </summary>
        [DispId(11)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Save([MarshalAs(UnmanagedType.BStr)] string Filename, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Password);
        [DispId(16)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void LoadKey([MarshalAs(UnmanagedType.BStr)] string Filename, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Password);
        /// <summary>
        /// KeyType is an untyped VARIANT, so nothing is checked at compile time: an int arrives as
        /// VT_I4 and a string as VT_BSTR.
        /// </summary>
        [DispId(18)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void GenerateKey([Optional, In, MarshalAs(UnmanagedType.Struct)] object KeyType);
        [DispId(19)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Request([MarshalAs(UnmanagedType.BStr)] string Filename);
        /// <summary>
        /// Pairs with LoadKey in argument shape. Its attributes on Password are in a different
        /// order from Load's, which has no effect on marshaling.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(20)]
        void SaveKey([MarshalAs(UnmanagedType.BStr)] string Filename, [In, MarshalAs(UnmanagedType.Struct), Optional] object Password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(21)]
        void Export([MarshalAs(UnmanagedType.BStr)] string Filename, [Optional, In, MarshalAs(UnmanagedType.Struct)] object Password);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(23)]
        void Generate();
        /// <summary>
        /// OwnerHwnd is an optional VARIANT: an int handle travels as VT_I4, and omitting it sends
        /// Type.Missing.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        void Show([MarshalAs(UnmanagedType.BStr)] string Title, [In, MarshalAs(UnmanagedType.Struct), Optional] object OwnerHwnd);
        /// <summary>
        /// Country, State, Locality, Organization, Unit, CommonName and Email each have a setter,
        /// unlike the Issuer-prefixed getters below.
        /// </summary>
        [DispId(1)]
        string Country {
            [DispId(1)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(1)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(2)]
        string State {
            [DispId(2)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(2)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// An empty string and null reach COM differently, as an empty BSTR and a null BSTR.
        /// </summary>
        [DispId(3)]
        string Locality {
            [DispId(3)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [DispId(3)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Converted to a DATE, a double day count, so precision finer than a millisecond and the
        /// DateTimeKind do not survive the call.
        /// </summary>
        [DispId(9)]
        DateTime ValidFrom {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(9)]
            get;
            [param: In]
            [DispId(9)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(4)]
        string Organization {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(4)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(4)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(5)]
        string Unit {
            [DispId(5)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(5)]
            set;
        }

        [DispId(6)]
        string CommonName {
            [DispId(6)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(6)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(7)]
        string Email {
            [DispId(7)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(7)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Uses the same DATE conversion as ValidFrom, and nothing on the managed side requires
        /// ValidTo to follow ValidFrom.
        /// </summary>
        [DispId(12)]
        DateTime ValidTo {
            [DispId(12)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [DispId(12)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// Read-only. The returned interface pointer is wrapped by the runtime, and a null pointer
        /// comes back as null.
        /// </summary>
        [DispId(13)]
        ICertificate Issuer {
            [DispId(13)]
            [return: MarshalAs(UnmanagedType.Interface)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(14)]
        int Version {
            [DispId(14)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [MethodImpl(MethodImplOptions.InternalCall)]
            [param: In]
            [DispId(14)]
            set;
        }

        /// <summary>
        /// Held as a 32-bit int, so its range is -2147483648 to 2147483647. SerialNumberHex and
        /// SerialNumberDec are separate read-only strings that nothing here converts to or from it.
        /// </summary>
        [DispId(15)]
        int SerialNumber {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(15)]
            get;
            [param: In]
            [DispId(15)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// A 16-bit short, so values above 32767 cannot be passed.
        /// </summary>
        [DispId(17)]
        short BitCount {
            [DispId(17)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [DispId(17)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// DispId 22 falls between Export's 21 and Show's 24, so ids are not grouped by member
        /// kind.
        /// </summary>
        [DispId(22)]
        string FriendlyName {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(22)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [DispId(22)]
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(25)]
        int Handle {
            [DispId(25)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
            [param: In]
            [DispId(25)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(28)]
        string Text {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(28)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(28)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        [DispId(29)]
        string PrivateKey {
            [DispId(29)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [DispId(29)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// The setter carries FRestricted and FHidden, so type-library browsers and macro languages
        /// hide or refuse the put while the getter stays visible. Declaring set before get does not
        /// change dispatch through DispId 30.
        /// </summary>
        [DispId(30)]
        string PublicKey {
            [TypeLibFunc(TypeLibFuncFlags.FRestricted | TypeLibFuncFlags.FHidden)]
            [param: MarshalAs(UnmanagedType.BStr)]
            [param: In]
            [DispId(30)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
            [DispId(30)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(31)]
        string Data {
            [DispId(31)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
            [param: In]
            [param: MarshalAs(UnmanagedType.BStr)]
            [DispId(31)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            set;
        }

        /// <summary>
        /// No setter is declared, so assigning it will not compile. DispIds 32 through 45 below are
        /// likewise getter-only.
        /// </summary>
        [DispId(32)]
        string PublicKeyOpenSSH {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(32)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(33)]
        string PublicKeySSH {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(33)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        /// <summary>
        /// Marshaled as VARIANT_BOOL, where COM true is -1 and false is 0.
        /// </summary>
        [DispId(34)]
        bool HasPrivateKey {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(34)]
            get;
        }

        [DispId(35)]
        string PublicKeyRSA1 {
            [DispId(35)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(36)]
        string SerialNumberHex {
            [DispId(36)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(37)]
        string SerialNumberDec {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(37)]
            get;
        }

        /// <summary>
        /// IssuerCountry through IssuerText, DispIds 38 to 45, are read-only strings, while the
        /// matching properties above are read-write.
        /// </summary>
        [DispId(38)]
        string IssuerCountry {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(38)]
            get;
        }

        [DispId(39)]
        string IssuerState {
            [DispId(39)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(40)]
        string IssuerLocality {
            [DispId(40)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }

        [DispId(41)]
        string IssuerOrganization {
            [DispId(41)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(42)]
        string IssuerUnit {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(42)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        [DispId(43)]
        string IssuerCommonName {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(43)]
            get;
        }

        [DispId(44)]
        string IssuerEmail {
            [return: MarshalAs(UnmanagedType.BStr)]
            [DispId(44)]
            [MethodImpl(MethodImplOptions.InternalCall)]
            get;
        }

        /// <summary>
        /// This is the last member, so its vtable slot follows all others, and members inserted
        /// earlier would shift every early-bound call after them.
        /// </summary>
        [DispId(45)]
        string IssuerText {
            [MethodImpl(MethodImplOptions.InternalCall)]
            [DispId(45)]
            [return: MarshalAs(UnmanagedType.BStr)]
            get;
        }
    }
}
