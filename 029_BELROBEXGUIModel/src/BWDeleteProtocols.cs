/*
 * Deletes a list of protocols through the network-configurator service on a background thread and
 * reports through BwDoneEvent. OnDoWork makes one service call for all the addresses, filling
 * nodeList and result. OnRunWorkerCompleted runs after that call and either reports the exception
 * or passes to OnBackgroundWorkerDone, which turns result into a translated success or failure
 * message.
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
    public class BWDeleteProtocols : BackgroundWorker
    {

        private MethodResult result;				
		public MethodResult Result { get { return this.result; } }

		readonly List<Address> protocolAddresses;
		readonly Cookie cookie;

		List<Address> nodeList = new List<Address>();

		public BWDeleteProtocols(List<Address> protocolAddresses, Cookie cookie)
        {
            this.protocolAddresses = protocolAddresses;
            this.cookie = cookie;
		}		
		
		protected override void OnDoWork(DoWorkEventArgs e)
		{
			nodeList = Statics.IWCF_NC.DeleteProtocols(protocolAddresses, cookie, out this.result);
        }
		
		protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
		{
			// Only a thrown exception is handled here. Its message is appended to the translated
			// failure text, and nodeList is still the empty list it started as, because the
			// assignment in OnDoWork never completed.
			if (e.Error != null)
			{
				EventHandler errorHandler = BwDoneEvent;
				if (errorHandler != null)
					errorHandler(this, new ScenarioEventArgs(nodeList, false, GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " + e.Error.Message));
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
					// On failure the result is expected to hold at least one error code; the first
					// code's translated text follows the generic failure text.
					message = GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
				}

				handler(this,
					new ScenarioEventArgs(nodeList, this.result.Success, message));
            }
		}
	}
}
