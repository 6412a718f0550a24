/*
 * Builds the IGMP snooping monitoring view from one IgmpSnoopingMonitoringData. A single handler
 * wraps the data and feeds three steps: filling two Monitoring tables that are added to Tables,
 * and registering each module's router-port and blocked-port list properties for refresh. Modules
 * and forwarding entries whose card or port the configured model cannot resolve produce no row.
 * Only after the tables and properties are registered does the constructor optionally call
 * Refresh, and it calls CheckFirstTable in both cases.
 */
using System.Collections.ObjectModel;
using BELROBEX.EvveLia;
using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.IGMPSnooping;

namespace BELROBEX.Gui.WizardIgmpSnooping
{
    public class IgmpSnoopingMonitoringControlVM : MonitoringControlVM
    {
        public Monitoring ModuleProperties { get; set; }

        /// <summary>
        /// Builds one row per module whose card address resolves to a configured card, labelled
        /// with the card and its parent. Each row gets eight receive counters, then ten transmit,
        /// join, group and drop counters, each under a fixed column key.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetCardPropertiesTable(IgmpSnoopingMonitoringDataHandler handler)
        {
            var coll = new ObservableCollection<ElementPropertyRowTag>();

            foreach (IgmpSnoopingMonitoringDataModule dataModule in handler.Modules)
            {
                var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(dataModule.CardAddress);
                // Modules with an unknown card are dropped without notice, so the table can hold
                // fewer rows than handler.Modules has entries.
                if (card == null)
                {
                    continue;
                }
                var row = new ElementPropertyRowTag(card, card.Parent);

                row.AddProperty("RxGenQry", GetUintProperty(dataModule.RxGenQryProp));
                row.AddProperty("RxGrpQry", GetUintProperty(dataModule.RxGrpQryProp));
                row.AddProperty("RxGrpSrcQry", GetUintProperty(dataModule.RxGrpSrcQryProp));
                row.AddProperty("RxAsmReps", GetUintProperty(dataModule.RxAsmRepsProp));
                row.AddProperty("RxSsmReps", GetUintProperty(dataModule.RxSsmRepProp));
                row.AddProperty("RxSsmAllowMsgs", GetUintProperty(dataModule.RxSsmAllowMsgsProp));
                row.AddProperty("RxSsmBlockMsgs", GetUintProperty(dataModule.RxSsmBlockMsgsProp));
                row.AddProperty("RxAsmLeaves", GetUintProperty(dataModule.RxAsmLeavesProp));
                
                row.AddProperty("TxGenQry", GetUintProperty(dataModule.TxGenQryProp));
                row.AddProperty("TxGrpQry", GetUintProperty(dataModule.TxGrpQryProp));
                row.AddProperty("TxGrpSrcQry", GetUintProperty(dataModule.TxGrpSrcQryProp));
                row.AddProperty("TxAsmReps", GetUintProperty(dataModule.TxAsmRepProp));
                row.AddProperty("TxSsmReps", GetUintProperty(dataModule.TxSsmRepsProp));
                row.AddProperty("TxAsmLeaves", GetUintProperty(dataModule.TxAsmLeavesProp));
                row.AddProperty("UnsuccessJoins", GetUintProperty(dataModule.UnsuccessJoinsProp));
                row.AddProperty("ActiveJoins", GetUintProperty(dataModule.ActiveJoinsProp));
                row.AddProperty("ActiveGroups", GetUintProperty(dataModule.ActiveGroupsProp));
                row.AddProperty("DroppedPkgs", GetUintProperty(dataModule.DroppedPkgsProp));
                coll.Add(row);
            }

            return coll;
        }

        public Monitoring MulticastFwdEntries { get; set; }

        private ObservableCollection<ElementPropertyRowTag> GetMulticastFwdEntryTable(IgmpSnoopingMonitoringDataHandler handler)
        {
            ObservableCollection<ElementPropertyRowTag> multicasts = new ObservableCollection<ElementPropertyRowTag>();

            foreach (IgmpSnoopingMonitoringMulticastData data in handler.MultiCastForwardEntries)
            {
                ElementPropertyRowTag row;

                // An entry without a port address still gets a row, with an empty label, whereas
                // an entry whose port address does not resolve is skipped.
                if (data.PortAddress == null)
                {
                    row = new ElementPropertyRowTag(string.Empty);
                }
                else
                {
                    var port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(data.PortAddress);
                    if (port == null)
                    {
                        continue;
                    }
                    row = new ElementPropertyRowTag(port);
                }
                // VlanId is converted to text; the source and group addresses are added as they
                // are.
                row.AddValue("VlanId", data.VlanId.ToString());
                row.AddValue("SourceAddress", data.SourceAddress);
                row.AddValue("GroupAddress", data.GroupAddress);
                multicasts.Add(row);
            }
            return multicasts;
        }

        /// <summary>
        /// Uses the same card filter as GetCardPropertiesTable, so list properties are registered
        /// only for modules that also have a row in the module table.
        /// </summary>
        private void AddGraphPropertiesToPropertyListForRefresh(IgmpSnoopingMonitoringDataHandler handler)
        {
            foreach (IgmpSnoopingMonitoringDataModule dataModule in handler.Modules)
            {
                var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(dataModule.CardAddress);
                if (card == null)
                {
                    continue;
                }

                AddProperty(dataModule.RouterPortListProp);
                AddProperty(dataModule.BlockedPortListProp);

            }
        }

        public IgmpSnoopingMonitoringControlVM(IgmpSnoopingMonitoringData data, bool performRefresh = true)
        {
            IgmpSnoopingMonitoringDataHandler IgmpSnoopingHelper = new IgmpSnoopingMonitoringDataHandler(data);
            ModuleProperties = new Monitoring("IGMP Snooping Modules")
            {
                Collection = GetCardPropertiesTable(IgmpSnoopingHelper)
            };
            Tables.Add(ModuleProperties);

            MulticastFwdEntries = new Monitoring("IGMP Snooping Multicast Fwd Entries")
            {
                Collection = GetMulticastFwdEntryTable(IgmpSnoopingHelper)
            };
            Tables.Add(MulticastFwdEntries);

            AddGraphPropertiesToPropertyListForRefresh(IgmpSnoopingHelper);

            // With false, no Refresh runs here; CheckFirstTable below still runs.
            if (performRefresh)
            {
                Refresh();
            }
            CheckFirstTable();
        }
    }
}
