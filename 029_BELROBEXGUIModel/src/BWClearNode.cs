/*
 * Clears the selected elements, or resets nodes when clearDcn is set, on one element manager
 * without blocking the UI, and reports the outcome through BwDoneEvent. The constructor fixes the
 * translated action title, OnDoWork makes the remote ClearNode call that writes its outcome
 * straight into the result field, and OnRunWorkerCompleted shows any thrown exception in a message
 * box before raising the event with the title and that result.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    // ReSharper disable once InconsistentNaming
    public class BWClearNode : BackgroundWorker
    {
        private MethodResult result;
        private readonly List<Address> elementAddresses;
        private readonly Cookie cookie;
        private readonly int elementManagerid;
        private readonly string action = string.Empty;
        private readonly bool clearDcn;

        public event EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWClearNode(List<Address> elementAddresses, int elementManagerId, bool clearDcn, Cookie cookie)
        {
            this.elementAddresses = elementAddresses;
            this.cookie = cookie;
            elementManagerid = elementManagerId;
            this.clearDcn = clearDcn;
            if (clearDcn)
                action = GuiTranslation.Translate("Reset Node(s)");
            else
                action = GuiTranslation.Translate("Clear selected element(s)");
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Overriding without calling base means handlers on the DoWork event never run; an
            // exception thrown by ClearNode is caught by BackgroundWorker and arrives as e.Error.
            Statics.ItsIModel.GetElementManagerWCF(elementManagerid).ClearNode(elementAddresses, cookie, clearDcn, out this.result);
        }


        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                DXMessageBox.Show(e.Error.Message, action, MessageBoxButton.OK, MessageBoxImage.Error);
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
