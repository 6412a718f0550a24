// Stand-in for the zendeLio COM type library: the coclass and event interfaces that the interop
// assembly declares and 038_InteropzendeLio does not hold, with the members its callers use.
namespace Interop.zendeLio
{
    /// <summary>
    /// The FTP server (coclass interface of solmenixFTPDComClass).
    /// </summary>
    public interface solmenixFTPDCom : IwodFTPDCom, _IwodFTPDComEvents_Event
    {
        string LicenseKey { get; set; }
        string GreetingMessage { get; set; }
        ProtocolsEnum Protocol { get; set; }
        bool Threads { get; set; }
        int PasvPort { get; set; }
        object Certificate { get; set; }
    }

    /// <summary>
    /// One connected client, handed to every event.
    /// </summary>
    public interface FtpUser : IFtpUser
    {
        string RemoteIP { get; }
        int UID { get; }
        ProtocolsEnum Protocol { get; }
        string Login { get; }
        string Password { get; }
        string HomeDir { get; set; }
        int MaxTransferRate { get; set; }
        string TransferFilename { get; }
    }

    public interface FtpUsers : IFtpUsers
    {
    }

    public interface VirtualFile : IVirtualFile
    {
    }

    public interface VirtualFiles : IVirtualFiles
    {
    }

    public interface VirtualFolders : IVirtualFolders
    {
    }

    /// <summary>
    /// The server's events: a handler may change the ref arguments (Action answers allow or deny).
    /// </summary>
    public interface _IwodFTPDComEvents_Event
    {
        event _IwodFTPDComEvents_ConnectingEventHandler Connecting;
        event _IwodFTPDComEvents_LoginPasswordEventHandler LoginPassword;
        event _IwodFTPDComEvents_DisconnectedEventHandler Disconnected;
        event _IwodFTPDComEvents_DownloadFileEventHandler DownloadFile;
        event _IwodFTPDComEvents_UploadFileEventHandler UploadFile;
        event _IwodFTPDComEvents_RemoveDirEventHandler RemoveDir;
        event _IwodFTPDComEvents_DeleteFileEventHandler DeleteFile;
        event _IwodFTPDComEvents_MakeDirEventHandler MakeDir;
        event _IwodFTPDComEvents_RenameEventHandler Rename;
        event _IwodFTPDComEvents_CommandEventHandler Command;
        event _IwodFTPDComEvents_ResponseEventHandler Response;
        event _IwodFTPDComEvents_TransferCompleteEventHandler TransferComplete;
        event _IwodFTPDComEvents_TransferStatusEventHandler TransferStatus;
    }
}
