/*
 * Fetches the state of one link on a worker thread, from the network monitor that the link's
 * address number selects. On completion it writes the returned properties into the model's
 * configured link. BwDoneEvent is raised with empty arguments, and only when property data came
 * back; callers read the outcome through Result.
 */
using System;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWGetLinkState : BackgroundWorker
    {
        private MethodResult result;
        private readonly IModelElement element;
        private PropertyData propData;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWGetLinkState(IModelElement element)
        {
            this.element = element;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            INM_WCF_Client wcfInterface = Statics.ItsIModel.GetNetworkMonitorWCF(element.ElementAddress.Number);

            // If no client is found, propData stays null and no event is raised.
            if (wcfInterface != null)
            {
                propData = wcfInterface.GetLinkState(element.ElementAddress as LinkAddress, Statics.UserCookie, out result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Any exception while updating the model is logged and swallowed, and the event is
            // then not raised.
            try
            {
                if (propData != null)
                {
                    ConfiguredLink confLink = Statics.ItsIModel.GetConfiguredLink(element.ElementAddress as LinkAddress);
                    // A link unknown to the model is skipped, but the event is still raised.
                    if (confLink != null)
                    {
                        confLink.UpdateElementProperty(propData);
                    }
                    BwDoneEvent?.Invoke(this, System.EventArgs.Empty);
                }
            }
            catch (Exception exe)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "BWGetLinkState: OnRunWorkerCompleted: {0}", exe.Message);
            }
        }
    }
}
