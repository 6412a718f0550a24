/*
 * Declares the dual interface through which a COM object is called, either by vtable or by
 * IDispatch using these DispIds. Member order fixes the vtable slots after IDispatch, so inserting
 * or reordering members shifts every early-bound call. The DispIds must stay unchanged for
 * late-bound callers and match FtpUserClass.
 */
namespace Interop.zendeLio {

    using System;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    [ComImport]
    [DefaultMember("Login")]
    [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FDispatchable)]
    [Guid("086DC1CA-5219-441C-A89B-895931DB3CA6")]
    public interface IFtpUser {
        [DispId(8)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Disconnect();
        [DispId(9)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Send(short Code, [MarshalAs(UnmanagedType.BStr)] string Text);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(24)]
        [return: MarshalAs(UnmanagedType.BStr)]
        string ResolvePath([In, MarshalAs(UnmanagedType.BStr)] string RelativePath);
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(27)]
        void AbortTransfer();
        [MethodImpl(MethodImplOptions.InternalCall)]
        [DispId(32)]
        void Pause();
        [DispId(33)]
        [MethodImpl(MethodImplOptions.InternalCall)]
        void Resume();
    }
}
