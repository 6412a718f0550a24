using System;
using System.Windows.Forms;

namespace BELROBEX.Tray
{
    /// <summary>
    /// Class handling the creation, functioning, and destruction of the icon in the tray 
    /// </summary>    
    public class TrayIcon : IDisposable
    {
        /// <summary>
        /// The tray icon
        /// </summary>
        public static NotifyIcon NotifyIcon
        {
            get;
            set;
        }

        /// <summary>
        /// The icon is static so ContextMenus can show balloon tips without a reference; creating a
        /// second TrayIcon replaces the one shared.
        /// </summary>
        public TrayIcon()
        {
            // Initialize field
            NotifyIcon = new NotifyIcon();
        }

        /// <summary>
        /// Method equating to a constructor. Creates and displays the tray icon.
        /// </summary>
        public void Display()
        {
            //Create Icon
            NotifyIcon.MouseClick += new MouseEventHandler(NotifyIcon_MouseClick);
            NotifyIcon.Icon = GuiRD.XTRAN_TXCare_Tray.TranslationsXTRANTXCareTray.TX4_desktop;
            NotifyIcon.Text = "TXCare Startup Agent";
            NotifyIcon.Visible = true;

            // The menu is built once; its items are refreshed by its Opened handler rather than
            // rebuilt.
            NotifyIcon.ContextMenuStrip = new ContextMenus().Create();
        }

        public bool IsDisposed
        {
            get;
            protected set;
        }

        /// <summary>
        /// Method to destroy the tray icon
        /// </summary>
        /// <param name="disposing"></param>
        protected virtual void Dispose(bool disposing)
        {
            // Repeated calls are ignored, and the static icon is only released on an explicit
            // Dispose, not from a finalizer.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    NotifyIcon.Dispose();
                }
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Interface method to destroy the tray icon
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Allows the icon to react to mouse clicks
        /// </summary>
        private void NotifyIcon_MouseClick(object sender, MouseEventArgs e)
        {
        }
    }
}
