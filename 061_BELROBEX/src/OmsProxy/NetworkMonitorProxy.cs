using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ElementManager;
using BELROBEX.IocContainer;
using BELROBEX.Links;

namespace BELROBEX.OmsProxy
{
    /// <summary>
    /// The network monitor of the OMS proxy: the links of the OMS and their states, kept in step
    /// with the OMS (a full sync, then its link notifications) and shown to the clients as links
    /// between the ports of the element manager proxy's nodes. Measurements, services, connections,
    /// protocols and groups are not supported.
    /// </summary>
    public partial class NetworkMonitorProxy : WCFNetworkMonitorServer, IDisposable
    {
        /// <summary>
        /// The OMS's link states (the same names as its operational states) as alarm states.
        /// </summary>
        public static Dictionary<string, AlarmStateProperty.Values> LinkStateOmsToTXCare = new Dictionary<string, AlarmStateProperty.Values>
        {
            { "IN SERVICE", AlarmStateProperty.Values.InService },
            { "UNKNOWN", AlarmStateProperty.Values.Unknown },
            { "OUT OF SERVICE (MINOR)", AlarmStateProperty.Values.OutOfServiceMinor },
            { "OUT OF SERVICE (MAJOR)", AlarmStateProperty.Values.OutOfServiceMajor },
            { "OUT OF SERVICE (CRITICAL)", AlarmStateProperty.Values.OutOfServiceCritical },
        };

        private readonly int id;
        private readonly int elementManagerId;
        private readonly IOms oms;
        private readonly ElementProvider elementProvider;
        private readonly Cookie cookie = new Cookie();
        private readonly Dictionary<string, Link> links = new Dictionary<string, Link>();

        public NetworkMonitorProxy(int id, int elementManagerId, IOms oms, ElementProvider elementProvider)
        {
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "Constructing NetworkMonitorProxy with id {0}.", id);
            this.id = id;
            this.elementManagerId = elementManagerId;
            this.oms = oms;
            this.elementProvider = elementProvider;

            oms.OmsLinkAddedEvent(this);
            oms.OmsLinkDeletedEvent(this);
            oms.OmsLinkStateChangedEvent(this);

            SyncWithOms();
        }

        public ElementManagerProxy ElementManagerProxy { get; set; }

        public bool IsDisposed { get; private set; }

        public override void Dispose()
        {
            IsDisposed = true;
        }

        /// <summary>
        /// Takes the OMS's links: new ones are added with their state and end ports, links the OMS
        /// no longer has are dropped, and the state changes of all of them are subscribed to.
        /// </summary>
        public void SyncWithOms()
        {
            MethodResult result;
            List<LinkAddress> linkAddresses;
            oms.GetLinks(out linkAddresses, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.OmsProxy, TracingLevel.Error, "Reading the links of the OMS failed: {0}", result);
                return;
            }

            lock (links)
            {
                foreach (var linkAddress in linkAddresses)
                {
                    Link link;
                    if (!links.TryGetValue(linkAddress.Name, out link))
                    {
                        link = new Link(this, linkAddress);
                        links.Add(linkAddress.Name, link);
                        foreach (var port in link.Ports)
                        {
                            port.Link = link;
                        }
                    }
                    string omsLinkState;
                    oms.GetLinkState(linkAddress, out omsLinkState, out result);
                    link.LinkState = result.Success ? ToLinkState(omsLinkState) : AlarmStateProperty.Values.Unknown;
                }
                foreach (var gone in links.Keys.Except(linkAddresses.Select(l => l.Name)).ToList())
                {
                    RemoveLink(gone);
                }
            }

