/*
 * Wraps a COM class for managed callers. Constructing FtpUserClass activates the COM class
 * registered under its Guid. Each extern method has no managed body, so the runtime forwards every
 * call to that COM object. ClassInterface None adds no class interface of its own, so these
 * members are reached through the implemented interfaces, and their DispIds match those in
 * IFtpUser.
 */
namespace Interop.zendeLio {
    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [Guid("FD76379C-C62F-4E21-9EE3-066A028A580A")]
    [ClassInterface(ClassInterfaceType.None)]
    [DefaultMember("Login")]
    [TypeLibType(TypeLibTypeFlags.FCanCreate)]
    [ComImport]
    public class FtpUserClass : IFtpUser, FtpUser {
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Disconnect();
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Send(short Code, [MarshalAs(UnmanagedType.BStr)] string Text);
        [DispId(24)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        [return: MarshalAs(UnmanagedType.BStr)]
        public virtual extern string ResolvePath([MarshalAs(UnmanagedType.BStr)] [In] string RelativePath);
        [DispId(27)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void AbortTransfer();
        [DispId(32)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        public virtual extern void Pause();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(33)]
        public virtual extern void Resume();
    }
}
