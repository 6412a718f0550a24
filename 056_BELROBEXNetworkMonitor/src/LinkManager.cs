/*
 * Keeps the links between pairs of ports for one component id in memory, loading them from the
 * configuration database when constructed. Endpoint addresses become ports through the
 * LinkEndPointProvider delegate. Creating or deleting a link first writes to the database. Only
 * when that succeeds are the ports' Link fields, the list and the link notifications updated.
 * Queries search the list by exact, ordered endpoint addresses.
 */
using Microsoft.Practices.Unity;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.Links;
using BELROBEX.NetworkConfigurator;
using System.Collections.Generic;

namespace BELROBEX.NetworkMonitor
{
    public class LinkManager : ILinkManager
    {

        #region Members

        private ThreadsafeList<ILink> links = new ThreadsafeList<ILink>();

        /// <summary>
        /// Maps an endpoint address to its port; returns null when no port is found, and callers
        /// check for that.
        /// </summary>
        private LinkEndPointProvider LinkEndPointProvider { get; set; }

        /// <summary>
        /// Filters which database links are loaded and is passed to each Link that is created.
        /// </summary>
        private int componentId;

        /// <summary>
        /// Resolved from the container on every access, not cached.
        /// </summary>
        public IConfigDbAccess Database
        {
            get { return IoContainer.Container.GetInstanceOf<IConfigDbAccess>(); }
        }

        public INMStateNotificationHandler StateNotificationHandler
        {
            // Resolves the handler registered under the name "LinkStateChanges", not the default
            // one.
            get { return IoContainer.Container.GetInstanceOfTypeByName<INMStateNotificationHandler>("LinkStateChanges"); }
        }

        public INMLinkNotificationHandler LinkNotificationHandler
        {
            get { return IoContainer.Container.GetInstanceOf<INMLinkNotificationHandler>(); }
        }

        #endregion

        #region constructor

        /// <summary>
        /// The provider is stored before Deserialize runs, because loading needs it to find the
        /// ports.
        /// </summary>
        public LinkManager(LinkEndPointProvider linkEndPointProvider, int componentId)
        {
            this.LinkEndPointProvider = linkEndPointProvider;
            this.componentId = componentId;
            Deserialize(Database);
        }

        #endregion

        #region Public

        /// <summary>
        /// Returns the new link's DbId, or -1 on failure. Unknown endpoints add invalidLinkAddress;
        /// a failed save leaves whatever errors Serialize added. The ports, the list and the
        /// notification are changed only after a successful save.
        /// </summary>
        public int CreateLink(LinkAddress linkAddress, string linkType, ref MethodResult result)
        {
            IPort e1 = LinkEndPointProvider(linkAddress.FirstEndPoint);
            IPort e2 = LinkEndPointProvider(linkAddress.SecondEndPoint);
            if (e1 != null && e2 != null)
            {
                ILink link = new Link(e1, e2, linkType, componentId);
                link.Serialize(Database, -1, ref result, componentId);
                if (result.Success)
                {
                    e1.Link = link;
                    e2.Link = link;
                    links.Add(link);
                    LinkNotificationHandler.LinkAdded(link.LinkData);
                    // The state is computed after the link is attached to both ports and
                    // announced.
                    link.UpdateLinkState();
                    return link.DbId;
                }
            }
            else
            {
                result.AddErrorCode(new NMMethodResult(NMErrorCode.invalidLinkAddress, linkAddress));
            }
            return -1;
        }

        /// <summary>
        /// Removes the database row first. The ports are looked up again, and each is cleared only
        /// if it can still be found.
        /// </summary>
        public void DeleteLink(LinkAddress linkAddress, ref MethodResult result)
        {
            ILink link = FindLink(linkAddress, ref result);
            if (result.Success)
            {
                link.Unserialize(Database, -1, ref result);
                if (result.Success)
                {
                    IPort e1 = LinkEndPointProvider(linkAddress.FirstEndPoint);
                    if (e1 != null)
                    {
                        e1.Link = null;
                    }
                    IPort e2 = LinkEndPointProvider(linkAddress.SecondEndPoint);
                    if (e2 != null)
                    {
                        e2.Link = null;
                    }
                    links.Remove(link);
                    LinkNotificationHandler.LinkDeleted(link.ElementAddress as LinkAddress);                    
                }
            }
        }

