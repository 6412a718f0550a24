/*
 * Turns IGMP snooping wizard data into two display tables. One table has a row per configured
 * card, showing whether snooping is enabled and its mode, report-processing and report-forwarding
 * settings. The other has a row per port, showing its blocking, router-port and leave-mode
 * settings. Both tables come from one IgmpSnoopingWizardDataHandler, and a card that is disabled
 * hides its ports from the port table. Combo settings are shown as text by translating the stored
 * enum value into an index into the IgmpComboItems lists.
 */
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.IGMPSnooping;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class IgmpSnoopingPropertiesControlVM : MonitoringControlVM
    {
        public Monitoring ModuleProperties { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetModulePropsTable(IgmpSnoopingWizardDataHandler handler)
        {
            var coll = new ObservableCollection<ElementPropertyRowTag>();

            // A null card dictionary yields an empty table rather than an exception.
            if (handler.IGMPSnoopingCards != null)
            {
                foreach (var card in handler.IGMPSnoopingCards)
                {
                    var configCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(card.Key);
                    if (configCard == null)
                    {
                        continue;
                    }
                    var parent = configCard.Parent;
                    var row = new ElementPropertyRowTag(configCard, parent)
                    {
                        ElementDisplayName = configCard.GetShortName()
                    };

                    row.AddValue("IgmpEnabled", card.Value.Enabled);
                    // For a disabled card the three mode columns show "-". For an enabled card the
                    // enum value is converted to a list index through the matching combo property,
                    // and the text at that index is shown.
                    row.AddValue("SnoopingMode", card.Value.Enabled ? IgmpComboItems.SnoopingModes[IgmpComboItems.SnoopingModeProperty.TranslateEnumValueToIndex((int)card.Value.IGMPSnoopingMode)] : "-");
                    row.AddValue("ReportProcess", card.Value.Enabled ? IgmpComboItems.ReportProcess[IgmpComboItems.ReportProcessProperty.TranslateEnumValueToIndex((int)card.Value.IGMPSnoopingReportProcessConfigLevel)] : "-");
                    row.AddValue("ReportFwd", card.Value.Enabled ? IgmpComboItems.ReportFwd[IgmpComboItems.ReportFwdProperty.TranslateEnumValueToIndex((int)card.Value.IGMPSnoopingReportFwdOnAllPorts)] : "-");
                    coll.Add(row);
                }
            }

            return coll;
        }

        public Monitoring PortProperties { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetPortPropsTable(IgmpSnoopingWizardDataHandler handler)
        {
            var portProperties = new ObservableCollection<ElementPropertyRowTag>();

            if (handler.IGMPSnoopingPorts != null)
            {
                foreach (var portHash in handler.IGMPSnoopingPorts)
                {
                    // Ports that the model does not know are skipped.
                    var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portHash.Key);
                    if (port == null)
                    {
                        continue;
                    }

                    // A port gets a row when there is no card dictionary, when its load-owning
                    // card has no entry in it, or when that card is enabled; only ports of a
                    // known, disabled card are left out.
                    if (handler.IGMPSnoopingCards == null || !handler.IGMPSnoopingCards.ContainsKey(port.Parent.GetLoadOwner().ElementAddress) || handler.IGMPSnoopingCards[port.Parent.GetLoadOwner().ElementAddress].Enabled)
                    {
                        // The row is placed under the port's grandparent and labelled with the
                        // combined card and port name.
                        var row = new ElementPropertyRowTag(port, port.Parent.Parent)
                        {
                            ElementDisplayName = port.GetCardPortName()
                        };

                        row.AddValue("BlockMulticast", portHash.Value.BlockMulticast);
                        row.AddValue("StaticRouterPort", portHash.Value.StaticRouterPort);
                        row.AddValue("RouterPortLearningDisabled", portHash.Value.RouterPortLearningDisabled);

                        row.AddValue("LeaveModes", IgmpComboItems.LeaveModes[IgmpComboItems.LeaveModeProperty.TranslateEnumValueToIndex((int)portHash.Value.IGMPLeaveMode)]);
                        portProperties.Add(row);
                    }
                }
            }

            return portProperties;
        }

        public IgmpSnoopingPropertiesControlVM(WCFWizardData data, bool performRefresh = true)
        {
            // The as cast gives the handler null when data is not an IgmpSnoopingWizardData.
            IgmpSnoopingWizardDataHandler handler = new IgmpSnoopingWizardDataHandler(data as IgmpSnoopingWizardData);

            ModuleProperties = new Monitoring("ModuleProperties")
            {
                Collection = GetModulePropsTable(handler)
            };
            Tables.Add(ModuleProperties);

            PortProperties = new Monitoring("PortProperties")
            {
                Collection = GetPortPropsTable(handler)
            };
            Tables.Add(PortProperties);

            // Unlike the monitoring view, this view runs CheckFirstTable only together with
            // Refresh.
            if (performRefresh)
            {
                Refresh();
                CheckFirstTable();
            }
        }
    }
}
