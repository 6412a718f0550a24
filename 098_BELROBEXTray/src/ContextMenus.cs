/*
 * Builds the right-click menu of a tray icon that controls the Windows service "TXCare Startup
 * Agent". The menu shows the service status, stops or restarts the service, points it at another
 * executable folder, opens a tracing folder and exits the application. The service folder is read
 * from and written to the ImagePath value under the service's key in the 64-bit LocalMachine
 * registry view. Create builds the strip, and Menu_Opened depends on its item order to refresh the
 * status text and toggle the stop and start items by index. Service calls swallow every exception,
 * so failures show only through the refreshed status.
 */
using Microsoft.Win32;
using System;
using System.Diagnostics;
using System.ServiceProcess;
using System.Windows.Forms;

namespace BELROBEX.Tray
{
    /// <summary>
    /// Class handling all the menus of the second tray icon
    /// </summary>
    public class ContextMenus
    {
        public const string IMAGEPATH = "ImagePath";
        public const string SERVICE_EXECUTABLE = "\\TXCare-BDService.exe";

        /// <summary>
        /// Working directory of the service
        /// </summary>
        private string WorkingDirectory
        {
            get
            {
                string dir = string.Empty;
                // Example: ImagePath "\"C:\TX\TXCare-BDService.exe\"" loses the executable name to
                // give "\"C:\TX\"", then loses its quotes to give C:\TX. A missing key yields an
                // empty string.
                RegistryKey regSubkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                    .OpenSubKey(@"SYSTEM\CurrentControlSet\services\TXCare Startup Agent");
                if (regSubkey != null)
                {
                    dir = regSubkey.GetValue(IMAGEPATH, "").ToString();
                    int index = dir.IndexOf(SERVICE_EXECUTABLE);
                    // When the executable name is not found, the raw ImagePath is returned
                    // unchanged, quotes included.
                    if (index != -1)
                    {
                        dir = dir.Remove(index, SERVICE_EXECUTABLE.Length);
                        dir = dir.Replace("\"", "");
                    }
                }
                return dir;
            }
        }

        /// <summary>
        /// Method equating to a constructor. Creates and displays the context menus.
        /// </summary>
        public ContextMenuStrip Create()
        {
            // Add all menu items
            ContextMenuStrip cms = new ContextMenuStrip();
            // Opened fires on every display, so the status text set below is only the initial
            // value until the menu first opens.
            cms.Opened += new EventHandler(Menu_Opened);

            // Status
            ToolStripLabel statusItem = new ToolStripLabel();
            statusItem.Text = "Status : " + GetServiceStatus();
            // The item indices are fixed: 0 is status, 2 is stop and 3 is start. Inserting or
            // moving items ahead of these breaks Menu_Opened.
            cms.Items.Add(statusItem);

            // Separator
            ToolStripSeparator separator = new ToolStripSeparator();
            cms.Items.Add(separator);

            // Stop
            ToolStripMenuItem stopItem = new ToolStripMenuItem();
            stopItem.Text = "Stop TXCare Startup Agent";
            stopItem.Click += new EventHandler(Stop_Click);
            stopItem.Image = GuiRD.XTRAN_TXCare_Tray.TranslationsXTRANTXCareTray.stopserver;
            cms.Items.Add(stopItem);

            // Start
            ToolStripMenuItem startItem = new ToolStripMenuItem();
            startItem.Text = "Start TXCare Startup Agent";
            startItem.Click += new EventHandler(Start_Click);
            startItem.Image = GuiRD.XTRAN_TXCare_Tray.TranslationsXTRANTXCareTray.startserver;
            cms.Items.Add(startItem);

            // Separator
            separator = new ToolStripSeparator();
            cms.Items.Add(separator);

            // Working folder
            ToolStripMenuItem setFolderItem = new ToolStripMenuItem();
            setFolderItem.Text = "Change working folder";
            setFolderItem.Click += new EventHandler(ChangeFolder_Click);
            cms.Items.Add(setFolderItem);

            // Open tracing folder
            ToolStripMenuItem tracingFolderItem = new ToolStripMenuItem();
            tracingFolderItem.Text = "Open tracing folder";
            tracingFolderItem.Click += new EventHandler(Explorer_Click);
            cms.Items.Add(tracingFolderItem);

            // Separator
            separator = new ToolStripSeparator();
            cms.Items.Add(separator);

            // Exit
            ToolStripMenuItem exitItem = new ToolStripMenuItem();
            exitItem.Text = "Close";
            exitItem.Click += new EventHandler(Exit_Click);
            cms.Items.Add(exitItem);

            return cms;
        }

        #region Methods handling the services

        /// <summary>
        /// Stop the service
        /// </summary>
        private void StopService()
        {
            // Stop service
            ServiceController ctrlStopService = new ServiceController("TXCare Startup Agent");
            try
            {
                // 30000 ms is 30 seconds. The click handler blocks the UI thread up to that long,
                // and a timeout or a failed Stop lands in the empty catch.
                TimeSpan timeout = TimeSpan.FromMilliseconds(30000);
                ctrlStopService.Stop();
                ctrlStopService.WaitForStatus(ServiceControllerStatus.Stopped, timeout);
            }
            catch { }
        }

