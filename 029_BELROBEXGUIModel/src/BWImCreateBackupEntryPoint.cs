/*
 * Creates a backup entry point, linked by name to a primary end point, through the inventory
 * service on a background thread. It then raises BwDoneEvent with a BWResultEventArgs holding the
 * call's result.
 */
using System;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWImCreateBackupEntryPoint : BackgroundWorker
    {

        private MethodResult result;
        public MethodResult Result { get { return this.result; } }
        
		private Cookie cookie;
        private readonly string name;
        private readonly string ip;
        private readonly string gateway;
        private readonly string primaryEndPointName;

        public BWImCreateBackupEntryPoint(string name, string ip, string gateway, string primaryEndPointName, Cookie cookie)
        {

			this.cookie = cookie;
            this.name = name;
            this.ip = ip;
            this.gateway = gateway;
            this.primaryEndPointName = primaryEndPointName;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            if (Statics.ItsIModel.IWCF_IM != null)
            {
                // Skipped when there is no inventory client. The call passes Statics.UserCookie
                // and writes result directly through the out parameter.
                Statics.ItsIModel.IWCF_IM.CreateBackupEntryPoint(this.name, this.ip, this.gateway, this.primaryEndPointName, Statics.UserCookie, out this.result);
            }
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Completion always raises the event, with a null result if no client existed or the
            // call threw. The name argument does not reach the event args.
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
