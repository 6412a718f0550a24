/*
 * Reboots a set of nodes through one element manager on a worker thread and raises BwDoneEvent
 * with the translated Reboot title and the call's result. OnDoWork passes RebootNodeWithType the
 * address list and, for each address, a list of reboot types; that call fills the result field.
 * OnRunWorkerCompleted forwards that field without looking at e.Error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    // ReSharper disable once InconsistentNaming
    public class BWRebootNode : BackgroundWorker
    {
        private MethodResult result;
        private readonly List<Address> addresses;
        private readonly Dictionary<Address, List<RebootType>> rebootTypes;

        private readonly Cookie cookie;
        private readonly int elementManagerid;
        private readonly string action = string.Empty;

        public event EventHandler BwDoneEvent;

        public MethodResult Result { get { return result; } }

        public BWRebootNode(List<Address> addresses, Dictionary<Address, List<RebootType>> rebootTypes, int elementManagerId, Cookie cookie)
        {
            this.addresses = addresses;
            this.rebootTypes = rebootTypes;
            this.cookie = cookie;
            elementManagerid = elementManagerId;
            this.action = GuiTranslation.Translate("Reboot");
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            Statics.ItsIModel.GetElementManagerWCF(elementManagerid).RebootNodeWithType(addresses, rebootTypes, cookie, out this.result);
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // If RebootNodeWithType threw, the exception is not shown and the event carries result
            // as the call left it, null if never assigned.
            OnBackgroundWorkerDone(this.result);
        }


        public void OnBackgroundWorkerDone(MethodResult result)
        {
            EventHandler handler = BwDoneEvent;

            if (handler != null)
            {
                handler(this, new BWActionResultEventArgs(action, result));
            }
        }
    }
}
