using System;

namespace BELROBEX.BootDaemon.Util
{
    public static class ProcessHelper
    {
        /// <summary>
        /// The program (name without extension) the agent does not start itself, set by a
        /// "manual_Name" start argument.
        /// </summary>
        public static string ManualStartProcessName { get; set; }

        public static bool ProcessIsAlive(int processId)
        {
            try
            {
                using (var process = System.Diagnostics.Process.GetProcessById(processId))
                {
                    return !process.HasExited;
                }
            }
            catch (ArgumentException)
            {
                return false;
            }
            catch (InvalidOperationException)
            {
                return false;
            }
        }
    }
}
