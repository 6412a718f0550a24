/*
 * Implements the FTP server's event interface as a sink object that relays each incoming event
 * call to a matching public delegate field. Outside code assigns handlers to those fields, and the
 * event source then calls the interface methods on this object. Each method checks its own field
 * and, when it is set, passes every argument, ref arguments included, straight to it. When the
 * field is null the call does nothing, so ref arguments go back to the caller exactly as they came
 * in. The methods share no state beyond these fields.
 */
namespace Interop.zendeLio
{

    /// <summary>
    /// ClassInterfaceType.None stops COM interop from building a class interface, so COM sees only
    /// the implemented event interface. FHidden marks the type as hidden in the type library.
    /// </summary>
    [System.Runtime.InteropServices.ClassInterfaceAttribute(System.Runtime.InteropServices.ClassInterfaceType.None)]
    [System.Runtime.InteropServices.TypeLibTypeAttribute(System.Runtime.InteropServices.TypeLibTypeFlags.FHidden)]
    public sealed class _IwodFTPDComEvents_SinkHelper : _IwodFTPDComEvents
    {

        /// <summary>
        /// Each delegate field matches one interface method and holds at most one delegate object.
        /// A combined multicast delegate is still allowed, and its targets then run in order on the
        /// same ref arguments.
        /// </summary>
        public _IwodFTPDComEvents_ConnectingEventHandler m_ConnectingDelegate;

        public _IwodFTPDComEvents_LoginPasswordEventHandler m_LoginPasswordDelegate;

        public _IwodFTPDComEvents_LoginCertificateEventHandler m_LoginCertificateDelegate;

        public _IwodFTPDComEvents_DisconnectedEventHandler m_DisconnectedDelegate;

        public _IwodFTPDComEvents_StateChangedEventHandler m_StateChangedDelegate;

        public _IwodFTPDComEvents_ListDirEventHandler m_ListDirDelegate;

        public _IwodFTPDComEvents_DownloadFileEventHandler m_DownloadFileDelegate;

        public _IwodFTPDComEvents_UploadFileEventHandler m_UploadFileDelegate;

        public _IwodFTPDComEvents_RemoveDirEventHandler m_RemoveDirDelegate;

        public _IwodFTPDComEvents_DeleteFileEventHandler m_DeleteFileDelegate;

        public _IwodFTPDComEvents_MakeDirEventHandler m_MakeDirDelegate;

        public _IwodFTPDComEvents_RenameEventHandler m_RenameDelegate;

        public _IwodFTPDComEvents_CommandEventHandler m_CommandDelegate;

        public _IwodFTPDComEvents_ResponseEventHandler m_ResponseDelegate;

        public _IwodFTPDComEvents_ConnectedEventHandler m_ConnectedDelegate;

        public _IwodFTPDComEvents_ChangeDirEventHandler m_ChangeDirDelegate;

        public _IwodFTPDComEvents_ProgressEventHandler m_ProgressDelegate;

        public _IwodFTPDComEvents_Progress64EventHandler m_Progress64Delegate;

        public _IwodFTPDComEvents_SiteEventHandler m_SiteDelegate;

        public _IwodFTPDComEvents_TransferCompleteEventHandler m_TransferCompleteDelegate;

        public _IwodFTPDComEvents_ListDirDataEventHandler m_ListDirDataDelegate;

        public _IwodFTPDComEvents_CryptoInformationEventHandler m_CryptoInformationDelegate;

        public _IwodFTPDComEvents_FileTransferDataEventHandler m_FileTransferDataDelegate;

        public _IwodFTPDComEvents_TransferStatusEventHandler m_TransferStatusDelegate;

        /// <summary>
        /// Public and zeroed by the constructor; no method in this class reads or writes it after
        /// that, so its meaning is set by whatever code stores a value here.
        /// </summary>
        public int m_dwCookie;

        /// <summary>
        /// The handler can rewrite action through the ref argument, and the caller sees that new
        /// value once this method returns. With no handler, action comes back unchanged.
        /// </summary>
        public void Connecting(FtpUser user, ref FtpActions action)
        {
            if ((this.m_ConnectingDelegate != null))
            {
                this.m_ConnectingDelegate(user, ref action);
                return;
            }
        }

        /// <summary>
        /// The login and password strings go to the handler unchanged; this method performs no
        /// check of its own.
        /// </summary>
        public void LoginPassword(FtpUser user, string login, string password, ref FtpActions action)
        {
            if ((this.m_LoginPasswordDelegate != null))
            {
                this.m_LoginPasswordDelegate(user, login, password, ref action);
                return;
            }
        }

