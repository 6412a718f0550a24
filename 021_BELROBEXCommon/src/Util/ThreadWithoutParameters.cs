/*
 * Managed thread that runs a parameterless ThreadStart delegate. It logs aborts and exceptions and
 * calls RemoveMeFromThreadManager however it ends.
 */
using BELROBEX.Common.Util;
using System;

namespace BELROBEX.Common.Util
{
    public class ThreadWithoutParameters : ManagedThread
    {
        #region members

        private System.Threading.ThreadStart _threadStart;

        #endregion members

        #region constructors
        public ThreadWithoutParameters(ThreadManager threadManager, String name, System.Threading.ThreadStart threadStart): base(threadManager, name)
        {
            this._threadStart = threadStart;

            Thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
            Thread.Name = name;
        }

        /// <summary>
        /// This works like the first constructor but forwards a cancelation method and a timeout to
        /// the base class.
        /// </summary>
        public ThreadWithoutParameters(ThreadManager threadManager, String name, System.Threading.ThreadStart threadStart, System.Action cancelationMethod, int cancelationTimeout)
            : base(threadManager, name, cancelationMethod, cancelationTimeout)
        {
            this._threadStart = threadStart;

            Thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
            Thread.Name = name;
        }
        #endregion constructors

        #region service methods
        /// <summary>
        /// base.Run() runs before the delegate inside the same try, so its exceptions are logged
        /// too. finally runs on every exit path, including an abort.
        /// </summary>
        protected override void Run()
        {
            try
            {
                base.Run();
                _threadStart.Invoke();
            }
            catch (System.Threading.ThreadAbortException)
            {
                // An abort counts as a normal stop and is logged at Information; the runtime
                // rethrows ThreadAbortException after the catch. Other exceptions are logged as
                // errors and not rethrown.
                Logging.Write(KnownTracer.Common, TracingLevel.Information, "Thread '{0}' stopped", Thread.Name);
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Common, TracingLevel.Error, "Thread '{0}' stopped with exception: {1}", Thread.Name, ex.ToString());
            }
            finally
            {
                this.RemoveMeFromThreadManager();
            }
        }

        #endregion service methods
    }
}
