/*
 * Fetches the state of every link from one network monitor on a worker thread. On completion it
 * writes each returned property set into the matching configured link in the model, skipping links
 * the model does not know. Update failures are logged, and BwDoneEvent is raised with the
 * service's result either way.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWUpdateAllLinkStates : BackgroundWorker
    {
        private MethodResult result;
        private int nmId = -1;
        private Dictionary<LinkAddress, PropertyData> propDataDict;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWUpdateAllLinkStates(int nMId)
        {
            this.nmId = nMId;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Starts empty so the completion loop has nothing to do when no client is found.
            propDataDict = new Dictionary<LinkAddress, PropertyData>();
            INM_WCF_Client nmWcfInterface = Statics.ItsIModel.GetNetworkMonitorWCF(nmId);

            if (nmWcfInterface != null)
            {
                propDataDict = nmWcfInterface.GetAllLinkStates(Statics.UserCookie, out result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            try
            {
                // An exception stops the loop, so links after the failing one are left unchanged.
                foreach (KeyValuePair<LinkAddress, PropertyData> keyvaluepair in propDataDict)
                {
                    ConfiguredLink confLink = Statics.ItsIModel.GetConfiguredLink(keyvaluepair.Key);
                    if (confLink != null)
                    {
                        confLink.UpdateElementProperty(keyvaluepair.Value);
                    }
                }
            }
            catch (Exception exe)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "BWUpdateAllLinkStates: OnRunWorkerCompleted: {0}", exe.Message);
            }

            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            // Logged on every completion with the monitor id, whether or not the updates
            // succeeded.
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWUpdateAllLinkStates Done Network Monitor Id: {0}", nmId);

            if (BwDoneEvent != null)
            {
                BwDoneEvent(this, new BWResultEventArgs(result));
            }
        }
    }
}
