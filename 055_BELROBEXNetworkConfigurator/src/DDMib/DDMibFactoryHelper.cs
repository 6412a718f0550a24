/*
 * Base for helpers that repair mismatches between a loadable element and a measured model, with
 * FixMismatches returning the scenarios it produces. Each helper names the helper types it depends
 * on, and AllPrerequisitesPerformed checks these against the helpers already run, so a caller can
 * order them. Element lookups go through the owning INetworkConfigurator: by address or guid, by
 * type over its node, connection, virtual LAN and protocol lists, or over a supplied collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.DDMib
{
    public abstract class DDMibFactoryHelper
    {
        private INetworkConfigurator owner;
        private string helperType = string.Empty;
        public abstract List<Scenario> FixMismatches(ILoadableElementNC element, IMeasuredModel measuredModel, ref MethodResult result);

        /// <summary>
        /// These names are compared against other helpers' HelperType in AllPrerequisitesPerformed.
        /// </summary>
        protected abstract IEnumerable<string> PrerequisiteHelpers { get; }

        public DDMibFactoryHelper(INetworkConfigurator nc)
        {
            owner = nc;
        }

        protected INetworkConfigurator NetworkConfigurator
        {
            get
            {
                return owner;
            }
        }

        protected T FindElement<T>(Address elementAddress) where T : class,IElementNc
        {
            return this.owner.FindElement<T>(elementAddress);
        }

        protected T FindElement<T>(Guid elementGuid) where T : IElementNc
        {
            return owner.FindElement<T>(elementGuid);
        }

        /// <summary>
        /// Filters whichever owner list matches elementType down to entries of type T. For
        /// connections, virtual LANs and protocols, dependentNode restricts the result to entries
        /// tied to that node; any other address type yields an empty list.
        /// </summary>
        protected List<T> GetAllElements<T>(INode dependentNode, AddressType elementType) where T : class, IElementNc
        {
            List<T> filteredElements = new List<T>();
            if (elementType == AddressType.NodeAddress)
            {
                // For node addresses every node that is a T is taken, and dependentNode is not
                // consulted.
                foreach (INode node in owner.NodeList)
                {
                    T elem = node as T;
                    if (elem != null)
                    {
                        filteredElements.Add(elem);
                    }
                }
            }
            else if (elementType == AddressType.ExternalLanAddress)
            {
                foreach (IConnection con in owner.ConnectionList)
                {
                    T elem = con as T;
                    if (elem != null && con.ConnectedNodes.Contains(dependentNode))
                    {
                        filteredElements.Add(elem);
                    }

                }
            }
            else if (elementType == AddressType.ServiceAddress)
            {
                foreach (IVirtualLan lan in owner.VirtualLanList)
                {
                    T elem = lan as T;
                    if (elem != null && lan.AllInvolvedNodes.Contains(dependentNode))
                    {
                        filteredElements.Add(elem);
                    }
                }
            }
            else if (elementType == AddressType.ProtocolAddress)
            {
                foreach (NCProtocol protocol in owner.ProtocolList)
                {
                    T elem = protocol as T;
                    // Protocols are matched by the node's address rather than by the node object.
                    if (elem != null && protocol.IsRelatedToNode(dependentNode.Address))
                    {
                        filteredElements.Add(elem);
                    }
                }
            }
            return filteredElements;
        }

        /// <summary>
        /// Does a linear scan and returns the first element whose Address equals address. Returns
        /// default(T), which is null for reference types, when nothing matches or the collection is
        /// empty.
        /// </summary>
        protected T FindNetworkElement<T>(ICollection<T> collection, Address address) where T : IElementNc
        {
            T networkElement = default(T);
            foreach (T elem in collection)
            {
                if (elem.Address.Equals(address))
                {
                    networkElement = elem;
                    break;
                }
            }
            return networkElement;
        }

        public virtual string HelperType
        {
            get
            {
                // Defaults to the runtime class name, computed once and cached. This is the
                // registry key in DDMibFactory, so two helpers with equal names cannot both be
                // registered.
                if (string.IsNullOrEmpty(helperType))
                {
                    helperType = this.GetType().Name;
                }
                return helperType;
            }
        }

        /// <summary>
        ///  Check whether this helper handles L3 or L3Elements specific features
        /// </summary>
        public virtual bool IsL3Helper
        {
            get { return false; }
        }


        /// <summary>
        /// Works on a copy of the prerequisite names and removes one name for each completed helper
        /// whose HelperType matches. Example: prerequisites A and B with completed helpers A, C, B
        /// removes A, skips C, removes B and returns true; with only A and C completed it returns
        /// false. An empty prerequisite list gives true, and a name listed twice needs two
        /// completed helpers of that type.
        /// </summary>
        public bool AllPrerequisitesPerformed(List<DDMibFactoryHelper> completedHelpers)
        {
            List<string> prerequisites = new List<string>(this.PrerequisiteHelpers);
            foreach (DDMibFactoryHelper ddmibHelper in completedHelpers)
            {
                if (prerequisites.Contains(ddmibHelper.HelperType))
                {
                    prerequisites.Remove(ddmibHelper.HelperType);
                    if (prerequisites.Count == 0)
                    {
                        break;
                    }
                }
            }
            return prerequisites.Count == 0;
        }
    }
}
