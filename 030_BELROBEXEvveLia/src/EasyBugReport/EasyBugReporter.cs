/*
 * Collects a bug report on demand. The user picks a zip path, then a background worker has
 * FileZipper gather logs, a database backup, a version file and the last screenshot into it. A
 * modal wait window blocks the UI while this runs. The screenshot path is held in a field between
 * ReportBug and the worker, and it is cleared on every exit path. The screenshotter and debug
 * logging exist only when the feature toggle is on; otherwise no screenshot is attached.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.TxcareFeatureToggles;
using Application = System.Windows.Application;

namespace BELROBEX.EvveLia.EasyBugReport
{
    public class EasyBugReporter
    {
        private readonly Screenshotter screenshotter;
        private WaitWindow waitWindow;
        private String lastScreenShot;

        public EasyBugReporter()
        {
            // When the toggle is off, screenshotter stays null, so SaveScreenshot stores null and
            // no config file is touched.
            if (FeatureEasyBugReport.IsFeatureEnabled<FeatureEasyBugReport>())
            {
                screenshotter = new Screenshotter();
                DebugLogging.Enable();
            }
        }

        public void ReportBug()
        {
            SaveScreenshot();
            QuerySaveZipFile();
        }

        private void SaveScreenshot()
        {
            lastScreenShot = screenshotter?.LastScreenShot;
        }

        private void QuerySaveZipFile()
            {
            // The default folder is ..\Logging relative to the working directory, and the file is
            // named Logging_ plus a day-month-year_hour-minute-second timestamp.
            var defaultFilename = System.IO.Path.GetFullPath(System.IO.Path.Combine(Directory.GetCurrentDirectory(), "..", "Logging", string.Format("Logging_{0}.zip", DateTime.Now.ToString("ddMMMyyyy_HHmmss"))));
            var dialog = new SaveFileDialog { InitialDirectory = System.IO.Path.GetDirectoryName(defaultFilename), FileName = System.IO.Path.GetFileName(defaultFilename), Filter = @"zip files (*.zip)|*.zip", RestoreDirectory = true };
            if (dialog.ShowDialog() == DialogResult.OK)
            {
                this.StartSaveZipFile(dialog.FileName);
            }
            else
            {
                // Cancelling discards the captured screenshot path.
                this.lastScreenShot = null;
            }
        }

        private void StartSaveZipFile(string targetPath)
        {
            BackgroundWorker backgroundWorker = new BackgroundWorker { WorkerSupportsCancellation = true };
            backgroundWorker.DoWork += (s, ea) => { SaveZipFile(targetPath); };
            backgroundWorker.RunWorkerAsync();
            // ShowDialog blocks here until the finally block in SaveZipFile closes the window.
            // That close is queued through the dispatcher, so it cannot run until the UI thread
            // reaches this dialog's message loop, and by then waitWindow is assigned.
            waitWindow = new WaitWindow("      Creating zip file...      ");
            waitWindow.ShowDialog();
        }

        private void SaveZipFile(string targetPath)
        {
            try
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SaveZipFile to " + targetPath + ".");
                var zipper = new FileZipper();
                zipper.AddFileProvider(new LoggingProvider());
                zipper.AddFileProvider(new DatabaseBackupProvider());
                zipper.AddFileProvider(new TxcareVersionProvider());
                zipper.AddFileProvider(new FileProvider(lastScreenShot));
                zipper.Save(targetPath);
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, string.Format("SaveZipFile: {0}.", e));
                // This runs on the worker thread, so the error box is marshalled to the UI
                // dispatcher.
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    DXMessageBox.Show(
                        Application.Current.MainWindow, "Creating zip filed faile:\r\n" + e);
                }));
            }
            finally
            {
                lastScreenShot = null;
                Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                {
                    waitWindow.Close();
                }));
            }
        }
    }
}