        /// <summary>
        /// Start the service
        /// </summary>
        private void StartService()
        {
            // Start service
            ServiceController ctrlStopService = new ServiceController("TXCare Startup Agent");
            try
            {
                TimeSpan timeout = TimeSpan.FromMilliseconds(30000);
                // Failures, such as a service that is already running or missing rights, are
                // silently ignored here.
                ctrlStopService.Start();
                ctrlStopService.WaitForStatus(ServiceControllerStatus.Running, timeout);
            }
            catch { }
        }

        /// <summary>
        /// Get the status of the service
        /// </summary>
        private string GetServiceStatus()
        {
            string status = "Unknown";
            ServiceController ctrlStopService = new ServiceController("TXCare Startup Agent");
            try
            {
                // Returns the enum name, for example "Running", "Stopped" or "StartPending".
                // Menu_Opened compares these strings literally. If the service cannot be queried,
                // the exception is caught and "Unknown" is kept.
                status = ctrlStopService.Status.ToString();
            }
            catch { }
            return status;
        }



        #endregion


        #region Menu functions

        /// <summary>
        /// Express the desire to stop the service
        /// </summary>
        private void Stop_Click(object sender, EventArgs e)
        {
            StopService();
        }

        /// <summary>
        /// Express the desire to start the service
        /// </summary>
        private void Start_Click(object sender, EventArgs e)
        {
            // Stopping first makes Start act as a restart when the service is running. When it is
            // already stopped, StopService's exception is swallowed and StartService proceeds.
            StopService();
            StartService();
        }

        /// <summary>
        /// Open a dialog to choose the folder where the service executable stands and store it in the registry by canging the service settings (ImagePath key)
        /// </summary>
        private void ChangeFolder_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog fbd = new FolderBrowserDialog();
            fbd.ShowNewFolderButton = false;
            fbd.SelectedPath = WorkingDirectory;
            if (fbd.ShowDialog() == DialogResult.OK)
            {
                String path = fbd.SelectedPath;
                // Accepts the folder only if the service executable sits directly inside it.
                if (System.IO.File.Exists(path + SERVICE_EXECUTABLE))
                {
                    // The service is stopped before ImagePath changes, and restarted afterwards,
                    // so it picks up the new executable.
                    StopService();
                    // Save new path for service
                    RegistryKey regSubkey = RegistryKey.OpenBaseKey(RegistryHive.LocalMachine, RegistryView.Registry64)
                        .CreateSubKey(@"SYSTEM\CurrentControlSet\services\TXCare Startup Agent");
                    if (regSubkey != null)
                    {
                        // The path is stored in quotes, the same format WorkingDirectory strips
                        // back out.
                        regSubkey.SetValue(IMAGEPATH, "\"" + path + SERVICE_EXECUTABLE + "\"");
                    }
                    StartService();
                }
                else
                {
                    // Relies on TrayIcon's static NotifyIcon, which the TrayIcon constructor
                    // assigns. The balloon timeout is 5000 ms.
                    TrayIcon.NotifyIcon.ShowBalloonTip(5000, "Invalid folder", "The selected folder doesn't contain the service executable.", ToolTipIcon.Error);
                }
            }
        }

        /// <summary>
        /// Open explorer to display tracing folder
        /// </summary>
        private void Explorer_Click(object sender, EventArgs e)
        {
            string directory = WorkingDirectory;
            // Goes one level above the service folder. Example: C:\TX\Service becomes C:\TX,
            // opening C:\TX\Logging\System Logging\Tracing. With no backslash, such as an empty
            // folder, the path stays unchanged.
            int index = directory.LastIndexOf("\\");
            if (index != -1)
            {
                directory = directory.Remove(index);
            }
            Process.Start("explorer", directory + @"\Logging\System Logging\Tracing");
        }

        /// <summary>
        /// Close the tray icon menu
        /// </summary>
        private void Exit_Click(object sender, EventArgs e)
        {
            // Ends the Application.Run loop in Main, after which the using block disposes the tray
            // icon.
            Application.Exit();
        }

        /// <summary>
        /// Open the menu
        /// </summary>
        private void Menu_Opened(object sender, EventArgs e)
        {
            // Disable menu if the service is running
            string serviceStatus = GetServiceStatus();
            // Assumes the handler is only attached to a ContextMenuStrip, as Create does.
            ContextMenuStrip cms = sender as ContextMenuStrip;
            cms.Items[0].Text = "Status : " + serviceStatus;
            // Running allows only stop and Stopped allows only start. Pending states and "Unknown"
            // fall to the last branch and enable both.
            if (serviceStatus == "Running")
            {
                cms.Items[2].Enabled = true;
                cms.Items[3].Enabled = false;
            }
            else if (serviceStatus == "Stopped")
            {
                cms.Items[2].Enabled = false;
                cms.Items[3].Enabled = true;
            }
            else
            {
                cms.Items[2].Enabled = true;
                cms.Items[3].Enabled = true;
            }
        }

        #endregion
    }
}