        /// <summary>
        /// The certificate object is handed on as received; any check on it happens only in the
        /// handler.
        /// </summary>
        public void LoginCertificate(FtpUser user, string login, ICertificate certificate, ref FtpActions action)
        {
            if ((this.m_LoginCertificateDelegate != null))
            {
                this.m_LoginCertificateDelegate(user, login, certificate, ref action);
                return;
            }
        }

        public void Disconnected(FtpUser user)
        {
            if ((this.m_DisconnectedDelegate != null))
            {
                this.m_DisconnectedDelegate(user);
                return;
            }
        }

        /// <summary>
        /// The new state comes before the old state in both this method and the delegate, so a
        /// handler that takes its arguments in the other order gets them swapped.
        /// </summary>
        public void StateChanged(FtpUser user, StatesEnum newState, StatesEnum oldState)
        {
            if ((this.m_StateChangedDelegate != null))
            {
                this.m_StateChangedDelegate(user, newState, oldState);
                return;
            }
        }

        /// <summary>
        /// ListDir, DownloadFile, UploadFile, RemoveDir, DeleteFile, MakeDir and ChangeDir all
        /// share this shape: the handler gets the client's relative path and may write both
        /// resolvedPath and action. Without a handler, both ref values return as the caller passed
        /// them.
        /// </summary>
        public void ListDir(FtpUser user, string relativePath, ref string resolvedPath, ref FtpActions action)
        {
            if ((this.m_ListDirDelegate != null))
            {
                this.m_ListDirDelegate(user, relativePath, ref resolvedPath, ref action);
                return;
            }
        }

        public void DownloadFile(FtpUser user, string relativePath, ref string resolvedPath, ref FtpActions action)
        {
            if ((this.m_DownloadFileDelegate != null))
            {
                this.m_DownloadFileDelegate(user, relativePath, ref resolvedPath, ref action);
                return;
            }
        }

        public void UploadFile(FtpUser user, string relativePath, ref string resolvedPath, ref FtpActions action)
        {
            if ((this.m_UploadFileDelegate != null))
            {
                this.m_UploadFileDelegate(user, relativePath, ref resolvedPath, ref action);
                return;
            }
        }

        public void RemoveDir(FtpUser user, string relativePath, ref string resolvedPath, ref FtpActions action)
        {
            if ((this.m_RemoveDirDelegate != null))
            {
                this.m_RemoveDirDelegate(user, relativePath, ref resolvedPath, ref action);
                return;
            }
        }

        public void DeleteFile(FtpUser user, string relativePath, ref string resolvedPath, ref FtpActions action)
        {
            if ((this.m_DeleteFileDelegate != null))
            {
                this.m_DeleteFileDelegate(user, relativePath, ref resolvedPath, ref action);
                return;
            }
        }

        public void MakeDir(FtpUser user, string relativePath, ref string resolvedPath, ref FtpActions action)
        {
            if ((this.m_MakeDirDelegate != null))
            {
                this.m_MakeDirDelegate(user, relativePath, ref resolvedPath, ref action);
                return;
            }
        }

        /// <summary>
        /// Same as the path events above, with the requested new name added as an input that the
        /// handler cannot change.
        /// </summary>
        public void Rename(FtpUser user, string relativePath, string newName, ref string resolvedPath, ref FtpActions action)
        {
            if ((this.m_RenameDelegate != null))
            {
                this.m_RenameDelegate(user, relativePath, newName, ref resolvedPath, ref action);
                return;
            }
        }

        /// <summary>
        /// Command is passed by ref, so a handler can swap the command text before the caller goes
        /// on; Response below works the same way for the reply text.
        /// </summary>
        public void Command(FtpUser user, ref string command)
        {
            if ((this.m_CommandDelegate != null))
            {
                this.m_CommandDelegate(user, ref command);
                return;
            }
        }

        public void Response(FtpUser user, ref string response)
        {
            if ((this.m_ResponseDelegate != null))
            {
                this.m_ResponseDelegate(user, ref response);
                return;
            }
        }

        public void Connected(FtpUser user, ref FtpActions action)
        {
            if ((this.m_ConnectedDelegate != null))
            {
                this.m_ConnectedDelegate(user, ref action);
                return;
            }
        }

