/*
 * Builds two read-only IGMP monitoring tables from a monitoring data snapshot: the configured IGMP
 * settings of each card, and the counters of each card. The constructor wraps the data in one
 * handler and passes it to both table builders. Each builder walks the handler's cards, looks up
 * each configured card in the global model by its address, and adds one row for each card it
 * finds. The properties table goes into Tables before the statistics table, so it is the first
 * entry when CheckFirstTable runs.
 */
using System.Collections.ObjectModel;

using BELROBEX.EvveLia.ViewModel.UserControls;
using BELROBEX.EvveLia;
using BELROBEX.NetworkConfigurator;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardIgmp
{
    public class IgmpMonitoringControlVM : MonitoringControlVM
    {
        #region Monitoring Attributes

        #region CARD STATICS

        public Monitoring CardStatics { get; set; }

        /// <summary>
        /// Returns one row for each card that the global model resolves. Cards whose address gives
        /// null are skipped, so the table can have fewer rows than the handler has cards, and an
        /// empty card list gives an empty table. Each row holds five received-side counters and
        /// three sent-side counters, all read as unsigned values.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetIgmpCardStaticsTable(IgmpMonitoringDataHandler handler)
        {
            var result = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var card in handler.Cards)
            {
                var cardObject = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(card.CardAddress);
                if (cardObject != null)
                {
                    // The row is built from the card and its parent element, so each statistics
                    // row is tied to one configured card.
                    var tag = new ElementPropertyRowTag(cardObject, cardObject.Parent);
                    //Query Statics
                    tag.AddProperty("IgmpMonitoringRxGenQry", GetUintProperty(card.RxGenQueriesTableProp));
                    tag.AddProperty("IgmpMonitoringRxGrpQry", GetUintProperty(card.RxGrpQueriesTableProp));
                    tag.AddProperty("IgmpMonitoringRxGrpSrcQry", GetUintProperty(card.RxGrpAndSrcQueriesTableProp));
                    tag.AddProperty("IgmpMonitoringRxV1V2Qry", GetUintProperty(card.Rxv1v2QueriesTableProp));
                    tag.AddProperty("IgmpMonitoringRxV3Reports", GetUintProperty(card.Rxv3ReportsTableProp));

                    tag.AddProperty("IgmpMonitoringTxGenQry", GetUintProperty(card.TxGenQueriesTableProp));
                    tag.AddProperty("IgmpMonitoringTxGrpQry", GetUintProperty(card.TxGrpQueriesTableProp));
                    tag.AddProperty("IgmpMonitoringTxGrpSrcQry", GetUintProperty(card.TxGrpAndSrcQueriesTableProp));
                    result.Add(tag);
                }
            }

            return result;
        }
        #endregion

        #region IgmpProperties

        public Monitoring IgmpProperties { get; set; }

        /// <summary>
        /// Walks the cards the same way as the statistics table, but each row holds the IGMP
        /// settings of one card. The leave status is read as a signed integer, and the other five
        /// values are read as unsigned.
        /// </summary>
        private ObservableCollection<ElementPropertyRowTag> GetIgmpPropertiesTable(IgmpMonitoringDataHandler handler)
        {
            var result = new ObservableCollection<ElementPropertyRowTag>();

            foreach (var card in handler.Cards)
            {
                var cardObject = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(card.CardAddress);
                if (cardObject != null)
                {
                    var tag = new ElementPropertyRowTag(cardObject, cardObject.Parent);
                    tag.AddProperty("IgmpMonitoringLeaveStatus", GetIntProperty(card.FastLeaveStatusTableProp));
                    tag.AddProperty("IgmpMonitoringGrpSpecificQryInterval", GetUintProperty(card.LastMembQueryIntvlTableProp));
                    tag.AddProperty("IgmpMonitoringQryInterval", GetUintProperty(card.QueryIntervalTableProp));
                    tag.AddProperty("IgmpMonitoringMaxResponseTime", GetUintProperty(card.QueryMaxResponseTimeTableProp));
                    tag.AddProperty("IgmpMonitoringRobustness", GetUintProperty(card.RobustnessIntvlTableProp));
                    tag.AddProperty("IgmpMonitoringIgmpVersion", GetUintProperty(card.VersionTableProp));
                    result.Add(tag);
                }
            }

            return result;
        }

        #endregion

        #endregion
        /// <summary>
        /// With performRefresh false, the tables are built without the Refresh call.
        /// CheckFirstTable runs in both cases.
        /// </summary>
        public IgmpMonitoringControlVM(IgmpMonitoringData data, bool performRefresh = true)
        {
            var handler = new IgmpMonitoringDataHandler(data);
            IgmpProperties = new Monitoring("IGMP Properties") { Collection = GetIgmpPropertiesTable(handler) };
            Tables.Add(IgmpProperties);

            // The statistics table is added second and sits after the properties table in Tables.
            CardStatics = new Monitoring("Module Statistics") { Collection = GetIgmpCardStaticsTable(handler) };
            Tables.Add(CardStatics);


            if (performRefresh)
            {
                Refresh();
            }

            CheckFirstTable();
        }
    }
}
