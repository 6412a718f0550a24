/*
 * Asks the network monitor for a summary of every measurement on a background thread. On
 * completion it loads each address and summary pair into the model, then raises
 * BWGetAllMeasurementsDone. A failed result stops the run with a message box and no done event.
 * When there is no monitor client, both fields stay null and the run only raises the event.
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
    public class BWGetAllMeasurements : BackgroundWorker
    {
        private readonly Cookie cookie;
        private Dictionary<Address, MeasurementSummary> measList;

        private MethodResult result;

        public event EventHandler BWGetAllMeasurementsDone;

        // Constructor 
        public BWGetAllMeasurements(Cookie cookie)
        {
			this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
			INM_WCF_Client nm = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
			// With no monitor client, result stays unset, and the success check on completion
			// allows for it.
			if (nm != null)
			{
				measList = nm.GetAllMeasurements(cookie, out this.result);
			}
						
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Only a non-null failed result is reported; the message box shows the first error's
            // simple code and its translated text.
            if (this.result != null && !this.result.Success)
            {
                string message = this.result.ErrorCodes[0].SimpleCode.ToString() + "\r\n\r\n" + GuiTranslation.Translate(this.result.ErrorCodes[0].ErrorText.ToString());
                DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }

            // This is null when no monitor client was found or the call threw; in those cases
            // nothing is loaded.
            if(measList != null)
            { 
                foreach (KeyValuePair<Address, MeasurementSummary> kvp in measList)
                {
                    // Each summary is loaded under its own measurement address.
                    Statics.ItsIModel.ModelLoadMeasurementElement(null, kvp.Key, kvp.Value);
                }
            }

            // Raised whenever the failure branch was not taken, even when no measurement was
            // loaded.
            this.OnBWGetAllMeasurementsDone();
        }

        public void OnBWGetAllMeasurementsDone()
        {
            EventHandler handler = this.BWGetAllMeasurementsDone;
            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
