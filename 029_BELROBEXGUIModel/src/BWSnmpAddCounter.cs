/*
 * Background workers for the SNMP northbound counters, each calling the SNMP service only when its
 * client exists. BWGetAllSnmpCounters reads all counters and, on success, replaces the model's
 * counter set and raises BwDoneEvent. On failure it shows a message box with the first error and
 * raises nothing. The add and remove workers send a counter list and always raise BwDoneEvent with
 * the result.
 */
using System.Collections.Generic;
using System.ComponentModel;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BWGetAllSnmpCounters : BackgroundWorker
    {
        private MethodResult result;
        private readonly Cookie cookie;
        /// <summary>
        /// Written on the worker thread and read only after completion, on the success path.
        /// </summary>
        private List<CounterData> counters;

        public event System.EventHandler BwDoneEvent;

        public BWGetAllSnmpCounters(Cookie cookie)
        {
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // If there is no SNMP client, the call is skipped and both counters and result stay
            // null.
            counters = Statics.IWCF_SN?.GetAllCounters(cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // With no result (no SNMP client, or the call threw) there is nothing to apply.
            if (result == null)
                return;
            // Assumes a failed result carries at least one error code; an empty list throws at
            // index 0.
            if (!result.Success)
            {
                // The code and the translated text are separated by one blank line.
                string text = result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText);
                DevExpress.Xpf.Core.DXMessageBox.Show(System.Windows.Application.Current.MainWindow,
                    text, GuiTranslation.Translate("TitleActionFailed"),
                    System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Asterisk);
                return;
            }


            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "SNMP Northbound reports {0} counters", counters.Count);
            // Clearing first makes the service's list replace the model's set rather than add to
            // it.
            Statics.ItsIModel.ClearSnmpNorthboundCounters();
            Statics.ItsIModel.AddSnmpNorthboundCounters(counters);
            
            // The event is raised only on this success path.
            OnBackgroundWorkerDone(result);
        }

        public void OnBackgroundWorkerDone(MethodResult result)
        {
            BwDoneEvent?.Invoke(this, new BWResultEventArgs(result));
        }
    }           

    public class BWAddCountersToSNMPNorthbound : BackgroundWorker
    {
        public event System.EventHandler BwDoneEvent;

        private MethodResult result;
        public MethodResult Result { get { return result; } }


        private readonly List<CounterData> counters;
        private readonly Cookie cookie;

        public BWAddCountersToSNMPNorthbound(List<CounterData> counters, Cookie cookie)
        {
            this.counters = counters;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            // Set before the call so that, with no SNMP client, the event carries this new result
            // rather than null.
            result = new MethodResult();
            Statics.IWCF_SN?.AddCounters(counters, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            BwDoneEvent?.Invoke(this, new BWResultEventArgs(result));
        }
    }

    public class BWRemoveCountersToSNMPNorthbound : BackgroundWorker
    {
        public event System.EventHandler BwDoneEvent;

        private MethodResult result;
        public MethodResult Result { get { return result; } }

        private readonly List<CounterData> counters;
        private readonly Cookie cookie;

        public BWRemoveCountersToSNMPNorthbound(List<CounterData> counters, Cookie cookie)
        {
            this.counters = counters;
            this.cookie = cookie;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            result = new MethodResult();
            // As in the add worker, the fresh result stands when there is no SNMP client.
            Statics.IWCF_SN?.RemoveCounters(counters, cookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            BwDoneEvent?.Invoke(this, new BWResultEventArgs(result));
        }
    }
}
