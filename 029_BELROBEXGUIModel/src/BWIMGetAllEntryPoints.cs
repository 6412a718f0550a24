/*
 * Fetches all entry points from the inventory service on a background thread. On completion it
 * registers each one with the model and raises BwDoneEvent with a BWResultEventArgs. The event
 * fires in every case. When no inventory client exists or the call throws, it carries a newly made
 * result holding a general-exception error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWIMGetAllEntryPoints : BackgroundWorker
    {
        private MethodResult result;
        public MethodResult Result { get { return this.result; } }

        public event EventHandler BwDoneEvent;

        private readonly Cookie cookie;
      
        List<EntryPointData> listEntryPoints;
        

        // Constructor 
        public BWIMGetAllEntryPoints(Cookie cookie)
        {
            this.cookie = cookie;
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Without an inventory client nothing is called and result stays null; the completion
            // step turns that into an error result.
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                listEntryPoints = Statics.ItsIModel.IWCF_IM.GetAllEntryPoints(cookie, out this.result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && result != null && result.Success)
            {
                // Each entry point is wrapped in a new EntryPoint. It is added with result passed
                // by reference, so the add can change the result the event later reports.
                foreach (EntryPointData entryPoint in listEntryPoints)
                {
                    Statics.ItsIModel.AddToDcnEntryPoints(new EntryPoint(entryPoint, true), ref this.result);
                }
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "LoadModelMeasuredModel: found {0} entry points", listEntryPoints.Count);
            }
            else if (e.Error != null || result == null)
            {
                // No inventory client, or the call threw: the done event reports a failed result.
                result = new MethodResult();
                // The error text is the exception message, or an empty string when the result is
                // missing because no client existed.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error != null ? e.Error.Message : String.Empty));
            }
            else
            {
                // A failure reported by the service itself is only logged, and the event carries
                // the service's own result.
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "LoadModelMeasuredModel: Get entry points failed", this.result.Errors.ToString());
            }
            
            this.OnBackgroundWorkerDone(this.result);
        }

        public void OnBackgroundWorkerDone(MethodResult res)
        {
            EventHandler handler = this.BwDoneEvent;
            if (handler != null)
            {
                if (handler != null)
                {
                    handler(this, new BWResultEventArgs(res));
                }
            }
        }
    }
}
