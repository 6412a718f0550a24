/*
 * Declares managed views of COM types so .NET code can create two collection objects, call their
 * members and receive dispatch events. The two classes carry no managed logic: each method is an
 * extern call that the runtime forwards to the COM object behind the class Guid, converting
 * strings, byte arrays and variants as the MarshalAs attributes say. _IwodFTPDComEvents describes
 * the callback surface by DispId, and the ComVisible(false) delegates mirror the signatures of
 * like-named methods so handlers can be typed against them. Changing a Guid, DispId or marshaling
 * setting breaks the binding to the COM type.
 */
namespace Interop.zendeLio
{
    using System;
    using System.Collections;
    using System.Runtime.CompilerServices;
    using System.Runtime.InteropServices;
    using System.Runtime.InteropServices.CustomMarshalers;

    /// <summary>
    /// Constructing this class with new activates the COM class whose CLSID is this Guid, which
    /// fails if that class cannot be created on the machine. With ClassInterfaceType.None no class
    /// interface is generated, so COM clients reach the members only through the implemented
    /// interfaces.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), Guid("5E4B3EA7-D989-4BCE-86D6-3DF7C748DA04"), ClassInterface(ClassInterfaceType.None)]
    public class VirtualFilesClass : IVirtualFiles, VirtualFiles, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        
        public virtual extern void AddFile([MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string ResolvedPath);
        /// <summary>
        /// DataArray crosses as a SAFEARRAY of unsigned bytes and, being by ref, is marshaled in
        /// both directions, so after the call the caller's variable may refer to an array set by
        /// the COM side.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(3)]
        
        public virtual extern void AddData([MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] DataArray);
        /// <summary>
        /// Index is marshaled as a VARIANT, so any value the marshaler can convert, such as an int
        /// or a string, compiles here; how that value picks an entry is decided by the COM object.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        
        public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        
        public virtual extern void RemoveAll();
        /// <summary>
        /// DispId -4 is the standard DISPID_NEWENUM, and FRestricted hides the member from type
        /// browsers. The custom marshaler wraps the returned IEnumVARIANT as an IEnumerator, which
        /// is what lets foreach walk the collection through the IEnumerable declaration.
        /// </summary>
        [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FRestricted), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        
        public virtual extern IEnumerator GetEnumerator();
        
    }
    [ComImport, TypeLibType(TypeLibTypeFlags.FCanCreate), ClassInterface(ClassInterfaceType.None), Guid("CEA00770-068B-492E-B585-9B8280CD857A")]
    public class VirtualFoldersClass : IVirtualFolders, VirtualFolders, IEnumerable
    {
        [MethodImpl(MethodImplOptions.InternalCall), DispId(2)]
        
        public virtual extern void Add([MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] string Name, [MarshalAs(UnmanagedType.BStr)] string ResolvedPath);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(4)]
        
        public virtual extern void Remove([MarshalAs(UnmanagedType.Struct)] object Index);
        [MethodImpl(MethodImplOptions.InternalCall), DispId(5)]
        
        public virtual extern void RemoveAll();
        [MethodImpl(MethodImplOptions.InternalCall), TypeLibFunc(TypeLibFuncFlags.FRestricted), DispId(-4)]
        [return: MarshalAs(UnmanagedType.CustomMarshaler, MarshalTypeRef=typeof(EnumeratorToEnumVariantMarshaler))]
        
