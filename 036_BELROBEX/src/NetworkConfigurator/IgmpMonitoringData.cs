/*
 * Data contracts for IGMP monitoring, serialized under the "BELROBEX" namespace. A container holds
 * one entry per card, and each entry carries the card's address plus fifteen identifiers of
 * property tables that the monitor reads. The entries hold no measured values themselves, only
 * references. A consumer resolves these later: GuiIgmpInfo, for example, looks up the card by
 * CardAddress and subscribes to QuerierTableProp.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator
{
    [DataContract(Namespace = "BELROBEX")]
    public class IgmpMonitoringData : MonitoringData
    {
        /// <summary>
        /// Cards starts as an empty list so code that builds the object can add cards and enumerate
        /// them at once. DataContractSerializer does not run constructors, so a deserialized
        /// instance takes Cards from the message instead.
        /// </summary>
        public IgmpMonitoringData()
        {
            Cards = new List<IgmpMonitoringDataModule>();
        }
        [DataMember]
        public List<IgmpMonitoringDataModule> Cards { get; set; }
    }

    /// <summary>
    /// One card's monitoring description: its address and the identifiers of its IGMP counter,
    /// setting, version and querier tables.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class IgmpMonitoringDataModule
    {
        /// <summary>
        /// Each of the sixteen parameters is stored in the property of matching meaning. The
        /// parameters run receive counters, transmit counters, fast-leave, interval settings,
        /// version, then querier. Fifteen of them share the type FullPropertyIdentifier, so two
        /// arguments passed in the wrong position still compile but point at the wrong table.
        /// </summary>
        public IgmpMonitoringDataModule(Address cardAddress, FullPropertyIdentifier rxGenQueriesTableProp,
            FullPropertyIdentifier rxGrpQueriesTableProp, FullPropertyIdentifier rxGrpAndSrcQueriesTableProp,
            FullPropertyIdentifier rxv1v2QueriesTableProp, FullPropertyIdentifier rxv3ReportsTableProp,
            FullPropertyIdentifier txGenQueriesTableProp, FullPropertyIdentifier txGrpQueriesTableProp,
            FullPropertyIdentifier txGrpAndSrcQueriesTableProp, FullPropertyIdentifier fastLeaveStatusTableProp,
            FullPropertyIdentifier lastMembQueryIntvlTableProp, FullPropertyIdentifier queryIntervalTableProp,
            FullPropertyIdentifier queryMaxResponseTimeTableProp, FullPropertyIdentifier robustnessIntvlTableProp,
            FullPropertyIdentifier versionTableProp, FullPropertyIdentifier querierTableProp)
        {
            CardAddress = cardAddress;
            FastLeaveStatusTableProp = fastLeaveStatusTableProp;
            RxGenQueriesTableProp = rxGenQueriesTableProp;
            RxGrpQueriesTableProp = rxGrpQueriesTableProp;
            RxGrpAndSrcQueriesTableProp = rxGrpAndSrcQueriesTableProp;
            Rxv1v2QueriesTableProp = rxv1v2QueriesTableProp;
            Rxv3ReportsTableProp = rxv3ReportsTableProp;
            TxGenQueriesTableProp = txGenQueriesTableProp;
            TxGrpQueriesTableProp = txGrpQueriesTableProp;
            TxGrpAndSrcQueriesTableProp = txGrpAndSrcQueriesTableProp;
            QueryIntervalTableProp = queryIntervalTableProp;
            QueryMaxResponseTimeTableProp = queryMaxResponseTimeTableProp;
            LastMembQueryIntvlTableProp = lastMembQueryIntvlTableProp;
            RobustnessIntvlTableProp = robustnessIntvlTableProp;
            VersionTableProp = versionTableProp;
            QuerierTableProp = querierTableProp;
        }
        /// <summary>
        /// Every identifier is a DataMember so that it crosses the serialization boundary together
        /// with the card address.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier FastLeaveStatusTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxGenQueriesTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxGrpQueriesTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RxGrpAndSrcQueriesTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier Rxv1v2QueriesTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier Rxv3ReportsTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxGenQueriesTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxGrpQueriesTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier TxGrpAndSrcQueriesTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier QueryIntervalTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier QueryMaxResponseTimeTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier LastMembQueryIntvlTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier RobustnessIntvlTableProp { get; set; }

        [DataMember]
        public FullPropertyIdentifier VersionTableProp { get; set; }

        /// <summary>
        /// GuiIgmpInfo subscribes to this table to work out which VRF on the card is the active
        /// querier.
        /// </summary>
        [DataMember]
        public FullPropertyIdentifier QuerierTableProp { get; set; }

        /// <summary>
        /// Used to look up the configured card in the model; rows whose card is not found are
        /// skipped by the consumer.
        /// </summary>
        [DataMember]
        public Address CardAddress { get; set; }
    }
}
