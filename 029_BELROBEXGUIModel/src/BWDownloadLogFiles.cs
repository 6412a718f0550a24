/*
 * Asks the inventory manager service to fetch log files over FTP for the given elements'
 * addresses, then raises BwDoneEvent with the service's MethodResult in a BWResultEventArgs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWDownloadLogFiles : BackgroundWorker
    {
        private MethodResult result;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        /// <summary>
        /// The constructor replaces this with the caller's list, which is read later on the worker
        /// thread, so changes made to it before then are seen.
        /// </summary>
        private readonly List<IElement> le = new List<IElement>();
        public BWDownloadLogFiles(List<IElement> elements)
        {
            le = elements;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // The addresses are projected lazily; the list is enumerated only when the service
            // call reads the sequence.
            Statics.ItsIModel.IWCF_IM.GetLogfilesOverFtp(le.Select(x => x.ElementAddress), Statics.UserCookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            if (BwDoneEvent != null)
            {
                BwDoneEvent(this, new BWResultEventArgs(result));
            }
        }
    }
}
