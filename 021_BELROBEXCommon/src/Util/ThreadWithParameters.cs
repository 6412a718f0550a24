/*
 * Managed thread that runs a ParameterizedThreadStart delegate with a parameter stored beforehand.
 * It logs how the run ends and calls RemoveMeFromThreadManager however it ends.
 */
using System;

namespace BELROBEX.Common.Util
{
    public class ThreadWithParameters : ManagedThread
    {
        #region members
        private System.Threading.ParameterizedThreadStart _threadStart;
        private Object _parameter = null;
        #endregion members

        #region constructors
        public ThreadWithParameters(ThreadManager threadManager, String name, System.Threading.ParameterizedThreadStart threadStart)
            : base(threadManager, name)
        {
            this._threadStart = threadStart;

            // The thread runs Run, not the delegate directly, so the logging and cleanup wrap
            // every call. The thread is created here but not started.
            Thread = new System.Threading.Thread(new System.Threading.ThreadStart(this.Run));
            Thread.Name = name;
        }
        #endregion constructors

        /// <summary>
        /// Parameter for paramterized thread must be set before Thread is started.
        /// </summary>
        /// <param name="parameter"></param>
        public override void SetParameter(object parameter)
        {
            this._parameter = parameter;
        }

        #region service methods
        protected override void Run()
        {
            try
            {
                base.Run();
                // _parameter is read at this point, so SetParameter must be called before the
                // thread starts; otherwise the delegate gets null.
                _threadStart.Invoke(this._parameter);
            }
            catch (System.Threading.ThreadAbortException)
            {
                // An abort is logged as a normal stop; the runtime rethrows it after this block
                // and finally still runs. Other exceptions are logged and swallowed.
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
