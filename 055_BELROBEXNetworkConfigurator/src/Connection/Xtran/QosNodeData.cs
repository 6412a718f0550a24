/*
 * Collects the QoS data of one VLAN: its id, its priority and a list of per-port entries. Entries
 * can be looked up by port reference or by port address. The entries can also be partitioned into
 * groups that share metering settings. Two instances are equal when VLAN, priority and list
 * content match.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.NetworkProtection.Erp;

namespace BELROBEX.NetworkConfigurator.Connection.Xtran
{
    public class QosNodeData
    {
        public int VlanId { get; set; }
        public List<QosAccessPortData> AccessPortData { get; set; }

        /// <summary>
        /// Matches by reference identity and returns the first hit, or null when none is found.
        /// AccessPortData must not be null.
        /// </summary>
        public QosAccessPortData GetDataForPort(INCPort port)
        {
            QosAccessPortData foundData = null;
            foreach (QosAccessPortData accPortData in AccessPortData)
            {
                if (ReferenceEquals(accPortData.Port, port))
                {
                    foundData = accPortData;
                    break;
                }
            }
            return foundData;
        }

        /// <summary>
        /// Matches by Address equality, so every entry must have a non-null Port.
        /// </summary>
        public QosAccessPortData GetDataForPort(Address portAddress)
        {
            QosAccessPortData foundData = null;
            foreach (QosAccessPortData accPortData in AccessPortData)
            {
                if ((accPortData.Port.Address).Equals(portAddress))
                {
                    foundData = accPortData;
                    break;
                }
            }

            return foundData;
        }

        public int Priority { get; set; }

        /// <summary>
        /// Each entry joins the first existing group for which IsEqualQosAccessPortData returns
        /// true, otherwise it starts a new group. For entries A, B, C where only A and C match, the
        /// result is [[A, C], [B]]. An empty list yields no groups.
        /// </summary>
        public List<List<QosAccessPortData>> SortEqualMeteringSettings()
        {
            List<List<QosAccessPortData>> equalQosDataList = new List<List<QosAccessPortData>>();

            foreach (QosAccessPortData portData in AccessPortData)
            {
                List<QosAccessPortData> foundPortDataList = null;
                foreach (List<QosAccessPortData> accPortDatas in equalQosDataList)
                {
                    bool equalPortConfigurationFound = accPortDatas.IsEqualQosAccessPortData(portData);
                    if (equalPortConfigurationFound)
                    {
                        foundPortDataList = accPortDatas;
                        break;
                    }
                }

                if (foundPortDataList == null)
                {
                    foundPortDataList = new List<QosAccessPortData>();
                    equalQosDataList.Add(foundPortDataList);
                }

                foundPortDataList.Add(portData);
            }

            return equalQosDataList;
        }

        protected bool Equals(QosNodeData other)
        {
            if (other == null)
            {
                return false;
            }

            return VlanId == other.VlanId && Priority == other.Priority &&
                   AccessPortData.HaveSameContent(other.AccessPortData);
        }

        public override bool Equals(object other)
        {
            return Equals(other as QosNodeData);
        }

        public override int GetHashCode()
        {
            // The hash uses only VlanId and Priority, which Equals also compares. For example,
            // VLAN 10 and priority 3 give 3970 ^ 3 = 3969.
            return (VlanId * 397) ^ Priority;
        }
    }
}
