/*
 * Declares the managed view of a COM FTP server component. It holds enums for settings and states,
 * dual interfaces for the server control object, its users and its virtual file and folder
 * collections, and a notification interface whose methods the component calls for connection,
 * login, path, transfer and crypto events. All interfaces and the coclass are ComImport types, so
 * each call is marshaled to the native component through the listed GUIDs and dispatch IDs rather
 * than run in managed code. A host drives the server through IwodFTPDCom, and events come back
 * through IwodFTPDNotify, where many handlers get ref parameters whose final values are marshaled
 * back to the caller. Enum values cross the boundary as 32-bit integers, so their numbers, not
 * their names, form the contract.
 */
namespace Interop.zendeLio
{
    #region Enums

    /// <summary>
    /// Values go to the component as plain integers; MonitorAll (3) equals OnlyUploads (1) combined
    /// bitwise with OnlyDownloads (2), so a test for bit 1 or bit 2 finds both set for MonitorAll
    /// and neither for MonitorNone.
    /// </summary>
    public enum MonitorTransfersEnum : int
    {
        MonitorNone = 0,
        OnlyUploads = 1,
        OnlyDownloads = 2,
        MonitorAll = 3,
    }

    /// <summary>
    /// The component receives the numeric values, not the member names, so these numbers must not
    /// be renumbered; lngEnglish uses 0 while the other two members use nonzero codes.
    /// </summary>
    public enum LanguageEnum : int
    {
        lngEnglish = 0,
        lngGerman = 1031,
        lngCroatian = 1050,
    }

    /// <summary>
    /// No member has the value 3, so casting 3 to ProtocolsEnum yields an unnamed value;
    /// FTPSimplicit is 4, not 3.
    /// </summary>
    public enum ProtocolsEnum : int
    {
        FTP = 0,
        SFTP = 1,
        FTPS = 2,
        FTPSimplicit = 4,
    }

    /// <summary>
    /// Values run 0 to 6 and then jump to 17–19, so range checks such as state &lt;= Connected or
    /// state &gt;= Listing depend on these exact numbers; StateText turns a value into text and
    /// StateChanged reports old and new values.
    /// </summary>
    public enum StatesEnum : int
    {
        Disconnected = 0,
        Connecting = 1,
        Encrypting = 2,
        LogonInProgress = 3,
        Connected = 4,
        SettingDataChannel = 5,
        ConnectingDataChannel = 6,
        Listing = 17,
        Downloading = 18,
        Uploading = 19,
    }

    #endregion Enums

