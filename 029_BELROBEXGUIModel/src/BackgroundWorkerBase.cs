/*
 * Abstract base for workers that set Result during their work and report it through BwDoneEvent.
 * Result starts as MethodResult.OK, so a subclass that never sets it reports success.
 */
using System;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public abstract class BackgroundWorkerBase : BackgroundWorker
    {
        public event EventHandler BwDoneEvent;

        public MethodResult Result { get; protected set; }

        protected BackgroundWorkerBase()
        {
            Result = MethodResult.OK;
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (BwDoneEvent != null)
            {
                // Guarded here because OnBackgroundWorkerDone invokes the event without a null
                // check; an override must keep that in mind.
                OnBackgroundWorkerDone(new BWResultEventArgs(Result));
            }
            // Calling base keeps RunWorkerCompleted subscribers notified after BwDoneEvent.
            base.OnRunWorkerCompleted(e);
        }

        protected virtual void OnBackgroundWorkerDone(EventArgs bwResultEventArgs)
        {
            BwDoneEvent(this, bwResultEventArgs);
        }
    }

}
