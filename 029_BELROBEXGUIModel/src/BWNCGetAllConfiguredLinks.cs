/*
 * Fetches every configured link from the network-configurator service on a background thread. On
 * completion it builds a model link for each one and adds it to the model's configured links. No
 * event is raised when this finishes. OnRunWorkerCompleted does not call the base method, so
 * RunWorkerCompleted handlers are not invoked either.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using BELROBEX.Links;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWNCGetAllConfiguredLinks : BackgroundWorker
	{
         private MethodResult result;
        public MethodResult Result { get { return this.result; } }

        private Cookie cookie;
        private List<LinkData> linkDataList = null;

        public BWNCGetAllConfiguredLinks(Cookie cookie)
        {
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {            
			if (Statics.IWCF_NC != null)
            {
                // Skipped when there is no network-configurator client, which leaves both result
                // and the list null.
                linkDataList = Statics.IWCF_NC.GetAllConfiguredLinks(Statics.UserCookie, out this.result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // A null or failed result loads nothing; this includes a result left unset because
            // there was no client or the call threw.
            if (result != null && result.Success)
            {
                foreach (LinkData linkData in linkDataList)
                {
                    ConfiguredLink linkToBeAdded = Statics.ItsIModel.ModelLoadConfiguredLink(linkData.LinkAddress, linkData.LinkType, linkData.LinkName);
                    // A link the model could not build is logged with its address and left out;
                    // the other links are still added.
                    if (linkToBeAdded != null)
                    {
                        Statics.ItsIModel.AddToConfiguredLinks(linkToBeAdded, ref this.result);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "BWNCGetAllConfiguredLinks::OnRunWorkerCompleted: Configured Link address {0}, Link was NOT created!", linkData.LinkAddress);
                    }
                }
            }
        }

    }
}
