/*
 * Relays console control signals to subscribers of ControlEvent. On Windows the constructor
 * registers a delegate with the kernel32 console handler list and Dispose removes it. On other
 * platforms only Ctrl+C is caught, through Console.CancelKeyPress. A signal raised while nobody is
 * subscribed is dropped.
 */
using System;
using System.Runtime.InteropServices;

namespace BELROBEX.Common
{
    public class ConsoleCtrl : IDisposable
    {
        /// <summary>
        /// The values mirror the numeric codes Windows passes to a console control handler, so the
        /// native argument maps directly onto this enum.
        /// </summary>
        public enum ConsoleEvent
        {
            CtrlC = 0,
            CtrlBreak = 1,
            CtrlClose = 2,
            CtrlLogoff = 5,
            CtrlShutdown = 6
        }

        public delegate void ControlEventHandler(ConsoleEvent consoleEvent);

        /// <summary>
        /// Kept in a field so the delegate handed to native code stays reachable; a collected
        /// delegate would leave the native side calling a dead callback.
        /// </summary>
        private ControlEventHandler eventHandler;

        public event ControlEventHandler ControlEvent;

        [DllImport("kernel32.dll")]
        static extern bool SetConsoleCtrlHandler(ControlEventHandler e, bool add);

        public ConsoleCtrl()
        {
            eventHandler += Handler;
            // kernel32 exists only on Windows; elsewhere (Mono) Ctrl+C arrives through the console.
            if (Environment.OSVersion.Platform == PlatformID.Win32NT)
            {
                SetConsoleCtrlHandler(eventHandler, true);
            }
            else
            {
                // Setting Cancel stops the default termination, so subscribers decide how the
                // process ends.
                Console.CancelKeyPress += (sender, args) => { args.Cancel = true; Handler(ConsoleEvent.CtrlC); };
            }
        }

        ~ConsoleCtrl()
        {
            Dispose(false);
        }

        public bool IsDisposed { get; protected set; }

        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // Cleanup
                if (eventHandler != null && Environment.OSVersion.Platform == PlatformID.Win32NT)
                {
                    // Removal needs the same delegate instance that was registered.
                    SetConsoleCtrlHandler(eventHandler, false);
                    eventHandler = null;
                }

                IsDisposed = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
            // The finalizer is skipped because cleanup has already run.
            GC.SuppressFinalize(this);
        }

        private void Handler(ConsoleEvent consoleEvent)
        {
            ControlEvent?.Invoke(consoleEvent);
        }
    }
}
