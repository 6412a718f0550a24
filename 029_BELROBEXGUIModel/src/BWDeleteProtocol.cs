/*
 * Deletes one protocol through the network-configurator service on a background thread and reports
 * the outcome through BwDoneEvent. OnDoWork makes the service call, filling nodeList and result.
 * OnRunWorkerCompleted runs after that call and either reports a plain failure itself or hands off
 * to OnBackgroundWorkerDone, which builds a translated success or failure text. The overrides do
 * not call the base methods, so handlers on the standard DoWork and RunWorkerCompleted events are
 * not invoked.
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
    public class BWDeleteProtocol : BackgroundWorker
    {

        private MethodResult result;				
		public MethodResult Result { get { return this.result; } }

		readonly Address protocolAddress;
		readonly Cookie cookie;

		/// <summary>
		/// Starts as an empty list, so if the service call throws, subscribers still receive an
		/// empty list rather than null.
		/// </summary>
		List<Address> nodeList = new List<Address>();

		public BWDeleteProtocol(Address protocolAddress, Cookie cookie)
		{
			this.protocolAddress = protocolAddress;
			this.cookie = cookie;
		}
				
		protected override void OnDoWork(DoWorkEventArgs e)
		{
            nodeList = Statics.IWCF_NC.DeleteProtocol(protocolAddress, cookie, out this.result);
         }

		protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null || this.result == null)
			{
				EventHandler handler = BwDoneEvent;
				if (handler != null)
				{
					handler(this, new ScenarioEventArgs(nodeList, false, GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess")));
				}
				return;
			}
			this.OnBackgroundWorkerDone(this.result);
		}

        public event EventHandler BwDoneEvent;

        public void OnBackgroundWorkerDone(MethodResult result)
		{
			EventHandler handler = BwDoneEvent;
			if (handler != null)
			{
				string message = "";
				if (this.result.Success)
				{
					message = GuiTranslation.Translate("LoadControlDeleteOperationSuccess");
				}
				else
				{
					// A failed result is expected to hold at least one error code; the message is
					// the generic failure text, a space, then the first code's translated error
					// text.
					message = GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
				}

                handler(this,
					new ScenarioEventArgs(nodeList, this.result.Success, message));
            }
		}
	}
}
