/*
 * Switches debug logging on in every *.exe.config file next to the running assembly, so that a bug
 * report captures verbose traces. Each file is loaded, changed and saved while a shared named
 * mutex is held. Every failure is collected and written out as a warning instead of being thrown.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Util;

namespace BELROBEX.EvveLia.EasyBugReport
{
    public static class DebugLogging
    {
        public static void Enable()
        {
            var exceptions = new List<Exception>();
            try
            {
                var asm = Assembly.GetExecutingAssembly();
                var currentPath = Directory.GetCurrentDirectory();

                // Uses the assembly's own folder rather than the working directory, because the
                // program may be started from somewhere else.
                if (asm != null && asm.Location != null)
                {
                    currentPath = Path.GetDirectoryName(asm.Location);
                }

                if (currentPath != null)
                {
                    using (var mutex = new MutexHelper(AppConfig.Mutex, 10000))
                    {
                        // If the mutex is not obtained within the timeout, no file is changed and
                        // nothing is logged.
                        if (mutex.MutexAcquired)
                        {
                            foreach (var filename in new DirectoryInfo(currentPath).GetFiles("*.exe.config"))
                            {
                                // Each file has its own try, so one config that cannot be read or
                                // saved does not stop the others.
                                try
                                {
                                    AppConfig.Load(filename.FullName).EnableDebugLogging().Save();
                                }
                                catch (Exception e)
                                {
                                    exceptions.Add(e);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception e)
            {
                exceptions.Add(e);
            }

            if (exceptions.Any())
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, string.Format("DebugLogging.Enable() hit {0} exceptions:", exceptions.Count));
                foreach (var ex in exceptions)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Warning, string.Format("{0}", ex));
                }
            }
        }
    }
}
