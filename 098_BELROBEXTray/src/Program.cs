using System;
using System.Windows.Forms;

namespace BELROBEX.Tray
{
    /// <summary>
    /// Class containing the entry point of the application
    /// </summary>
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            // Modern visual style
            Application.EnableVisualStyles();
            // This must run before any window is created, or Windows Forms throws.
            Application.SetCompatibleTextRenderingDefault(false);

            // Declare icon in the notification area
            using (TrayIcon icon = new TrayIcon())
            {
                icon.Display();
                // No main form is passed, so the loop runs until Application.Exit from the Close
                // item, after which the using block removes the icon.
                Application.Run();
            }
        }
    }
}
