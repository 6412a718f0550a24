/*
 * Fetches all measured links from the inventory service on a background thread. On completion it
 * adds each one to the model's measured links, then raises BwDoneEvent with a BWResultEventArgs
 * carrying the result. The event fires whether the fetch succeeded, failed, threw or was skipped
 * for lack of a client.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWIMGetAllMeasuredLinks : BackgroundWorker
    {
        private MethodResult result;
        public MethodResult Result { get { return this.result; } }

        public event EventHandler BwDoneEvent;

        private readonly Cookie cookie;
      
        List<LinkAddress> linkData;
        

        // Constructor 
        public BWIMGetAllMeasuredLinks(Cookie cookie)
        {
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                // The call passes Statics.UserCookie. Without an inventory client it is skipped
                // and result stays null.
                linkData = Statics.ItsIModel.IWCF_IM.GetAllMeasuredLinks(Statics.UserCookie, out this.result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error == null && result != null && result.Success)
            {
                foreach (LinkAddress link in linkData)
                {
                    // Each link address is wrapped in a new MeasuredLink and added with result
                    // passed by reference, so the adds can change what the event reports.
                    MeasuredLink linkToBeAdded = new MeasuredLink(link, "");
                    Statics.ItsIModel.AddToMeasuredLinks(linkToBeAdded, ref this.result);
                }
            }
            else if (e.Error != null || result == null)
            {
                // No inventory client, or the call threw: the done event reports a failed result.
                result = new MethodResult();
                // A thrown call or a missing result becomes a new result with a general-exception
                // error. The error text is the exception message, or an empty string when there is
                // none.
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.generalExceptionInMethod, e.Error != null ? e.Error.Message : String.Empty));
            }

            // A failure reported by the service itself gets no special handling and is passed on
            // unchanged.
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