        public virtual extern IEnumerator GetEnumerator();
        
    }
    /// <summary>
    /// No explicit values are given, so the members number 0, 1 and 2 in declaration order; those
    /// integers are what cross the COM boundary, so reordering or inserting members changes their
    /// meaning on the other side.
    /// </summary>
    public enum Visibilities
    {
        AlwaysVisible,
        NoSelfRecursion,
        NoAnyRecursion
    }
    /// <summary>
    /// Calls on this interface go through IDispatch by DispId, so the numbers, not the member
    /// order, bind each method. DispIds run from 1 to 24 without gaps even though hex and decimal
    /// are mixed: 0x10 is 16, the plain 20 sits between 0x13 (19) and 0x15 (21), and 0x18 is 24.
    /// Parameters declared ref come back after the handler returns, which is how a handler changes
    /// an action, path, line, buffer or flag.
    /// </summary>
    [ComImport, TypeLibType(TypeLibTypeFlags.FDispatchable), Guid("33BB5751-A6B1-4E89-BCD5-7388416026C1"), InterfaceType(ComInterfaceType.InterfaceIsIDispatch)]
    public interface _IwodFTPDComEvents
    {
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(1)]
        void Connecting([MarshalAs(UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);
        /// <summary>
        /// Login and Password arrive by value, so a handler's edits to them are not returned; only
        /// Action goes back.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(2)]
        void LoginPassword([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string Login, [MarshalAs(UnmanagedType.BStr)] string Password, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(3)]
        void LoginCertificate([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string ErrorText, [MarshalAs(UnmanagedType.Interface)] ICertificate Certificate, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(4)]
        void Disconnected([MarshalAs(UnmanagedType.Interface)] FtpUser User);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(5)]
        void StateChanged([MarshalAs(UnmanagedType.Interface)] FtpUser User, StatesEnum NewState, StatesEnum OldState);
        /// <summary>
        /// ListDir, DownloadFile, UploadFile, RemoveDir, DeleteFile, MakeDir and ChangeDir share
        /// this shape: RelativePath is input only, while ResolvedPath and Action are by ref, so a
        /// handler may rewrite the resolved path as well as set the action.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(6)]
        void ListDir([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(7)]
        void DownloadFile([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(8)]
        void UploadFile([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(9)]
        void RemoveDir([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(10)]
        void DeleteFile([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(11)]
        void MakeDir([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
        /// <summary>
        /// Unlike the path events, ResolvedPath is by value here and NewName is the by-ref string,
        /// so a handler can change the target name but not the resolved source path.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(12)]
        void Rename([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] string ResolvedPath, [MarshalAs(UnmanagedType.BStr)] ref string NewName, ref FtpActions Action);
        /// <summary>
        /// CmdLine is by ref, so a handler's assignment is passed back; Response at DispId 14 does
        /// the same for RespLine, and neither carries an Action.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(13)]
        void Command([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] ref string CmdLine);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(14)]
        void Response([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] ref string RespLine);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(15)]
        void Connected([MarshalAs(UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x10)]
        void ChangeDir([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
        /// <summary>
        /// Position and Total are 32-bit ints, so neither can exceed int.MaxValue (2,147,483,647);
        /// Progress64 carries wider values split into pairs.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x11)]
        void Progress([MarshalAs(UnmanagedType.Interface)] FtpUser User, int Position, int Total);
        /// <summary>
        /// If each pair holds the low and high 32 bits, a handler rebuilds the value as ((long)Hi
        /// &lt;&lt; 32) | (uint)Lo, where the uint cast stops sign extension. For Lo = -1 and Hi =
        /// 1 that gives 0x1FFFFFFFF, or 8,589,934,591, while ((long)1 &lt;&lt; 32) | (long)(-1)
        /// would give -1.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x12)]
        void Progress64([MarshalAs(UnmanagedType.Interface)] FtpUser User, int PositionLo, int PositionHi, int TotalLo, int TotalHi);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x13)]
        void Site([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string Command, ref FtpActions Action);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(20)]
        void TransferComplete([MarshalAs(UnmanagedType.Interface)] FtpUser User, bool Successful);
        /// <summary>
        /// DirData is [In, Out] and by ref, so the byte SAFEARRAY is marshaled both ways and a
        /// handler may change or replace the buffer; NamesOnly is input only.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x15)]
        void ListDirData([MarshalAs(UnmanagedType.Interface)] FtpUser User, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] DirData, bool NamesOnly);
        /// <summary>
        /// The five strings are input only; Accept is the sole by-ref value, so the handler's
        /// decision returns as a bool.
        /// </summary>
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x16)]
        void CryptoInformation([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string Protocol, [MarshalAs(UnmanagedType.BStr)] string RemoteName, [MarshalAs(UnmanagedType.BStr)] string SCcipher, [MarshalAs(UnmanagedType.BStr)] string CScipher, [MarshalAs(UnmanagedType.BStr)] string Keys, ref bool Accept);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x17)]
        void FileTransferData([MarshalAs(UnmanagedType.Interface)] FtpUser User, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] FileData);
        [MethodImpl(MethodImplOptions.PreserveSig | MethodImplOptions.InternalCall), DispId(0x18)]
        void TransferStatus([MarshalAs(UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);
        
    }
    /// <summary>
    /// These delegates are hidden from COM and repeat the parameter lists and MarshalAs settings of
    /// the like-named interface methods, so a handler fitting one fits the other; keep both in step
    /// when either changes.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_ChangeDirEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_CommandEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] ref string CmdLine);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_ConnectedEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_ConnectingEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_CryptoInformationEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string Protocol, [MarshalAs(UnmanagedType.BStr)] string RemoteName, [MarshalAs(UnmanagedType.BStr)] string SCcipher, [MarshalAs(UnmanagedType.BStr)] string CScipher, [MarshalAs(UnmanagedType.BStr)] string Keys, ref bool Accept);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_DeleteFileEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_DisconnectedEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_DownloadFileEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
    /// <summary>
    /// Matches FileTransferData: the [In, Out] by-ref SAFEARRAY means an array assigned to FileData
    /// in a handler is the one seen after the call.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_FileTransferDataEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] FileData);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_ListDirDataEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [In, Out, MarshalAs(UnmanagedType.SafeArray, SafeArraySubType=VarEnum.VT_UI1)] ref byte[] DirData, bool NamesOnly);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_ListDirEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_LoginCertificateEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string ErrorText, [MarshalAs(UnmanagedType.Interface)] ICertificate Certificate, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_LoginPasswordEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string Login, [MarshalAs(UnmanagedType.BStr)] string Password, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_MakeDirEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
    /// <summary>
    /// Same four 32-bit halves as the Progress64 method; combine them with the uint cast on the low
    /// halves shown there.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_Progress64EventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, int PositionLo, int PositionHi, int TotalLo, int TotalHi);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_ProgressEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, int Position, int Total);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_RemoveDirEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_RenameEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string RelativePath, [MarshalAs(UnmanagedType.BStr)] string ResolvedPath, [MarshalAs(UnmanagedType.BStr)] ref string NewName, ref FtpActions Action);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_ResponseEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] ref string RespLine);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_SiteEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, [MarshalAs(UnmanagedType.BStr)] string Command, ref FtpActions Action);
    /// <summary>
    /// NewState comes before OldState, as in StateChanged; both are StatesEnum, so swapped
    /// arguments still compile and the order must be checked when wiring handlers.
    /// </summary>
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_StateChangedEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, StatesEnum NewState, StatesEnum OldState);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_TransferCompleteEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, bool Successful);
    [ComVisible(false)]
    public delegate void _IwodFTPDComEvents_TransferStatusEventHandler([MarshalAs(UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);
}
