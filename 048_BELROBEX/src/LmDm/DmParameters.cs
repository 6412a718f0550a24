/*
 * Describes the settings of a delay measurement: the service and its two end nodes, the pseudowire
 * chain between them, and the VLAN priority, interval, maximum time and message count. These are
 * marked for data-contract and database serialization. The end-node pseudowire ids are computed
 * from the stored list, not stored themselves.
 */
#region Usings

using System.Collections.Generic;
using System.Runtime.Serialization;

using BELROBEX.NetworkMonitor;
using BELROBEX.Common;

#endregion


namespace BELROBEX.LmDm
{
    [DataContract]
    public class DmParameters : MeasurementParameters
    {
        [DataMember] public Address ServiceAddress { get; set; }
        /// <summary>
        /// Returns the first id of PseudowireIds, or 0 when the list is null or empty; for [5, 7,
        /// 9] this is 5.
        /// </summary>
        public int SourceNodePseudowireId
        {
            get
            {
                int sourceNodePseudowireId = 0;
                if (PseudowireIds != null && PseudowireIds.Count > 0)
                {
                    sourceNodePseudowireId = PseudowireIds[0]; // First pw that starts in source node
                }
                return sourceNodePseudowireId;
            }
        }
        /// <summary>
        /// Returns the last id of PseudowireIds, or 0 when the list is null or empty; for [5, 7, 9]
        /// this is 9, and for [5] both end properties give 5.
        /// </summary>
        public int DestinationNodePseudowireId
        {
            get
            {
                int destinationNodePseudowireId = 0;
                if (PseudowireIds != null && PseudowireIds.Count > 0)
                {
                    destinationNodePseudowireId = PseudowireIds[PseudowireIds.Count - 1]; // Last pw that ends in destination node
                }
                return destinationNodePseudowireId;
            }
        }
        /// <summary>
        /// Saved to the database as an integer list; the two computed end ids above carry no
        /// DataMember, so only this list is serialized.
        /// </summary>
        [DataMember]
        [SerializeToDatabase(PropertySerializationType.IntListProp)]
        public List<int> PseudowireIds { get; set; }
        [DataMember] public Address SourceNode { get; set; }
        [DataMember] public Address DestinationNode { get; set; }
        [DataMember, SerializeToDatabase] public int VlanPriority { get; set; }        
        [DataMember, SerializeToDatabase] public int Interval { get; set; }
        [DataMember, SerializeToDatabase] public int MaximumTime { get; set; }
        [DataMember, SerializeToDatabase] public int NumberOfMessages { get; set; }
    }
}
