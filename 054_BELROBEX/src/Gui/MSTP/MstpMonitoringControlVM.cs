/*
 * Builds a three-table monitoring view of one MSTP instance from monitoring data: one row per VLAN
 * service of the instance (or a placeholder row when there are none), one row per module card
 * found in the configured model, and one row per port found there. The constructor wraps the data
 * in a handler, fills each table from it in turn and adds it to Tables, then optionally refreshes
 * and finally calls CheckFirstTable. Instance id 0 switches the root-address column header and
 * turns on display of the CST root address.
 */
using System.Collections.ObjectModel;
using System.Linq;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.MSTP
{
    public class MstpMonitoringControlVM : MonitoringControlVM
    {
        /// <summary>
        /// Copied from the handler at construction so the two properties below can tell instance 0
        /// from other instances after the handler is gone.
        /// </summary>
        private readonly int instanceId;

        public Monitoring InstanceProperties { get; set; }
        public Monitoring ModuleProperties { get; set; }
        public Monitoring PortProperties { get; set; }

        /// <summary>
        /// Instance 0 gets the IST variant of the bridge-role column header; every other id gets
        /// the plain one.
        /// </summary>
        public string RootAddressColumnHeader
        {
            get
            {
                return instanceId == 0
                    ? GuiTranslation.Translate("MstpModuleBridgeRoleISTColumnHeader", ModuleType.MainApp)
                    : GuiTranslation.Translate("MstpModuleBridgeRoleColumnHeader", ModuleType.MainApp);
            }
        }

        /// <summary>
        /// True only for instance 0, matching the IST header choice above.
        /// </summary>
        public bool DisplayCSTRootAddress
        {
            get
            {
                return instanceId == 0;
            }
        }

        /// <summary>
        /// Looks each VLAN service up in the configured model by address; every row carries the
        /// same group header built from the instance name and id.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetInstancePropertiesTable(MstpMonitoringDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            // With no VLAN services, a single row keyed by the protocol address text shows a
            // translated no-VLANs message, so the table is never empty.
            if (!handler.VlanServices.Any())
            {
                var row = new ElementPropertyRowTag(string.Empty, handler.ProtocolAddress.ToString());
                row.AddValue("IST", GetInstanceGroupHeader(handler));
                row.AddValue("VlanId", GuiTranslation.Translate("MstpInstancePropertiesNoVlansConfigured", ModuleType.Wizard));
                collection.Add(row);
            }
            else
            {
                foreach (Address serviceAddress in handler.VlanServices.Select(s => s.VlanServiceAddress))
                {
                    GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(serviceAddress);
                    WCFWizardData data = service.GetDatahandler(false).WizardData;

                    // Stays empty unless the service's wizard data is Ethernet data, in which case
                    // the DefaultVlan value from an Ethernet data handler is formatted into the
                    // VlanId text.
                    string defaultVlanIndicator = string.Empty;
                    if (data is ServiceWizardEthernetWizardData)
                    {
                        defaultVlanIndicator = new DatahandlerServiceWizardEthernet(data).DefaultVlan.ToString();
                    }

                    // The location here is a null string, whereas the placeholder row above uses
                    // the protocol address.
                    var row = new ElementPropertyRowTag(service, (string)null);
                    row.AddValue("IST", GetInstanceGroupHeader(handler));
                    row.AddValue("VlanId", string.Format(GuiTranslation.Translate("MstpInstancePropertiesVlanIdFormat", ModuleType.Wizard), defaultVlanIndicator));
                    collection.Add(row);
                }
            }
            return collection;
        }

        /// <summary>
        /// The translated pattern receives the instance name as argument 0 and the instance id as
        /// argument 1.
        /// </summary>
        private string GetInstanceGroupHeader(MstpMonitoringDataHandler handler)
        {
            return string.Format(
                GuiTranslation.Translate("MstpInstancePropertiesGroupHeaderFormat", ModuleType.Wizard),
                handler.InstanceName, handler.InstanceId);
        }

        /// <summary>
        /// One row per module whose card address resolves to a configured card; other modules are
        /// skipped. Each row sits under the card's parent, and each raw property goes through
        /// GetIntProperty or GetStringProperty according to its type.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetCardPropertiesTable(MstpMonitoringDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            foreach (MstpMonitoringDataModule module in handler.Modules)
            {
                ConfiguredCard card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(module.CardAddress);
                if (card != null)
                {
                    var row = new ElementPropertyRowTag(card, card.Parent);
                    row.AddProperty("ForwardTime", GetIntProperty(module.ForwardTimeProp));
                    row.AddProperty("MaxAging", GetIntProperty(module.MaxAgingProp));
                    row.AddProperty("Region", GetStringProperty(module.RegionProp));
                    row.AddProperty("Revision", GetIntProperty(module.RevisionProp));
                    row.AddProperty("BridgePriority", GetIntProperty(module.BridgePrioProp));
                    row.AddProperty("MacAddress", GetStringProperty(module.MacAddressProp));
                    row.AddProperty("CSTRootAddress", GetStringProperty(module.CSTRootAddressProp));
                    row.AddProperty("BridgeRole", GetStringProperty(module.BridgeRoleProp));
                    collection.Add(row);
                }
            }
            return collection;
        }

        /// <summary>
        /// One row per monitored port that resolves to a configured port; the port's grandparent is
        /// used as the row's card, and the card-port name is shown.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetPortPropertiesTable(MstpMonitoringDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            foreach (MstpMonitoringDataPort port in handler.Ports)
            {
                Port configPort = Statics.ItsIModel.ModelGetConfiguredElement<Port>(port.PortAddress);
                if (configPort != null)
                {
                    var card = configPort.Parent.Parent;
                    var row = new ElementPropertyRowTag(configPort, card);
                    row.ElementDisplayName = configPort.GetCardPortName();
                    row.AddProperty("State", GetIntProperty(port.PortStateProp));
                    row.AddProperty("Role", GetIntProperty(port.PortRoleProp));
                    row.AddProperty("PathCost", GetIntProperty(port.PortPathCostProp));
                    row.AddProperty("Priority", GetIntProperty(port.PortPriorityProp));
                    row.AddProperty("LinkType", GetIntProperty(port.PortLinkTypeProp));
                    row.AddProperty("RootGuard", GetIntProperty(port.PortRootGuardProp));
                    row.AddProperty("PortFast", GetIntProperty(port.PortFastprop));
                    row.AddProperty("BPDUGuard", GetIntProperty(port.PortBpduGuardProp));
                    row.AddProperty("BPDUTransmit", GetIntProperty(port.PortBpduTransmitProp));
                    row.AddProperty("BPDUReceive", GetIntProperty(port.PortBpduReceiveProp));
                    row.AddProperty("HelloTime", GetIntProperty(port.PortHelloTimeprop));
                    collection.Add(row);
                }
            }
            return collection;
        }

        /// <summary>
        /// Tables are added in the order instance, module, port. When performRefresh is false,
        /// Refresh is skipped but CheckFirstTable still runs.
        /// </summary>
        public MstpMonitoringControlVM(MstpMonitoringData data, bool performRefresh = true)
        {
            var handler = new MstpMonitoringDataHandler(data);

            instanceId = handler.InstanceId;

            InstanceProperties = new Monitoring("MSTP Instances") { Collection = GetInstancePropertiesTable(handler) };
            Tables.Add(InstanceProperties);

            ModuleProperties = new Monitoring("MSTP Modules") { Collection = GetCardPropertiesTable(handler) };
            Tables.Add(ModuleProperties);

            PortProperties = new Monitoring("Port properties") { Collection = GetPortPropertiesTable(handler) };
            Tables.Add(PortProperties);

            if (performRefresh)
            {
                Refresh();
            }

            CheckFirstTable();
        }
    }
}
