/*
 * Converts a ServerStatus tree into a matching ServerStatusModel tree. It builds models
 * depth-first, converting each child before its parent, then copies the name, status, redundancy
 * and reachability flags, endpoint and daemon fields onto a new model.
 */
using System.Collections.ObjectModel;
using BELROBEX.Common;

namespace BELROBEX.EvveLia
{
    public static class ServerStatusExtensions
    {
        public static ServerStatusModel ToModel(this ServerStatus status)
        {
            // A status with no children still gets an empty, non-null collection.
            ObservableCollection<ServerStatusModel> children = new ObservableCollection<ServerStatusModel>();
            // Recursion goes as deep as the status tree and keeps the children in their original
            // order.
            foreach (ServerStatus child in status.Children)
            {
                children.Add(child.ToModel());
            }
            // Each call creates new model objects rather than reusing earlier ones.
            return new ServerStatusModel()
            {
                Name = status.Name,
                Status = status.Status,
                Children = children,
                RedundancySetup = status.RedundancySetup,
                NotReachableOverDCN = status.NotReachableOverDCN,
                NotReachableOverLAN = status.NotReachableOverLAN,
                ReplicationNOK = status.ReplicationNOK,
                DatabasesCantBeSynced = status.DatabasesCantBeSynced,
                BothServersRunning = status.BothServersRunning,
                EndpointAddressUri = status.EndpointAddressUri,
                NamePrefixKey = status.NamePrefixKey,
                DaemonAddress = status.DaemonAddress,
                DaemonId = status.DaemonId
            };
        }
    }
}
