namespace BELROBEX.GuiRD.XTRAN_TXCare_Tray {
    /// <summary>
    ///   The tray's images, read by TrayIcon (TX4_desktop) and ContextMenus (stopserver, startserver).
    ///   Missing from the parts: written from those callers. The images ship beside this file and are
    ///   embedded in the tray program under "BELROBEX.GuiRD.XTRAN_TXCare_Tray.&lt;file name&gt;".
    ///   Each image is loaded once; a missing one gives null (a menu item without image).
    /// </summary>
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class TranslationsXTRANTXCareTray {
        
        private const string ResourcePrefix = "BELROBEX.GuiRD.XTRAN_TXCare_Tray.";
        
        private static global::System.Drawing.Bitmap stopserverImage;
        
        private static global::System.Drawing.Bitmap startserverImage;
        
        private static global::System.Drawing.Icon tx4DesktopIcon;
        
        internal TranslationsXTRANTXCareTray() {
        }
        
        /// <summary>
        ///   Opens an embedded image of this class's assembly, or null when it is not there.
        /// </summary>
        private static global::System.IO.Stream GetStream(string fileName) {
            return typeof(TranslationsXTRANTXCareTray).Assembly.GetManifestResourceStream(ResourcePrefix + fileName);
        }
        
        /// <summary>
        ///   The image of the "Stop TXCare Startup Agent" menu item.
        /// </summary>
        public static global::System.Drawing.Bitmap stopserver {
            get {
                if (object.ReferenceEquals(stopserverImage, null)) {
                    stopserverImage = LoadBitmap("stopserver.png");
                }
                return stopserverImage;
            }
        }
        
        /// <summary>
        ///   The image of the "Start TXCare Startup Agent" menu item.
        /// </summary>
        public static global::System.Drawing.Bitmap startserver {
            get {
                if (object.ReferenceEquals(startserverImage, null)) {
                    startserverImage = LoadBitmap("startserver.png");
                }
                return startserverImage;
            }
        }
        
        /// <summary>
        ///   The icon shown in the notification area (16 and 32 pixels).
        /// </summary>
        public static global::System.Drawing.Icon TX4_desktop {
            get {
                if (object.ReferenceEquals(tx4DesktopIcon, null)) {
                    using (global::System.IO.Stream stream = GetStream("TX4_desktop.ico")) {
                        if (stream != null) {
                            tx4DesktopIcon = new global::System.Drawing.Icon(stream);
                        }
                    }
                }
                return tx4DesktopIcon;
            }
        }
        
        private static global::System.Drawing.Bitmap LoadBitmap(string fileName) {
            using (global::System.IO.Stream stream = GetStream(fileName)) {
                if (stream == null) {
                    return null;
                }
                // A Bitmap keeps reading its stream, so the image is copied off it before the stream closes.
                using (global::System.Drawing.Bitmap image = new global::System.Drawing.Bitmap(stream)) {
                    return new global::System.Drawing.Bitmap(image);
                }
            }
        }
    }
}
