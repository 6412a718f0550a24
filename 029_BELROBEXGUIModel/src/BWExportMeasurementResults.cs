/*
 * Exports the results of one measurement through the network monitor service, on a worker thread.
 * The service returns the export as a byte array. On completion, that array is sent with the
 * measurement address and the MethodResult in a MeasurementResultsExportEventArgs.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public class BWExportMeasurementResults : BackgroundWorker
    {
        private readonly Address measurementAddress;
        private readonly List<Address> measurementResultAddresses = new List<Address>();
        private byte[] outStream;
        private MethodResult result;

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result { get { return result; } }

        public BWExportMeasurementResults(Address measurementAddress, List<Address> measurementResultAddresses)
        {
            this.measurementAddress = measurementAddress;
            this.measurementResultAddresses = measurementResultAddresses;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Without a client nothing is called, and the event carries null for both the bytes
            // and the result.
            INM_WCF_Client nmWcfInterface = Statics.ItsIModel.GetNetworkMonitorWCF(-1);
            if (nmWcfInterface != null)
            {
                outStream = nmWcfInterface.ExportMeasurementResults(measurementAddress, measurementResultAddresses, Statics.UserCookie, out result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            if (BwDoneEvent != null)
            {
                // The measurement address goes back with the bytes so the handler knows which
                // export finished.
                BwDoneEvent(this, new MeasurementResultsExportEventArgs(measurementAddress, outStream, result));
            }
        }
    }
}