        public void ChangeDir(FtpUser user, string relativePath, ref string resolvedPath, ref FtpActions action)
        {
            if ((this.m_ChangeDirDelegate != null))
            {
                this.m_ChangeDirDelegate(user, relativePath, ref resolvedPath, ref action);
                return;
            }
        }

        /// <summary>
        /// Position and total are 32-bit ints and are forwarded as is, with no scaling or range
        /// check.
        /// </summary>
        public void Progress(FtpUser user, int position, int total)
        {
            if ((this.m_ProgressDelegate != null))
            {
                this.m_ProgressDelegate(user, position, total);
                return;
            }
        }

        /// <summary>
        /// Each 64-bit quantity arrives as two ints, a low half and a high half. Both halves are
        /// passed on exactly as received, and combining them is left to the handler.
        /// </summary>
        public void Progress64(FtpUser user, int positionLow, int positionHigh, int totalLow, int totalHigh)
        {
            if ((this.m_Progress64Delegate != null))
            {
                this.m_Progress64Delegate(user, positionLow, positionHigh, totalLow, totalHigh);
                return;
            }
        }

        public void Site(FtpUser user, string command, ref FtpActions action)
        {
            if ((this.m_SiteDelegate != null))
            {
                this.m_SiteDelegate(user, command, ref action);
                return;
            }
        }

        public void TransferComplete(FtpUser user, bool hasError)
        {
            if ((this.m_TransferCompleteDelegate != null))
            {
                this.m_TransferCompleteDelegate(user, hasError);
                return;
            }
        }

        /// <summary>
        /// Data is a ref byte array, so a handler can substitute a different array, null included,
        /// and isLast is passed through untouched.
        /// </summary>
        public void ListDirData(FtpUser user, ref byte[] data, bool isLast)
        {
            if ((this.m_ListDirDataDelegate != null))
            {
                this.m_ListDirDataDelegate(user, ref data, isLast);
                return;
            }
        }

        /// <summary>
        /// Accept is the only value here the handler can change; the five description strings are
        /// read-only inputs. With no handler, accept keeps the value the caller passed in.
        /// </summary>
        public void CryptoInformation(FtpUser user, string protocol, string cipher, string hash, string keyExchange, string signature, ref bool accept)
        {
            if ((this.m_CryptoInformationDelegate != null))
            {
                this.m_CryptoInformationDelegate(user, protocol, cipher, hash, keyExchange, signature, ref accept);
                return;
            }
        }

        /// <summary>
        /// As with ListDirData, the handler can replace the whole buffer through the ref argument.
        /// </summary>
        public void FileTransferData(FtpUser user, ref byte[] data)
        {
            if ((this.m_FileTransferDataDelegate != null))
            {
                this.m_FileTransferDataDelegate(user, ref data);
                return;
            }
        }

        /// <summary>
        /// Like Connecting, the result travels back only through the ref action argument.
        /// </summary>
        public void TransferStatus(FtpUser user, ref FtpActions action)
        {
            if ((this.m_TransferStatusDelegate != null))
            {
                this.m_TransferStatusDelegate(user, ref action);
                return;
            }
        }

        /// <summary>
        /// Internal, so only code inside this assembly can create a sink; anyone can still read or
        /// set the public fields afterward.
        /// </summary>
        internal _IwodFTPDComEvents_SinkHelper()
            : base()
        {
            // A new sink starts with every delegate field null and the cookie at zero, so until
            // handlers are assigned, every event call is a no-op.
            this.m_dwCookie = 0;
            this.m_ConnectingDelegate = null;
            this.m_LoginPasswordDelegate = null;
            this.m_LoginCertificateDelegate = null;
            this.m_DisconnectedDelegate = null;
            this.m_StateChangedDelegate = null;
            this.m_ListDirDelegate = null;
            this.m_DownloadFileDelegate = null;
            this.m_UploadFileDelegate = null;
            this.m_RemoveDirDelegate = null;
            this.m_DeleteFileDelegate = null;
            this.m_MakeDirDelegate = null;
            this.m_RenameDelegate = null;
            this.m_CommandDelegate = null;
            this.m_ResponseDelegate = null;
            this.m_ConnectedDelegate = null;
            this.m_ChangeDirDelegate = null;
            this.m_ProgressDelegate = null;
            this.m_Progress64Delegate = null;
            this.m_SiteDelegate = null;
            this.m_TransferCompleteDelegate = null;
            this.m_ListDirDataDelegate = null;
            this.m_CryptoInformationDelegate = null;
            this.m_FileTransferDataDelegate = null;
            this.m_TransferStatusDelegate = null;
        }
    }
}
