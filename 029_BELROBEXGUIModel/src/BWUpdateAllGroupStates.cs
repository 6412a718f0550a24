/*
 * Fetches every group's state from one network monitor on a worker thread and, on completion,
 * copies each group's connection and alarm state into the matching group node of the model.
 * OnDoWork fills groupDataList and result. OnRunWorkerCompleted either shows the first error in a
 * message box or applies the entries and then raises UpdateAllGroupStatesDone, which therefore
 * fires only after a successful fetch.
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
    // ReSharper disable once InconsistentNaming
    public class BWUpdateAllGroupStates : BackgroundWorker
    {
        /// <summary>
        /// The -1 default is always replaced by the constructor's argument.
        /// </summary>
        private int nmId = -1;
        private MethodResult result;

        private List<GroupData> groupDataList;
        public event EventHandler UpdateAllGroupStatesDone;

        public BWUpdateAllGroupStates(int nmId)
        {
            this.nmId = nmId;
        }

        protected override void OnDoWork(DoWorkEventArgs e)
        {
            var wcf = Statics.ItsIModel.GetNetworkMonitorWCF(nmId);
            if (wcf != null)
                this.groupDataList = wcf.GetAllGroups(Statics.UserCookie, out result);
        }

        protected override void OnRunWorkerCompleted(RunWorkerCompletedEventArgs e)
        {
            // Nothing is shown if the monitor connection was missing or the call threw, because
            // result is then never assigned.
            if (result == null)
                return;
            if (!result.Success)
            {
                // Message layout: the first error's simple code, a blank line, then its translated
                // text.
                string message = result.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ErrorCodes[0].ErrorText.ToString());
                DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
            }
            else
            {
                foreach (var groupData in this.groupDataList)
                {
                    // Groups are looked up in the model by address; a group the model doesn't know
                    // is logged at information level and skipped, and the loop goes on.
                    var group = Statics.ItsIModel.ModelGetConfiguredElement<GroupNode>(groupData.GroupAddress);
                    if (group != null)
                    {
                        // Both states go through the same UpdateElementProperty call as measured
                        // properties, connection state first.
                        group.UpdateElementProperty(groupData.ConnectionState, ChangedPropertyType.eMeasuredProperty);
                        group.UpdateElementProperty(groupData.AlarmState, ChangedPropertyType.eMeasuredProperty);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Information, "BWUpdateAllGroupStates, group {0} not found", groupData.GroupAddress);
                    }
                }
                OnUpdateAllGroupStatesDone();
            }
        }

        public void OnUpdateAllGroupStatesDone()
        {
            EventHandler handler = UpdateAllGroupStatesDone;

            if (handler != null)
            {
                handler(this, EventArgs.Empty);
            }
        }
    }
}
