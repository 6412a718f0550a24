/*
 * Creates an entry point through the inventory service on a background thread, passing its name,
 * address, gateway, address range and SNMP settings. It then raises BwDoneEvent with a
 * BWResultEventArgs holding the call's result. The constructor only stores its arguments; the
 * service call happens when the worker runs, and the outcome reaches subscribers only through the
 * event.
 */
using System;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWImCreateEntryPoint : BackgroundWorker
    {

        private MethodResult result;
        public MethodResult Result { get { return this.result; } }

		private Cookie cookie;
        private readonly string name;
        private readonly string ip;
        private readonly string gateway;
        private readonly string rangeStart;
        private readonly string rangeMask;
        private readonly bool useSNMPv2;    // always false
        private readonly string snmpCommunity;
        private readonly string snmpUser;
        private readonly string snmpAuthPassword;
        private readonly string snmpPrivPassword;

        /// <summary>
        /// The SNMP community, user and passwords are stored as given and passed on unchanged. The
        /// SNMPv2 flag is not a parameter and is fixed here.
        /// </summary>
        public BWImCreateEntryPoint(string name, string ip, string gateway, string rangeStart, string rangeMask, string snmpCommunity, string snmpUser, string snmpAuthPassword, string snmpPrivPassword, Cookie cookie)
        {
			this.cookie = cookie;
            this.name = name;
            this.ip = ip;
            this.gateway = gateway;
            this.rangeStart = rangeStart;
            this.rangeMask = rangeMask;
            this.useSNMPv2 = false;
            this.snmpCommunity = snmpCommunity;
            this.snmpUser = snmpUser;
            this.snmpAuthPassword = snmpAuthPassword;
            this.snmpPrivPassword = snmpPrivPassword;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                // Made only when an inventory client exists. It uses Statics.UserCookie and fills
                // result through the out parameter.
                Statics.ItsIModel.IWCF_IM.CreateEntryPoint(this.name, this.ip, this.gateway, this.rangeStart, this.rangeMask, this.useSNMPv2, this.snmpCommunity, this.snmpUser, this.snmpAuthPassword, this.snmpPrivPassword, Statics.UserCookie, out this.result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // The event fires in every case. Its result is still null when no client existed or
            // the call threw, because e.Error is not examined.
            this.OnBackgroundWorkerDone(this.result, this.name);
        }

        public event EventHandler BwDoneEvent;

        public void OnBackgroundWorkerDone(MethodResult result, String name)
        {
            EventHandler handler = this.BwDoneEvent;
            if (handler != null)
            {
                handler(this, new BWResultEventArgs(this.result));
            }
        }
    }
}
