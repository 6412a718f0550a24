/*
 * Holds a tree of server status entries, each carrying a Status, redundancy and reachability
 * flags, addressing data and child entries, all exposed as data-contract members. CalculateStatus
 * combines a status supplied by the caller with the merged status of the children. Changed
 * compares two trees by status and shape. DeepCopy clones the tree node by node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common.Extensions;

namespace BELROBEX.Common
{
    [DataContract]
    public class ServerStatus : IHaveStatus
    {
        public ServerStatus()
        {
            // Children starts as an empty list, so MergeResults, Changed and DeepCopy can iterate
            // it and DeepCopy can add to it; the flag assignments repeat the bool defaults.
            Children = new List<ServerStatus>();
            NotReachableOverDCN = false;
            NotReachableOverLAN = false;
            ReplicationNOK = false;
            DatabasesCantBeSynced = false;
            BothServersRunning = false;
        }

        [DataMember]
        public List<ServerStatus> Children { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public Status Status { get; set; }

        [DataMember]
        public RedundancySetup RedundancySetup { get; set; }

        [DataMember]
        public bool NotReachableOverDCN { get; set; }

        [DataMember]
        public bool NotReachableOverLAN { get; set; }

        [DataMember]
        public bool ReplicationNOK { get; set; }

        [DataMember]
        public bool DatabasesCantBeSynced { get; set; }

        [DataMember]
        public bool BothServersRunning { get; set; }

        [DataMember]
        public string NamePrefixKey { get; set; }

        [DataMember]
        public object EndpointAddressUri { get; set; }

        [DataMember]
        public object DaemonId { get; set; }

        [DataMember]
        public Uri DaemonAddress { get; set; }

        #region Status Calculation

        /// <summary>
        /// A parent that is Stopping, Recovering, Failed or Stopped overrides the children. A
        /// Starting parent stays Starting unless the children merge to Failed. For other parents, a
        /// Failed merge wins, an Unknown or Started parent takes the merged value, and any other
        /// parent value is kept; for example, a Started parent whose children merge to Stopped
        /// gives Stopped.
        /// </summary>
        public Status CalculateStatus(Status parentStatus)
        {
            var subresult = MergeResults();
            switch (parentStatus)
            {
                case Status.Stopping:
                case Status.Recovering:
                case Status.Failed:
                case Status.Stopped:
                    return parentStatus;
                default:
                    if (parentStatus == Status.Starting)
                    {
                        if (subresult == Status.Failed)
                        {
                            return subresult;
                        }
                        return parentStatus;
                    }
                    if (subresult == Status.Failed)
                    {
                        return subresult;
                    }
                    if (parentStatus == Status.Unknown || parentStatus == Status.Started)
                    {
                        return subresult;
                    }
                    return parentStatus;
            }
        }

        public Status MergeResults()
        {
            // Delegates to the MergeStatus extension on the child list.
            return Children.MergeStatus();
        }

        #endregion

        #region Compare

        /// <summary>
        /// Compares only Status and the child tree; Name, the flags and the addresses are ignored.
        /// Children are matched by position, so the same children in a different order count as a
        /// change. The first difference found ends the recursion.
        /// </summary>
        public bool Changed(ServerStatus newStatus)
        {
            if (this.Status != newStatus.Status)
            {
                return true;
            }
            if (Children.Count != newStatus.Children.Count)
            {
                return true;
            }
            for (var i = 0; i < Children.Count; i++)
            {
                if (Children[i].Changed(newStatus.Children[i]))
                {
                    return true;
                }
            }
            return false;
        }

        #endregion

        #region DeppCopy

        /// <summary>
        /// Children are copied recursively, while EndpointAddressUri, DaemonId and DaemonAddress
        /// are assigned by reference, not cloned.
        /// </summary>
        public ServerStatus DeepCopy()
        {
            var statusInstance = new ServerStatus();
            statusInstance.Name = Name;
            statusInstance.Status = this.Status;
            statusInstance.RedundancySetup = this.RedundancySetup;
            statusInstance.NotReachableOverDCN = NotReachableOverDCN;
            statusInstance.NotReachableOverLAN = NotReachableOverLAN;
            statusInstance.ReplicationNOK = ReplicationNOK;
            statusInstance.DatabasesCantBeSynced = DatabasesCantBeSynced;
            statusInstance.BothServersRunning = BothServersRunning;
            statusInstance.NamePrefixKey = NamePrefixKey;
            statusInstance.EndpointAddressUri = EndpointAddressUri;
            statusInstance.DaemonId = DaemonId;
            statusInstance.DaemonAddress = DaemonAddress;
            foreach (var child in Children)
            {
                statusInstance.Children.Add(child.DeepCopy());
            }
            return statusInstance;
        }

        #endregion
    }
}
