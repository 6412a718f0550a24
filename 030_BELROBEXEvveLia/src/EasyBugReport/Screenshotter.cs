using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using BELROBEX.Common;

namespace BELROBEX.EvveLia.EasyBugReport
{
    /// <summary>
    /// Takes a screenshot of all screens when LastScreenShot is read, saves it as a PNG file in the
    /// temporary folder and gives its path (null when it could not be taken).
    /// </summary>
    public class Screenshotter
    {
        public string LastScreenShot
        {
            get { return TakeScreenShot(); }
        }

        private static string TakeScreenShot()
        {
            try
            {
                Rectangle bounds = SystemInformation.VirtualScreen;
                string path = Path.Combine(Path.GetTempPath(), string.Format("Screenshot_{0}.png", DateTime.Now.ToString("ddMMMyyyy_HHmmss")));
                using (var bitmap = new Bitmap(bounds.Width, bounds.Height))
                {
                    using (Graphics graphics = Graphics.FromImage(bitmap))
                    {
                        graphics.CopyFromScreen(bounds.Left, bounds.Top, 0, 0, bounds.Size);
                    }
                    bitmap.Save(path, ImageFormat.Png);
                }
                return path;
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "Screenshot failed: {0}", e.Message);
                return null;
            }
        }
    }
}
