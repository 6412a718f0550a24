/*
 * Serves as the base for scenario creators that compare a node's configured VLAN services with the
 * services in the measured model, in order to find VLAN IDs present on one side only. Subclasses
 * supply the configured and measured service lists and the mapping from services to VLAN IDs. The
 * eight FixMismatches hooks default to an empty Scenario and can be overridden. GetNonMeasuredVids
 * and GetNonConfiguredVids first narrow one service list against the other by Guid, keeping either
 * services new to that side or services on both sides whose VersionGuid changed. They then
 * subtract the other side's full VLAN ID set.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Service
{
    public abstract class ServiceTypeEthernetScenarioCreator
    {
        protected abstract List<VlanService> GetConfiguredServicesForElement(IElementNc element);
        protected abstract List<VlanService> GetMeasuredServicesForElement(IMeasuredModel measuredModel, IElementNc element);
        /// <summary>
        /// The element passed here may be a configured element or one found in the measured model,
        /// and it may be null when the measured model has no loadable element at that address.
        /// </summary>
        protected abstract List<int> GetVids(IEnumerable<VlanService> serviceList, IElementNc element);

        public virtual Scenario FixMismatchesBeforeServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }

        public virtual Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }

        public virtual Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }

        public virtual Scenario FixMismatchesBeforeServiceModify(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }

        public virtual Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }

        public virtual Scenario FixMismatchesAfterServiceModify(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }

        public virtual Scenario FixMismatchesAfterProtocolLoad(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }

        public virtual Scenario FixMismatchesBeforeProtocolUnload(IElementNc element, IMeasuredModel measuredModel, INetworkElementContainer owner, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }

        /// <summary>
        /// Gets the ports without service.
        /// </summary>
        /// <param name="element">The element.</param>
        protected static IEnumerable<INCPort> GetPortsWithoutService(IElementNc element, IService measuredService, IService configuredService)
        {
            // When configuredService is null, the list stays empty, so every measured port owned
            // by the element is returned.
            var configuredPortsAddressList = new List<Address>();
            if (configuredService != null)
            {
                configuredPortsAddressList = configuredService.InsertedPorts.ToAddressList();
            }

            //foreach port with measured service.
            return measuredService.InsertedPorts.Where(p => p.LoadOwner.Address.Equals(element.Address) &&
                                                            !configuredPortsAddressList.Contains(p.Address));
        }

        /// <summary>
        /// With existingServices false, it keeps configured services whose Guid is absent from the
        /// measured list. With true, it keeps those measured under a different VersionGuid.
        /// Example: configured A(vid 10) and B(vid 20), measured A with the same version and C(vid
        /// 30), assuming GetVids yields those IDs. False keeps [B], giving vids [20]; the measured
        /// vids are [10,30], so the result is [20]. True drops A because its version is unchanged,
        /// so the result is empty.
        /// </summary>
        protected List<int> GetNonMeasuredVids(IMeasuredModel measuredModel, IElementNc element, bool existingServices)
        {
            List<VlanService> configuredServices = GetConfiguredServicesForElement(element);
            List<VlanService> measuredServices = GetMeasuredServicesForElement(measuredModel, element);
            if (existingServices)
            {
                configuredServices = IntersectByGuidAndVersionGuid(configuredServices, measuredServices);
            }
            else
            {
                configuredServices = ExceptByGuid(configuredServices, measuredServices);
            }

            List<int> vidsNonMeasured = GetVids(configuredServices, element);
            // If the measured model has no loadable element at this address, GetMeasuredVids
            // returns an empty list, and every candidate VLAN ID counts as non-measured.
            ILoadableElementNC loadableelement = measuredModel.FindElement<ILoadableElementNC>(element.Address);
            List<int> vidsMeasured = GetMeasuredVids(measuredModel, loadableelement);
            return vidsNonMeasured.Where(removedVid => !vidsMeasured.Contains(removedVid)).ToList();
        }

        /// <summary>
        /// This is the reverse of GetNonMeasuredVids. It narrows the measured services against the
        /// configured ones, maps them through GetVids using the measured element, and then removes
        /// any ID the element's configured services use.
        /// </summary>
        protected List<int> GetNonConfiguredVids(IMeasuredModel measuredModel, IElementNc element, bool existingServices)
        {
            List<VlanService> measuredServices = GetMeasuredServicesForElement(measuredModel, element);
            List<VlanService> configuredServices = GetConfiguredServicesForElement(element);

            if (existingServices)
            {
                measuredServices = IntersectByGuidAndVersionGuid(measuredServices, configuredServices);
            }
            else
            {
                measuredServices = ExceptByGuid(measuredServices, configuredServices);
            }

            ILoadableElementNC loadableelement = measuredModel.FindElement<ILoadableElementNC>(element.Address);
            List<int> vidsMeasured = GetVids(measuredServices, loadableelement);
            List<int> vidsConfigured = GetConfiguredVids(element);
            return vidsMeasured.Where(removedVid => !vidsConfigured.Contains(removedVid)).ToList();
        }

        protected List<int> GetConfiguredVids(IElementNc element)
        {
            List<VlanService> services = GetConfiguredServicesForElement(element);
            return GetVids(services, element);
        }

        /// <summary>
        /// A null element short-circuits to an empty list before either lookup. The services are
        /// mapped through the element re-found in the measured model, not through the argument
        /// itself.
        /// </summary>
        protected List<int> GetMeasuredVids(IMeasuredModel measuredModel, IElementNc element)
        {
            if (element == null)
            {
                return new List<int>();
            }
            List<VlanService> serviceList = GetMeasuredServicesForElement(measuredModel, element);

            // Should get the measured element, since we have not disposed of the element yet.
            IElementNc measuredOwner = measuredModel.FindElement<IElementNc>(element.Address);

            return GetVids(serviceList, measuredOwner);
        }

        /// <summary>
        /// Despite the name, this keeps only list1 items whose Guid appears in list2 with a
        /// differing VersionGuid. Items that match in both Guid and version are dropped. The static
        /// Equals tolerates null version values, list1 order and duplicates are preserved, and the
        /// cost is one linear scan of list2 per item.
        /// </summary>
        protected static List<T> IntersectByGuidAndVersionGuid<T>(List<T> list1, List<T> list2) where T : class, IElementNc
        {
            var intersectList = new List<T>();
            foreach (T element in list1)
            {
                // List2 contains the guid and the version guid differs.
                Guid guid = element.Guid;
                if (list2.Find(x => x.Guid.Equals(guid) && !Equals(element.VersionGuid, x.VersionGuid)) != null)
                {
                    intersectList.Add(element);
                    
                }
            }

            return intersectList;
        }

        /// <summary>
        /// Keeps list1 items whose Guid matches no item in list2, preserving list1 order. An empty
        /// list2 returns a copy of list1, and an empty list1 returns an empty list.
        /// </summary>
        protected static List<T> ExceptByGuid<T>(List<T> list1, List<T> list2) where T : class, IElementNc
        {
            var exceptList = new List<T>();
            foreach (T element in list1)
            {
                // List2 does not contain the guid.
                Guid guid = element.Guid;
                if (list2.Find(x => x.Guid.Equals(guid)) == null)
                {
                    exceptList.Add(element);

                }
            }
            return exceptList;
        }
    }
}
