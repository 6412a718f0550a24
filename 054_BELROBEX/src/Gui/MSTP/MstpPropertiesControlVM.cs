/*
 * Shows configured MSTP settings from wizard data as three tables: the VLAN services of the
 * instance, a bridge priority for each card, and spanning-tree settings for each port. The
 * constructor casts the wizard data to MstpWizardData, wraps it in an MstpDataHandler, and fills
 * and registers the tables in that order. Refresh and then CheckFirstTable run only when
 * performRefresh is set. The created protocol is looked up in the configured model and serves as
 * the location of the service rows.
 */
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELROBEX.GuiRD;
using BELROBEX.Common;

namespace BELROBEX.Gui.MSTP
{
    public class MstpPropertiesControlVM : MonitoringControlVM
    {
        public Monitoring InstanceProperties { get; set; }
        /// <summary>
        /// Lists the selected VLAN services by address; with none selected, a single placeholder
        /// row keyed by the created protocol's address text shows a translated no-VLANs message.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetInstancePropsTable(MstpDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            // Needed in both branches: its address keys the placeholder row and it is the location
            // of each service row.
            Protocol protocol = Statics.ItsIModel.ModelGetConfiguredElement<Protocol>(handler.CreatedProtocol);
            if (handler.SelectedVlanServices.Count == 0)
            {
                var row = new ElementPropertyRowTag(string.Empty, protocol.ElementAddress.ToString());
                row.AddValue("IST", GetInstanceGroupHeader(handler));
                row.AddValue("VlanId", GuiRD.GuiTranslation.Translate("MstpInstancePropertiesNoVlansConfigured", GuiRD.ModuleType.Wizard));
                collection.Add(row);
            }
            else
            {
                foreach (Address serviceAddress in handler.SelectedVlanServices)
                {
                    GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(serviceAddress);
                    WCFWizardData data = service.GetDatahandler(false).WizardData;
                    string defaultVlanIndicator = string.Empty;

                    // Only Ethernet service wizard data yields a default-VLAN indicator; other
                    // service types format the VlanId text with an empty string.
                    if (data is ServiceWizardEthernetWizardData)
                    {
                        defaultVlanIndicator = new DatahandlerServiceWizardEthernet(data).DefaultVlan.ToString();
                    }

                    var row = new ElementPropertyRowTag(service, protocol);
                    row.AddValue("IST", GetInstanceGroupHeader(handler));
                    row.AddValue("VlanId", string.Format(GuiRD.GuiTranslation.Translate("MstpInstancePropertiesVlanIdFormat", GuiRD.ModuleType.Wizard), defaultVlanIndicator));
                    collection.Add(row);
                }
            }
            return collection;
        }

        /// <summary>
        /// Same header pattern as the monitoring view, here filled from the handler's Name and
        /// InstanceId.
        /// </summary>
        private string GetInstanceGroupHeader(MstpDataHandler handler)
        {
            return string.Format(
                GuiRD.GuiTranslation.Translate("MstpInstancePropertiesGroupHeaderFormat", GuiRD.ModuleType.Wizard),
                handler.Name, handler.InstanceId);
        }

        public Monitoring ModuleProperties { get; set; }
        /// <summary>
        /// One row per dictionary entry whose address resolves to a configured card; a null
        /// dictionary yields an empty table.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetModulePropsTable(MstpDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            if (handler.BridgePrioritiesDictionary != null)
            {
                foreach (KeyValuePair<Address, int>priorityKeyValuePair in handler.BridgePrioritiesDictionary)
                {
                    ConfiguredCard card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(priorityKeyValuePair.Key);
                    if (card != null)
                    {
                        IElement location = card.Parent;
                        var row = new ElementPropertyRowTag(card, location);
                        // N0 adds group separators in the current culture, e.g. priority 32768
                        // shows as 32,768 under an English culture.
                        row.AddValue("BridgePriority", priorityKeyValuePair.Value.ToString("N0"));
                        collection.Add(row);
                    }
                }
            }
            return collection;
        }

        public Monitoring PortProperties { get; set; }
        /// <summary>
        /// One row per dictionary entry whose address resolves to a configured port; a null
        /// dictionary yields an empty table. Values are formatted here directly rather than through
        /// property helpers.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetPortPropsTable(MstpDataHandler handler)
        {
            var collection = new ObservableCollection<ElementPropertyRowTag>();
            if (handler.PortPropertiesDictionary != null)
            {
                foreach (KeyValuePair<Address, MstpPortProperties> portPropertyKeyValuePair in handler.PortPropertiesDictionary)
                {
                    Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portPropertyKeyValuePair.Key);
                    if (port != null)
                    {
                        var card = port.Parent.Parent;
                        var row = new ElementPropertyRowTag(port, card);
                        row.ElementDisplayName = port.GetCardPortName();
                        row.AddValue("PathCost", portPropertyKeyValuePair.Value.PathCost.ToString());
                        row.AddValue("Priority", portPropertyKeyValuePair.Value.PortPriority.ToString());
                        // The link type value is appended to "MstpLinkType" to form the
                        // translation key, so each link type value needs its own translation
                        // entry.
                        row.AddValue("LinkType", GuiRD.GuiTranslation.Translate("MstpLinkType" + portPropertyKeyValuePair.Value.LinkType, GuiRD.ModuleType.Wizard));
                        row.AddValue("PortFast", portPropertyKeyValuePair.Value.PortFast);
                        row.AddValue("RootGuard", portPropertyKeyValuePair.Value.RootGuard);
                        row.AddValue("BPDUGuard", portPropertyKeyValuePair.Value.BpduGuard);
                        row.AddValue("BPDUTransmit", portPropertyKeyValuePair.Value.BpduTransmit);
                        row.AddValue("BPDUReceive", portPropertyKeyValuePair.Value.BpduReceive);
                        // Divided by 100 before display, e.g. 200 shows as 2.
                        row.AddValue("HelloTime", (portPropertyKeyValuePair.Value.HelloTime / 100).ToString());
                        collection.Add(row);
                    }
                }
            }
            return collection;
        }

        public MstpPropertiesControlVM(WCFWizardData data, bool performRefresh = true)
        {
            // The as cast gives null for data that is not MstpWizardData, and that null is passed
            // to the handler.
            var handler = new MstpDataHandler(data as MstpWizardData);

            InstanceProperties = new Monitoring("InstanceProperties") { Collection = GetInstancePropsTable(handler) };
            Tables.Add(InstanceProperties);
            ModuleProperties = new Monitoring("ModuleProperties") { Collection = GetModulePropsTable(handler) };
            Tables.Add(ModuleProperties);
            PortProperties = new Monitoring("PortProperties") { Collection = GetPortPropsTable(handler) };
            Tables.Add(PortProperties);
            // When performRefresh is false, both calls are skipped and the tables stay filled but
            // unrefreshed.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }
    }
}
