/*
 * Fetches every configured connection address from the network-configurator service on a
 * background thread. On completion it loads each external LAN connection into the model according
 * to its subtype, then raises GetAllConnectionsDone. An exception or a failed result is shown to
 * the user in a message box and ends the run without raising the done event.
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
	public class BWGetAllConnections : BackgroundWorker
	{
		readonly Cookie cookie;
		List<Address> connectionList;

		MethodResult result;				

		public event EventHandler GetAllConnectionsDone;

		// Constructor 
        public BWGetAllConnections(Cookie cookie)
		{

			this.cookie = cookie;
		}

		protected override void OnDoWork(DoWorkEventArgs e)
		{			
            // The returned sequence is copied into a new list. A null return would throw here and
            // surface as e.Error on completion.
            connectionList = new List<Address>(Statics.IWCF_NC.GetAllConnections(cookie, out this.result));
		}

		protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
		{
			if (e.Error != null)
			{
				// The exception text is shown as-is under the translated failed-action title.
				DXMessageBox.Show(Application.Current.MainWindow, e.Error.Message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}
			if (!this.result.Success)
			{
                // The message is the first error's simple code, a blank line, then that error's
                // translated text.
                string message = this.result.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(this.result.ErrorCodes[0].ErrorText.ToString());
				DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed") , MessageBoxButton.OK, MessageBoxImage.Information);
				return;
			}

			Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Network Configurator reports {0} configured connections", connectionList.Count.ToString());
			// Addresses that are not external LAN addresses are skipped. So are those whose
			// subtype is not ELAN, TUNNEL or SLAN.
			foreach (Address connectionAddress in connectionList)
			{
				if (connectionAddress.AddressType == AddressType.ExternalLanAddress)
                {
                    if (connectionAddress.AddressSubtype == AddressSubtypes.ELAN)
                    {
						Statics.ItsIModel.ModelLoadElanElement(connectionAddress);
					}
					else if (connectionAddress.AddressSubtype == AddressSubtypes.TUNNEL)
					{
						Statics.ItsIModel.ModelLoadConnectionElement(connectionAddress);
					}
					else if (connectionAddress.AddressSubtype == AddressSubtypes.SLAN)
					{
						Statics.ItsIModel.ModelLoadSlanElement(connectionAddress);
					}
				}
			}
			// Reached only after every address has been handled, so subscribers see all loaded
			// connections.
			this.OnGetAllConnectionsDone();
		}

		public void OnGetAllConnectionsDone()
		{
			EventHandler handler = this.GetAllConnectionsDone;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}
	}
}