            oms.ChangeSubscription(SubscriptionType.Subscribe, linkAddresses.Cast<Address>().ToList(), NotificationProfile.StateChanges, cookie, out result);
        }

        public List<ILink> GetAllLinks()
        {
            lock (links)
            {
                return links.Values.Cast<ILink>().ToList();
            }
        }

        /// <summary>
        /// Sets the links' states to unknown without asking the OMS (when no OMS answers).
        /// </summary>
        public void ResetLinkStates(List<ILink> linksToReset)
        {
            foreach (var link in linksToReset)
            {
                link.LinkState = AlarmStateProperty.Values.Unknown;
            }
        }

        #region OMS notifications
        public void Oms_DataOmsLinkAddedEvent(Address address)
        {
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "Link Added {0}", address);
            SyncWithOms();
        }

        public void Oms_DataOmsLinkDeletedEvent(Address address)
        {
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "Link Deleted {0}", address);
            lock (links)
            {
                RemoveLink(address.Name);
            }
        }

        public void Oms_DataOmsLinkStateChangedEvent(Address address, string value)
        {
            Logging.Write(KnownTracer.OmsProxy, TracingLevel.Debug, "Link State Changed {0} : {1}", address, value);
            lock (links)
            {
                Link link;
                if (links.TryGetValue(address.Name, out link))
                {
                    link.LinkState = ToLinkState(value);
                }
            }
        }
        #endregion

        #region Links
        public override LinkData GetLink(LinkAddress address, Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            var link = FindLink(address, ref result);
            return link == null ? null : link.LinkData;
        }

        public override List<LinkData> GetAllLinks(Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            lock (links)
            {
                return links.Values.Select(l => l.LinkData).ToList();
            }
        }

        public override PropertyData GetLinkState(LinkAddress linkAddress, Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            var link = FindLink(linkAddress, ref result);
            return link == null ? null : link.LinkStateData;
        }

        public override Dictionary<LinkAddress, PropertyData> GetAllLinkStates(Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            lock (links)
            {
                return links.Values.ToDictionary(l => l.Address, l => l.LinkStateData);
            }
        }

        private Link FindLink(LinkAddress address, ref MethodResult result)
        {
            lock (links)
            {
                Link link;
                if (links.TryGetValue(address.Name ?? "", out link) || (link = links.Values.FirstOrDefault(l => l.Address.Equals(address))) != null)
                {
                    return link;
                }
            }
            result.AddErrorCode(new OPMethodResult(OPErrorCode.invalidElement, address));
            return null;
        }

        private void RemoveLink(string name)
        {
            Link link;
            if (links.TryGetValue(name, out link))
            {
                links.Remove(name);
                foreach (var port in link.Ports.Where(p => p.Link == link))
                {
                    port.Link = null;
                }
            }
        }

        private static AlarmStateProperty.Values ToLinkState(string omsLinkState)
        {
            AlarmStateProperty.Values state;
            return omsLinkState != null && LinkStateOmsToTXCare.TryGetValue(omsLinkState, out state) ? state : AlarmStateProperty.Values.Unknown;
        }

        private INMStateNotificationHandler StateNotificationHandler
        {
            get { return IoContainer.Container.GetInstanceOf<INMStateNotificationHandler>(); }
        }

        /// <summary>
        /// A link of the OMS; its end ports are the element manager proxy's ports at the link's end
        /// points (made unique as the proxy's node addresses are).
        /// </summary>
        private class Link : ILink
        {
            private readonly NetworkMonitorProxy owner;
            private AlarmStateProperty.Values linkState = AlarmStateProperty.Values.Unknown;

            public Link(NetworkMonitorProxy owner, LinkAddress address)
            {
                this.owner = owner;
                Address = address;
            }

            public LinkAddress Address { get; }

            public string OmsAddress => Address.Name;

            /// <summary>
            /// The OMS reports no link types: its links are OMS links.
            /// </summary>
            public string LinkType => NodeDefines.OMS_LINK;

            public LinkData LinkData => new LinkData { LinkAddress = Address, LinkType = LinkType, LinkName = Address.Name };

            public PropertyData LinkStateData => new GenericPropertyData<int>
            {
                PropertyId = new PropertyIdentifier(typeof(AlarmStateProperty).Name),
                Value = (int)linkState
            };

            public IEnumerable<Port> Ports
            {
                get
                {
                    if (!Address.HasEndPoints)
                        return Enumerable.Empty<Port>();
                    return new[] { Address.FirstEndPoint, Address.SecondEndPoint }
                        .Select(a => owner.elementProvider(new Address(a).MakeUnique(owner.elementManagerId)) as Port)
                        .Where(p => p != null)
                        .ToList();
                }
            }

            /// <summary>
            /// A changed state is sent to the clients subscribed to state changes.
            /// </summary>
            public AlarmStateProperty.Values LinkState
            {
                get { return linkState; }
                set
                {
                    if (linkState == value)
                        return;
                    linkState = value;
                    owner.StateNotificationHandler.AlarmStateChanged(Address, LinkStateData);
                }
            }

            /// <summary>
            /// The worst state of the end ports.
            /// </summary>
            public void UpdateLinkState()
            {
                var ports = Ports.ToList();
                if (ports.Count > 0)
                {
                    LinkState = ports.Max(p => p.PortLinkState);
                }
            }
        }
        #endregion

        #region Server
        public override bool IsOmsProxy(out MethodResult result)
        {
            result = new MethodResult();
            return true;
        }

        public override void Subscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            StateNotificationHandler.ChangeSubscription(profile, SubscriptionType.Subscribe);
        }

        public override void Unsubscribe(Address address, NotificationProfile profile, Cookie cookie, out MethodResult result)
        {
            result = new MethodResult();
            StateNotificationHandler.ChangeSubscription(profile, SubscriptionType.Unsubscribe);
        }

        /// <summary>
        /// As the element manager proxy: a caller with a callback channel is registered for the
        /// network monitor's notifications.
        /// </summary>
        public override void Ping(Guid guid, out MethodResult result)
        {
            result = new MethodResult();
            try
            {
                var callback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFNetworkMonitorCallback>();
                if (callback != null)
                {
                    NotificationHandler<IWCFNetworkMonitorCallback>.AddStaticClient(callback, guid);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new OPMethodResult(OPErrorCode.unknownException, e.ToString()));
            }
        }

        public override void Stop(out MethodResult result)
        {
            result = MethodResult.OK;
            Dispose();
        }

        /// <summary>
        /// Checks the connection to the OMS; when it came back (or was lost) both proxies
        /// resynchronise.
        /// </summary>
        public override void CheckWCFConnections(out MethodResult result)
        {
            result = new MethodResult();
            try
            {
                if (oms.ConnectionAlive(this, ElementManagerProxy))
                {
                    SyncWithOms();
                    if (ElementManagerProxy != null)
                    {
                        ElementManagerProxy.SyncWithOms();
                    }
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new OPMethodResult(OPErrorCode.unknownException, e.ToString()));
            }
        }
        #endregion
    }
}