        /// <summary>
        /// Never touches result; it returns the data of each link in the list.
        /// </summary>
        public List<LinkData> GetAllLinks(ref MethodResult result)
        {
            List<LinkData> linkList = new List<LinkData>();
            foreach (ILink link in links)
            {
                linkList.Add(link.LinkData);
            }
            return linkList;
        }

        public PropertyData GetLinkState(LinkAddress linkAddress, ref MethodResult result)
        {
            ILink link = FindLink(linkAddress, ref result);
            if (result.Success)
            {
                // Looks up the alarm state property by its type name and returns its measured
                // value.
                return link.GetProperty(typeof(AlarmStateProperty).Name, ref result).GetPropertyData(Selection.Measured, ref result);
            }
            return null;
        }

        public Dictionary<LinkAddress, PropertyData> GetAllLinkStates(ref MethodResult result)
        {
            Dictionary<LinkAddress, PropertyData> linkStates = new Dictionary<LinkAddress, PropertyData>();
            // One result is shared by all links, so one failed lookup marks the whole call while
            // the loop goes on.
            foreach (ILink link in links)
            {
                IProperty state = link.GetProperty(typeof(AlarmStateProperty).Name, ref result);
                linkStates.Add(link.ElementAddress as LinkAddress, state.GetPropertyData(Selection.Measured, ref result));
            }
            return linkStates;
        }

        /// <summary>
        /// Only the all-links address (as the network monitor hands it on) is handled; any other
        /// address type is ignored without an error.
        /// </summary>
        public void ChangeSubscription(Address address, NotificationProfile profile, SubscriptionType type, ref MethodResult result)
        {
            if (address.AddressType == AddressType.AllLinksAddress)
            {
                StateNotificationHandler.ChangeSubscription(profile, type);
                LinkNotificationHandler.ChangeSubscription(profile, type);
            }
        }

        #endregion

        #region Private

        /// <summary>
        /// Both endpoints must match in order: a link stored as A–B is not found by the address
        /// B–A, which adds unknownLink and returns null.
        /// </summary>
        public ILink FindLink(LinkAddress linkAddress, ref MethodResult result)
        {
            foreach (ILink link in links)
            {
                if (link.FirstEndPoint.ElementAddress.Equals(linkAddress.FirstEndPoint)
                    && link.SecondEndPoint.ElementAddress.Equals(linkAddress.SecondEndPoint))
                {
                    return link;
                }
            }
            result.AddErrorCode(new NMMethodResult(NMErrorCode.unknownLink, linkAddress));
            return null;
        }

        /// <summary>
        /// Uses its own result, so a failed read leaves the list empty without reporting an error.
        /// </summary>
        private void Deserialize(IConfigDbAccess database)
        {
            MethodResult result = new MethodResult();
            List<Belrobex_Link> linksInDatabase = database.GetAllLinksOfComponent(-1, componentId, ref result);
            if (result.Success && linksInDatabase != null)
            {
                foreach (Belrobex_Link linkInDatabase in linksInDatabase)
                {
                    // Only rows whose Link_TimeStamp is null are loaded.
                    if (linkInDatabase.Link_TimeStamp==null)
                    {
                        IPort endP1 = LinkEndPointProvider(NetworkConfigurator.DeserializationHelper.GetAddressFromDBNetworkElement(database, linkInDatabase.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint1));
                        IPort endP2 = LinkEndPointProvider(NetworkConfigurator.DeserializationHelper.GetAddressFromDBNetworkElement(database, linkInDatabase.Belrobex_Networkelement_Lnk_Belrobex_NetworkElements_Endpoint2));
                        // A row whose endpoints cannot both be turned into ports is skipped
                        // silently.
                        if (endP1 != null && endP2 != null)
                        {
                            ILink link = new Link(endP1, endP2, linkInDatabase.Link_LinkType, componentId);
                            // The DbId comes from the row instead of a new save, and no link-added
                            // notification is sent while loading.
                            link.DbId = (int)linkInDatabase.Link_Id;
                            endP1.Link = link;
                            endP2.Link = link;
                            link.UpdateLinkState();
                            links.Add(link);
                        }
                    }
                }
            }
        }

        #endregion
    }
}
