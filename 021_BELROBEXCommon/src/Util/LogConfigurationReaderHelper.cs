using System;
using System.IO;
using System.Linq;
using Microsoft.Practices.EnterpriseLibrary.Common.Configuration;
using Microsoft.Practices.EnterpriseLibrary.Logging.Configuration;

namespace BELROBEX.Common.Util
{
    public static class LogConfigurationReaderHelper
    {
        /// <summary>
        /// The folder of the program's log file: the folder of the first rolling flat file listener
        /// in the loggingConfiguration section of its config file, relative to the program's folder.
        /// Without such a listener, the program's folder.
        /// </summary>
        public static string GetLogPath()
        {
            var baseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            var settings = LoggingSettings.GetLoggingSettings(new FileConfigurationSource(AppDomain.CurrentDomain.SetupInformation.ConfigurationFile));
            var listener = settings == null ? null : settings.TraceListeners.OfType<RollingFlatFileTraceListenerData>().FirstOrDefault();
            if (listener == null)
                return baseDirectory;
            return Path.GetDirectoryName(Path.Combine(baseDirectory, listener.FileName.Replace('\\', Path.DirectorySeparatorChar)));
        }
    }
}
