/*
 * Holds the FTP server's configuration: root and firmware folders, credentials, FTP and SFTP
 * ports, transfer rate and download limit. The field initializers give the defaults, and these
 * remain in effect for any value that ReadSettings does not overwrite.
 */
namespace BELROBEX.FtpServer
{
    public partial class FtpServer
    {
        class Settings
        {
            /// <summary>
            /// This is the login that IsAnonymousUser compares against, and it cannot be changed
            /// through the stored settings.
            /// </summary>
            public const string FtpUsernameAnonymous = "anonymous";
            public string FtpRootDirectory { get { return ftpRootDirectory; } set { ftpRootDirectory = value; } }
            public string FtpRootFirmwareDirectory { get { return ftpRootFirmwareDirectory; } set { ftpRootFirmwareDirectory = value; } }
            public string FtpUsername { get { return ftpUsername; } set { ftpUsername = value; } }
            public string FtpPassword { get { return ftpPassword; } set { ftpPassword = value; } }
            public int FtpPortFtp { get { return ftpPortFtp; } set { ftpPortFtp = value; } }
            public int FtpPortSftp { get { return ftpPortSftp; } set { ftpPortSftp = value; } }
            public int FtpMaxTransferRate { get { return ftpMaxTransferRate; } set { ftpMaxTransferRate = value; } }
            public int FtpMaxConcurrentDownloads { get { return ftpMaxConcurrentDownloads; } set { ftpMaxConcurrentDownloads = value; } }

            string ftpRootDirectory = @"C:\FtpRoot\";
            /// <summary>
            /// Not read from the stored settings, so signature checks and folder creation always
            /// use this path.
            /// </summary>
            string ftpRootFirmwareDirectory = @"C:\FtpRoot\Firmware";
            int ftpPortFtp = 21;
            int ftpPortSftp = 22;
            string ftpUsername = "ftp";
            string ftpPassword = "ftp";
            int ftpMaxTransferRate = 375000;
            /// <summary>
            /// Copied into the download accounting as the maximum number of concurrent sessions.
            /// The default allows five.
            /// </summary>
            int ftpMaxConcurrentDownloads = 5;
        }
    }
}
