using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// Igmp MonitoringData Handler. Implements the specific Igmp Access Methods
    /// </summary>
    public class IgmpMonitoringDataHandler : MonitoringDataHandler<IgmpMonitoringData>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="data">Igmp MonitoringData </param>
        public IgmpMonitoringDataHandler(IgmpMonitoringData data)
            : base(data)
        {
        }

        /// <summary>
        /// List of Igmp Data Modules
        /// </summary>
        public List<IgmpMonitoringDataModule> Cards
        {
            // Returns the list held by the underlying monitoring data rather than a list kept
            // here, so the handler holds no card state of its own and additions land directly in
            // that data.
            get { return base.Data.Cards; }
        }

        /// <summary>
        /// Add Card to the List
        /// </summary>
        /// <param name="cardAddress"></param>
        /// <param name="rxGenQueriesTableProp"></param>
        /// <param name="rxGrpQueriesTableProp"></param>
        /// <param name="rxGrpAndSrcQueriesTableProp"></param>
        /// <param name="rxv1v2QueriesTableProp"></param>
        /// <param name="rxv3ReportsTableProp"></param>
        /// <param name="txGenQueriesTableProp"></param>
        /// <param name="txGrpQueriesTableProp"></param>
        /// <param name="txGrpAndSrcQueriesTableProp"></param>
        /// <param name="fastLeaveStatusTableProp"></param>
        /// <param name="lastMembQueryIntvlTableProp"></param>
        /// <param name="queryIntervalTableProp"></param>
        /// <param name="queryMaxResponseTimeTableProp"></param>
        /// <param name="robustnessIntvlTableProp"></param>
        /// <param name="versionTableProp"></param>
        /// <param name="querierTableProp"></param>
        public void AddCard(Address cardAddress, FullPropertyIdentifier rxGenQueriesTableProp, FullPropertyIdentifier rxGrpQueriesTableProp, FullPropertyIdentifier rxGrpAndSrcQueriesTableProp, 
            FullPropertyIdentifier rxv1v2QueriesTableProp, FullPropertyIdentifier rxv3ReportsTableProp, FullPropertyIdentifier txGenQueriesTableProp, FullPropertyIdentifier txGrpQueriesTableProp, 
            FullPropertyIdentifier txGrpAndSrcQueriesTableProp, FullPropertyIdentifier fastLeaveStatusTableProp, FullPropertyIdentifier lastMembQueryIntvlTableProp, FullPropertyIdentifier queryIntervalTableProp, 
            FullPropertyIdentifier queryMaxResponseTimeTableProp, FullPropertyIdentifier robustnessIntvlTableProp, FullPropertyIdentifier versionTableProp, FullPropertyIdentifier querierTableProp)
        {
            // Each call appends a new module. No check is made for a card with the same address,
            // so adding a card twice leaves two entries. The fifteen property identifiers are
            // passed positionally, so their order here must match the module constructor exactly,
            // or statistics would be read from the wrong tables.
            Cards.Add(new IgmpMonitoringDataModule(cardAddress, rxGenQueriesTableProp, rxGrpQueriesTableProp, rxGrpAndSrcQueriesTableProp, rxv1v2QueriesTableProp,
                rxv3ReportsTableProp, txGenQueriesTableProp, txGrpQueriesTableProp, txGrpAndSrcQueriesTableProp, fastLeaveStatusTableProp, lastMembQueryIntvlTableProp,
                queryIntervalTableProp, queryMaxResponseTimeTableProp, robustnessIntvlTableProp, versionTableProp, querierTableProp));
        }
    }
}