    /// <summary>
    /// The native component implements this interface and the runtime binds to it by GUID; FDual
    /// with FDispatchable means calls can go through either the vtable or IDispatch, and FileData
    /// is exposed as explicit get_ and set_ methods.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Reflection.DefaultMemberAttribute("Name")]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("F2471D6E-585A-48B4-8D31-CA7292F345B6")]
    public interface IVirtualFile
    {
        /// <summary>
        /// Getter and setter share dispatch ID 4 because in IDispatch they are the get and put
        /// halves of one property; the SAFEARRAY of VT_UI1 the component returns arrives as a
        /// managed byte[].
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI1)]
        byte[] get_FileData();
        /// <summary>
        /// The array is passed by ref with In and Out, so it is marshaled to the component and
        /// whatever the component leaves in the parameter is marshaled back into ret after the
        /// call.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void set_FileData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI1)] ref byte[] ret);
    }

    /// <summary>
    /// Deriving from IEnumerable together with GetEnumerator at dispatch ID -4 lets C# foreach walk
    /// the native collection of file entries.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("E6F63E5B-6F04-430F-BDA1-9C4E94B3C766")]
    public interface IVirtualFiles : System.Collections.IEnumerable
    {
        /// <summary>
        /// Adds an entry from three strings, each marshaled as a BSTR; unlike AddData, the content
        /// is named by ResolvedPath instead of being supplied as bytes.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void AddFile([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ResolvedPath);

        /// <summary>
        /// Content is given as a SAFEARRAY of bytes passed by ref, so the value left in the
        /// parameter by the component is marshaled back into the caller's DataArray variable.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void AddData([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI1)] ref byte[] DataArray);

        /// <summary>
        /// Index is marshaled as a VARIANT (UnmanagedType.Struct on object), so the compiler
        /// accepts any value here and only the component decides which kinds of key it accepts.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void Remove([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);

        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void RemoveAll();

        /// <summary>
        /// Dispatch ID -4 is the standard DISPID_NEWENUM; the custom marshaler wraps the
        /// IEnumVARIANT the component returns as an IEnumerator, and FRestricted hides the member
        /// from type-library browsers and scripting clients.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarsh" +
            "alers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Same shape as IVirtualFiles, but with a single Add taking three BSTRs and no byte-array
    /// variant; Add keeps dispatch ID 2 and no member uses ID 3.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("D277885B-9425-4510-B1E8-E90BD42E557D")]
    public interface IVirtualFolders : System.Collections.IEnumerable
    {
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void Add([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Name, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ResolvedPath);

        /// <summary>
        /// Index travels as a VARIANT, exactly as in IVirtualFiles.Remove.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void Remove([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Index);

        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void RemoveAll();

        /// <summary>
        /// Same enumeration bridge as IVirtualFiles.GetEnumerator; foreach over folders depends on
        /// this member keeping dispatch ID -4.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarsh" +
            "alers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Only an indexer getter and enumeration are declared, so this interface offers no way to add
    /// or remove users.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("4BC79AD2-2151-47AB-9B2F-962A8E6ECBD3")]
    public interface IFtpUsers : System.Collections.IEnumerable
    {
        /// <summary>
        /// Dispatch ID 0 is DISPID_VALUE, the default member, so late-bound clients can index the
        /// collection directly; Index is a 16-bit short, so the largest value that can be passed is
        /// 32767 and an int index must be narrowed by the caller.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(0)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)]
        FtpUser get_Item([System.Runtime.InteropServices.In()] short Index);

        /// <summary>
        /// Same enumeration bridge as the file and folder collections, yielding the user entries
        /// through foreach.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-4)]
        [System.Runtime.InteropServices.TypeLibFuncAttribute(System.Runtime.InteropServices.TypeLibFuncFlags.FRestricted)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.CustomMarshaler, MarshalType = "System.Runtime.InteropServices.CustomMarshalers.EnumeratorToEnumVariantMarshaler, CustomMarsh" +
            "alers, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a")]
        System.Collections.IEnumerator GetEnumerator();
    }

    /// <summary>
    /// Control surface of the server object: start and stop, the About box, and a lookup that turns
    /// a StatesEnum value into text.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("6DBFD532-B6F6-4986-A5F2-6D51EBC756B1")]
    public interface IwodFTPDCom
    {
        /// <summary>
        /// Port is an optional VARIANT; when a C# caller omits it, the runtime passes Type.Missing,
        /// which reaches the component as a VARIANT of type VT_ERROR with DISP_E_PARAMNOTFOUND, so
        /// the component sees that no port was given.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Start([System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.Optional()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Struct)] object Port);

        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void Stop();

        /// <summary>
        /// Dispatch ID -552 is the standard DISPID_ABOUTBOX, the ID containers use to show a
        /// component's About dialog.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(-552)]
        void About();

        /// <summary>
        /// The state crosses as a 32-bit integer and the text returns as a BSTR converted to a
        /// managed string; for example StatesEnum.Listing is sent as 17.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)]
        string StateText(StatesEnum StateID);
    }

    /// <summary>
    /// The component selects each method by its dispatch ID (1 through 24), so the IDs must stay as
    /// declared even if methods are reordered. Every method receives the owning server object and
    /// the FtpUser the event concerns, and many also take a ref FtpActions whose final value is
    /// marshaled back when the handler returns.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FDual | System.Runtime.InteropServices.TypeLibTypeFlags.FDispatchable)]
    [System.Runtime.InteropServices.GuidAttribute("3F42ED34-2CC2-40BF-8547-CA97F5F29C33")]
    public interface IwodFTPDNotify
    {
        /// <summary>
        /// Action is in/out, so a handler that does not assign it passes back the value it
        /// received.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(1)]
        void Connecting([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);

        /// <summary>
        /// Login and Password arrive as BSTR inputs; since the method returns void, the handler's
        /// decision can go back only through Action.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(2)]
        void LoginPassword([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Login, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Password, ref FtpActions Action);

        /// <summary>
        /// ErrorText and Certificate are inputs only; Action again carries the handler's answer
        /// back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(3)]
        void LoginCertificate([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ErrorText, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] ICertificate Certificate, ref FtpActions Action);

        /// <summary>
        /// Has no ref parameter, so a handler cannot send any value back from this event.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        void Disconnected([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User);

        /// <summary>
        /// Both states arrive as StatesEnum integers; a move from Connected to Downloading, for
        /// example, arrives as NewState 18 and OldState 4.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(5)]
        void StateChanged([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, StatesEnum NewState, StatesEnum OldState);

        /// <summary>
        /// ResolvedPath is a ref BSTR, so the handler may assign a different path and the string it
        /// leaves is marshaled back together with Action; DownloadFile, UploadFile, RemoveDir,
        /// DeleteFile, MakeDir and ChangeDir share this RelativePath, ResolvedPath, Action shape.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(6)]
        void ListDir([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);

        [System.Runtime.InteropServices.DispIdAttribute(7)]
        void DownloadFile([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);

        [System.Runtime.InteropServices.DispIdAttribute(8)]
        void UploadFile([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);

        [System.Runtime.InteropServices.DispIdAttribute(9)]
        void RemoveDir([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);

        [System.Runtime.InteropServices.DispIdAttribute(10)]
        void DeleteFile([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);

        [System.Runtime.InteropServices.DispIdAttribute(11)]
        void MakeDir([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);

        /// <summary>
        /// Unlike the other path events, ResolvedPath is passed by value and only NewName and
        /// Action are ref, so a handler can change the target name but any change to ResolvedPath
        /// stays inside the handler.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(12)]
        void Rename([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string ResolvedPath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string NewName, ref FtpActions Action);

        /// <summary>
        /// CmdLine is ref, so a handler can rewrite the incoming command line and the changed text
        /// is marshaled back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(13)]
        void Command([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string CmdLine);

        /// <summary>
        /// RespLine is ref in the same way as CmdLine, so a handler can replace the response text
        /// before it returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(14)]
        void Response([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string RespLine);

        /// <summary>
        /// Same ref Action pattern as Connecting, with the handler's value marshaled back when it
        /// returns.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(15)]
        void Connected([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);

        [System.Runtime.InteropServices.DispIdAttribute(16)]
        void ChangeDir([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RelativePath, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] ref string ResolvedPath, ref FtpActions Action);

        /// <summary>
        /// Position and Total are 32-bit signed ints, so they cannot exceed 2,147,483,647;
        /// Progress64 carries the same pair split into halves.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(17)]
        void Progress([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, int Position, int Total);

        /// <summary>
        /// To rebuild a 64-bit count from the halves as named, treat the Lo part as unsigned: value
        /// = ((long)Hi &lt;&lt; 32) | (uint)Lo. For PositionHi = 1 and PositionLo = -1 this gives
        /// 4294967296 + 4294967295 = 8589934591, while casting Lo straight to long would
        /// sign-extend -1 and wipe out the high half.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(18)]
        void Progress64([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, int PositionLo, int PositionHi, int TotalLo, int TotalHi);

        /// <summary>
        /// Command arrives here as a by-value BSTR, unlike the ref CmdLine of the Command event, so
        /// only Action goes back.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(19)]
        void Site([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Command, ref FtpActions Action);

        /// <summary>
        /// Successful is a bool parameter of a COM interface method, which the interop layer
        /// marshals as VARIANT_BOOL by default.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(20)]
        void TransferComplete([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, bool Successful);

        /// <summary>
        /// DirData is an In/Out SAFEARRAY of bytes: the handler receives the listing bytes, may
        /// replace the array, and the array it leaves is marshaled back; NamesOnly is a plain
        /// input.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(21)]
        void ListDirData([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI1)] ref byte[] DirData, bool NamesOnly);

        /// <summary>
        /// The five strings are inputs and ref bool Accept is the only value sent back, marshaled
        /// as VARIANT_BOOL, so leaving it untouched returns whatever value came in.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(22)]
        void CryptoInformation([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Protocol, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string RemoteName, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string SCcipher, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string CScipher, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.BStr)] string Keys, ref bool Accept);

        /// <summary>
        /// Uses the same In/Out byte-array round trip as ListDirData, applied to the FileData
        /// buffer.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(23)]
        void FileTransferData([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, [System.Runtime.InteropServices.InAttribute()] [System.Runtime.InteropServices.OutAttribute()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI1)] ref byte[] FileData);

        /// <summary>
        /// Only Action is ref here, so the handler's reply to this event goes back through that
        /// value alone.
        /// </summary>
        [System.Runtime.InteropServices.DispIdAttribute(24)]
        void TransferStatus([System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] solmenixFTPDCom Owner, [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.Interface)] FtpUser User, ref FtpActions Action);
    }

    #region Coclasses

    /// <summary>
    /// FCanCreate makes this a creatable coclass, so new VirtualFileClass() asks COM to create the
    /// object registered under this GUID; ClassInterfaceType.None stops the runtime from generating
    /// a class interface, so members are reached through the implemented interfaces.
    /// </summary>
    [System.Runtime.InteropServices.ComImportAttribute()]
    [System.Reflection.DefaultMemberAttribute("Name")]
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FCanCreate)]
    [System.Runtime.InteropServices.GuidAttribute("0D787836-DCD6-4E8B-ADA3-8E7AC1B64857")]
    public class VirtualFileClass : IVirtualFile, VirtualFile
    {
        /// <summary>
        /// extern with InternalCall means the runtime supplies the body and forwards the call to
        /// the COM object; the dispatch ID and marshaling attributes repeat those on
        /// IVirtualFile.get_FileData and must stay in step with them.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        [return: System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI1)]
        public virtual extern byte[] get_FileData();

        /// <summary>
        /// Shares dispatch ID 4 with the getter, and the In/Out ref array makes the same round trip
        /// as in IVirtualFile.set_FileData.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.InternalCall)]
        [System.Runtime.InteropServices.DispIdAttribute(4)]
        public virtual extern void set_FileData([System.Runtime.InteropServices.In()] [System.Runtime.InteropServices.Out()] [System.Runtime.InteropServices.MarshalAsAttribute(System.Runtime.InteropServices.UnmanagedType.SafeArray, SafeArraySubType = System.Runtime.InteropServices.VarEnum.VT_UI1)] ref byte[] ret);
    }

    #endregion Coclasses
}
