/*
 * Defines the handler called for a COM upload event. The handler can overwrite the resolved path
 * and the action, since both are passed by reference.
 */
namespace Interop.zendeLio
{
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;

    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_UploadFileEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
}
