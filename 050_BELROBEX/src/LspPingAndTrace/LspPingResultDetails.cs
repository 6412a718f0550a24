/*
 * Holds the figures of one LSP ping result; UpdateResultDetails in LspPingMeasurement copies them
 * from the source node, and ExportResults writes them as CSV cells.
 */
using BELROBEX.Common;
using System.Runtime.Serialization;
using BELROBEX.ConfigurationDatabaseAccess;
using System.Security.Cryptography;
using BELROBEX.Common.Util;
using BELROBEX.NetworkConfigurator;
using BELROBEX.ElementManager.MELREMEX.FsLsppStatus;
using BELROBEX.NetworkMonitor;

namespace BELROBEX.LspPingAndTrace
{
    public class LspPingResultDetails : ResultDetails
    {
        /// <summary>
        /// LsppStatus starts at 1, the same value GetLspPingAndTraceData starts with, so a fresh
        /// result matches a fresh query.
        /// </summary>
        public LspPingResultDetails()
        {
            LsppStatus = 1;
        }

        /// <summary>
        /// ExportResults casts this int to the Values enum and uses its name as a translation key.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppStatus { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppMaxRtt { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppMinRtt { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppAverageRtt { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppPktsTx { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppPktsRx { get; set; }

        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntProp)]
        public int LsppPktsUnSent { get; set; }
    }
}
