/*
 * Deletes a virtual LAN through the network-configurator service on a background thread. It then
 * raises BwDoneEvent with the returned node list, a success flag and a translated message.
 * OnDoWork stores the call's list and result in fields that OnRunWorkerCompleted reads once the
 * work has finished.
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
    public class BWDeleteVirtualLan : BackgroundWorker
    {

        private MethodResult result;				
		public MethodResult Result { get { return this.result; } }

		readonly Address vlanAddress;
		readonly Cookie cookie;

		List<Address> nodeList = new List<Address>();

		public BWDeleteVirtualLan(Address lanAddress, Cookie cookie)
        {
            vlanAddress = lanAddress;
			this.cookie = cookie;
		}		
				
		protected override void OnDoWork(DoWorkEventArgs e)
		{
			nodeList = Statics.IWCF_NC.DeleteVirtualLan(vlanAddress, cookie, out this.result);
        }

		protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
		{
			// An exception, or a call that never set result, is reported as a plain failure with
			// no error detail. In that case nodeList is still the empty list it started with.
			if (e.Error != null || this.result == null)
			{
				EventHandler handler = BwDoneEvent;
				if (handler != null)
					handler(this, new ScenarioEventArgs(nodeList, false, GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess")));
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
					// The first error code's text, translated, follows the generic failure text
					// after a space.
					message = GuiTranslation.Translate("LoadControlDeleteOperationUnSuccess") + " " + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
				}

				handler(this,
					new ScenarioEventArgs(nodeList, this.result.Success, message));
            }
		}
	}
}
