/*
 * Builds a connection monitoring view model and keeps two lists derived from the user's choices in
 * it: the LSP IDs currently passive and the ring ports currently blocked. The constructor creates
 * the view model, fills both lists once, then subscribes to the change events of every ELPS status
 * property and ring port status property in the view model's dictionaries. Each change event
 * rebuilds the matching list and then runs RefreshGraphCommand when a consumer has set it, so a
 * graph view can redraw from the updated lists. RemovePropertyHandlers undoes the subscriptions,
 * and RefreshPropertyCommand forwards to the view model's own refresh.
 */
using System.Collections.Generic;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.Gui.WizardConnection
{
    public class ConnectionMonitor : IConnectionMonitor, IElementMonitor
    {
        private ConnectionMonitoringControlVM monitorBaseControl;
        private ICommand refreshPropertyCommand;

        /// <summary>
        /// Each list is kept as the same instance and is cleared and refilled in place, so code
        /// holding the reference returned by the property sees later updates.
        /// </summary>
        private List<int> passiveLspIdList = new List<int>();
        private List<Port> ringBlockedPortList = new List<Port>();


        public ConnectionMonitor(RingConnectionMonitoringData data, IElement element)
        {
            monitorBaseControl = new ConnectionMonitoringControlVM(data, element);
            // Runs before RefreshGraphCommand can be set, so the initial lists are built without
            // redrawing the graph.
            GetPassiveLspList();
            // The handlers attach only to properties present in the dictionaries now, because the
            // view model fills both dictionaries while building its tables in its constructor.
            GetRingBlockedPortList();
            foreach (var protectionProperty in monitorBaseControl.ProtectionProperties)
            {
                // The handler rebuilds the whole passive list on any PropertyChanged raised by
                // this content, not only on a change of the selected item.
                protectionProperty.Value.GuiBaseContent.PropertyChanged += ProtectionPropertyChanged;
            }

            foreach (var property in monitorBaseControl.RingProtectionProperties)
            {
                property.Value.GuiBaseContent.PropertyChanged += RingProtectionPropertyChanged;
            }
        }

        /// <summary>
        /// This method removes the handlers which handle IPropertyGui event, so that they would be garbage collected.
        /// </summary>
        public void RemovePropertyHandlers()
        {
            foreach (var protectionProperty in monitorBaseControl.ProtectionProperties)
            {
                protectionProperty.Value.GuiBaseContent.PropertyChanged -= ProtectionPropertyChanged;
            }

            foreach (var property in monitorBaseControl.RingProtectionProperties)
            {
                property.Value.GuiBaseContent.PropertyChanged -= RingProtectionPropertyChanged;
            }
        }

        public BaseControl MonitorBaseControl
        {
            get { return monitorBaseControl; }
        }

        public List<int> PassiveLspIdList
        {
            get { return passiveLspIdList; }
        }

        public List<Port> RingBlockedPortList
        {
            get { return ringBlockedPortList; }
        }

        /// <summary>
        /// Left null until a consumer assigns it; while null, list rebuilds still happen but
        /// nothing is redrawn.
        /// </summary>
        public ICommand RefreshGraphCommand { get; set; }
        public ICommand RefreshPropertyCommand
        {
            get
            {
                // Created on first access and cached, so every binding gets the same command
                // instance.
                return refreshPropertyCommand ??
                       (refreshPropertyCommand =
                           new RelayCommand(() =>
                           {
                               RefreshProperties();
                           }));
            }
        }

        private void RefreshProperties()
        {
            // Delegates to the view model's command with a null parameter; this class adds no
            // refresh logic of its own.
            monitorBaseControl.RefreshCommand.Execute(null);
        }

        private void RingProtectionPropertyChanged(object sender, System.EventArgs e)
        {
            GetRingBlockedPortList();
        }

        private void ProtectionPropertyChanged(object sender, System.EventArgs e)
        {
            GetPassiveLspList();
        }

        /// <summary>
        /// Maps each ring port's status selection to blocked or not: index 0 adds the port, and any
        /// other index leaves it out.
        /// </summary>
        private void GetRingBlockedPortList()
        {
            ringBlockedPortList.Clear();
            foreach (var protection in monitorBaseControl.RingProtectionProperties)
            {
                //If selected item is blocking, add port name to List.
                if (protection.Value.GuiBaseContent.SelectedVisibleItemsIndex == 0)
                {
                    ringBlockedPortList.Add(protection.Key);
                }
            }
            if (RefreshGraphCommand != null)
            {
                RefreshGraphCommand.Execute(null);
            }
        }

        /// <summary>
        /// Maps each ELPS status selection to the LSP that is passive: index 1 selects the
        /// protected LSP, index 2 selects the entry's own LSP, and any other index adds nothing.
        /// </summary>
        private void GetPassiveLspList()
        {
            passiveLspIdList.Clear();
            foreach (var protection in monitorBaseControl.ProtectionProperties)
            {
                // -1 marks "no passive LSP" for this entry; e.g. index 0 leaves lspId at -1, so
                // nothing is added.
                int lspId = -1;
                //If selected item is "Working", the main LSP is Passive
                if (protection.Value.GuiBaseContent.SelectedVisibleItemsIndex == 1)
                {
                    lspId = protection.Key.ProtectedLspId;
                }
                //If selected item is "Protection",the bypass is in passive state
                else if (protection.Value.GuiBaseContent.SelectedVisibleItemsIndex == 2)
                {
                    lspId = protection.Key.Lspid;
                }

                if (lspId != -1)
                {
                    passiveLspIdList.Add(lspId);
                }
            }
            if (RefreshGraphCommand != null)
            {
                RefreshGraphCommand.Execute(null);
            }
        }
    }
}
