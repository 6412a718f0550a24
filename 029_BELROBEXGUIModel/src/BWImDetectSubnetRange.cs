/*
 * Asks the inventory manager to detect the subnet range around a chosen IP address and gateway,
 * passing SNMPv2 community or user credentials, on a worker thread. The service returns the range
 * as a string, which is parsed into an address and mask and turned into a DeploymentRange. When
 * that range is valid, its start and mask are kept as strings. On completion, the start, mask and
 * MethodResult are raised in a WizardDetectSubnetRangeEventArgs.
 */
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.InventoryManager.Helpers;

namespace BELROBEX.GUIModel
{
    public class BWImDetectSubnetRange : BackgroundWorker
    {
        public string SelectedIp { get; }
        public string Gateway { get; }

        public event System.EventHandler BwDoneEvent;
        public MethodResult Result => result;

        private MethodResult result;
        private string rangeStart;
        private string rangeMask;

        private readonly Cookie cookie;
        private readonly bool useSNMPv2;
        private readonly string snmpCommunity;
        private readonly string snmpUser;
        private readonly string snmpAuthPassword;
        private readonly string snmpPrivPassword;

        public BWImDetectSubnetRange(string ipAddress, string gateway, 
            bool useSNMPv2, string snmpCommunity, 
            string snmpUser, string snmpAuthPassword,
            string snmpPrivPassword, Cookie cookie)
        {
            // Lets callers use CancelAsync without an exception; OnDoWork does not read
            // CancellationPending, so the service call still runs to its end.
            WorkerSupportsCancellation = true;
            SelectedIp = ipAddress;
            Gateway = gateway;
            this.useSNMPv2 = useSNMPv2;
            this.snmpCommunity = snmpCommunity;
            this.snmpUser = snmpUser;
            this.snmpAuthPassword = snmpAuthPassword;
            this.snmpPrivPassword = snmpPrivPassword;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            string range = Statics.ItsIModel.IWCF_IM.DetectSubnetRange(SelectedIp, Gateway, useSNMPv2,snmpCommunity, snmpUser, snmpAuthPassword, snmpPrivPassword, cookie, out result);
            // A null range or a failed result leaves rangeStart and rangeMask null.
            if (range != null && result.Success)
            {
                // The result is passed by ref so the parser can report a parse failure through it,
                // which the next line checks.
                IPAddressHelper ia = IPAddressHelper.FromString(range, ref result);
                if (result.Success)
                {
                    DeploymentRange deploymentRange = new DeploymentRange(ia.IP, ia.SubnetMask);
                    // If the range is not valid, start and mask stay null even when result reports
                    // success, so handlers need to test them.
                    if (deploymentRange.IsValid)
                    {
                        rangeStart = deploymentRange.IpRangeStart.ToString();
                        rangeMask = deploymentRange.IpRangeMask.ToString();
                    }
                }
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
                // The field this.result is sent; the parameter has the same value when called from
                // completion.
                BwDoneEvent(this, new WizardDetectSubnetRangeEventArgs(rangeStart, rangeMask, this.result));
            }
        }
    }
}
