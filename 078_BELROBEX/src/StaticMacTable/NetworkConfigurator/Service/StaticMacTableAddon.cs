using BELROBEX.Common;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.StaticMacTable.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using System.Linq;
using System;



namespace BELROBEX.StaticMacTable.NetworkConfigurator.Service
{

    /// <summary>
    /// Provides means for controlling and measuring the static mac table addon.
    /// </summary>
    public class StaticMacTableAddon : AbstractServiceAddon<IService>, IStaticMacTableAddon, IDomainEventHandler<StickyMacLoadEvent>
    {


        /// <summary>
        /// The maximum number of static mac addresses supported per node
        /// </summary>
        public const int MaxStaticMacsPerNode = 2000;

        /// <summary>
        /// The maximum number of static mac addresses supported per vfi port
        /// </summary>
        public const int MaxStaticMacsPerVfiPort = 2000;


        /// <summary>
        /// Wraps a mac address.
        /// </summary>
        private class StaticMacTableAddressProperty : NCPropertyImplementation<string>
        {
            /// <summary>
            /// Default constructor
            /// </summary>
            public StaticMacTableAddressProperty()
            {
            }

        }

        /// <summary>
        /// The addon registers for sticky-MAC domain events only when it belongs to a planned
        /// service, not a measured one, so measured copies never add steps to a scenario. Dispose
        /// unregisters it.
        /// </summary>
        public StaticMacTableAddon(IService service) : base(service)
		{
            // A measured service describes device state and is compared against, so it must not
            // react to sticky-MAC changes itself.
            if (!service.IsMeasured)
            {
                BELROBEX.Common.DomainEvents.Register(this);
            }
        }

        /// <summary>
        /// Wraps a mac address source type.
        /// </summary>
        private class StaticMacTableSourceProperty : NCPropertyImplementation<int>
        {
            /// <summary>
            /// Default constructor
            /// </summary>
            public StaticMacTableSourceProperty()
            {
            }

        }

        /// <summary>
        /// Only port elements get the two parallel list properties; other element types get only
        /// what the base adds.
        /// </summary>
        protected override List<IProperty> InternalCreatePropertiesForAddedNetworkElement(IServiceNetworkElementProperties propertyContainer, IElementNc addedElement)
        {
            List<IProperty> result = base.InternalCreatePropertiesForAddedNetworkElement(propertyContainer, addedElement);

            if (addedElement.AddressType.Equals(AddressType.PortAddress))
            {
                // The address list and the source list are kept index-aligned: entry i of one
                // belongs to entry i of the other. They are read back by zipping them.
                result.Add(new GenericNCSequentialListProperty<string>(propertyContainer, new StaticMacTableAddressProperty()));
                result.Add(new GenericNCSequentialListProperty<int>(propertyContainer, new StaticMacTableSourceProperty()));
            }

            return result;
        }

        /// <summary>
        /// Returns whether the  static mac table addon is supported by the current
        /// service.
        /// </summary>
        public bool IsSupportedService
        {
            get
            {
                // Requires both the static-MAC-enabled service interface and a known topology on
                // every Xtran connection. A service with no Xtran connections passes the second
                // test, since All is true on an empty sequence.
                return ((Service as IStaticMacTableEnabledService != null) && Service.ConnectionList.OfType<IXtranConnection>().All(c => !c.TopologyType.Equals(NCDefinitions.TopologyTypes.None)));
            }
        }

        /// <summary>
        /// Returns the static mac table of an inserted static mac table enabled inserted port.
        /// </summary>
        /// <param name="port">The static mac table enabled inserted port to retrieve the static mac table of.</param>
        /// <returns>The static mac table of the given inserted port.</returns>
        /// <exception cref="BELROBEX.Common.Exceptions.BelrobexException">Port is not port of service.</exception>
        /// <exception cref="BELROBEX.Common.Exceptions.BelrobexException">Static mac table addon not in service.</exception>
        public List<StaticMacAddress> GetStaticMacTableForPort(INCPort port)
        {
            var methodResult = MethodResult.OK;

            var addresses = Service.GetPropertyValueList<string>(port, typeof(StaticMacTableAddressProperty).Name, ref methodResult);
            var sources = Service.GetPropertyValueList<int>(port, typeof(StaticMacTableSourceProperty).Name, ref methodResult);

            // Zip stops at the shorter list, so if the two lists ever differ in length the extra
            // tail entries are silently dropped.
            return addresses.Zip(sources, (mac, source) => new StaticMacAddress(mac, source)).ToList();
        }

        /// <summary>
        /// Sets the static mac table of a static mac table enabled inserted port.
        /// </summary>
        /// <param name="port">The static mac table enabled inserted port to set the static mac table of.</param>
        /// <param name="mactable">The static mac table.</param>
        /// <exception cref="BELROBEX.Common.Exceptions.BelrobexException">Port is not port of service.</exception>
        /// <exception cref="BELROBEX.Common.Exceptions.BelrobexException">Static mac table addon not in service.</exception>
        public void SetStaticMacTableForPort(INCPort port, List<StaticMacAddress> mactable)
        {
            // Duplicates are removed with the address comparer before writing, so the two parallel
            // lists stay aligned and no MAC is added twice to a port.
            var distinctMacAddresses = mactable.Distinct(new IStaticMacAddressEqualityComparer()).ToList();

            var methodResult = MethodResult.OK;

            // Both lists are written from the same deduplicated list in the same order, which
            // keeps the index alignment read back by GetStaticMacTableForPort.
            Service.SetPropertyValueList<string>(port, typeof(StaticMacTableAddressProperty).Name, distinctMacAddresses.Select(t => t.MacData).ToList(), ref methodResult);
            Service.SetPropertyValueList<int>(port, typeof(StaticMacTableSourceProperty).Name, distinctMacAddresses.Select(t => (int)(t.SourceType)).ToList(), ref methodResult);
        }

        public override IEnumerable<string> PrerequisiteAddons
        {
            get
            {
                return new[] { "EnableStickyMac" };
            }
        }

        public override string AddonType
        {
            get
            {
                return "StaticMacTableAddon";
            }
        }

        protected override Scenario GetAfterServiceLoadScenario(INode node, IService measuredService)
        {
            Scenario result = base.GetAfterServiceLoadScenario(node, measuredService);

            // With no measured state after a service load, everything configured is sent as a
            // fresh load with no removals.
            if (measuredService == null)
            {
                result.Combine(GetLoadScenario(node, null, false, new List<INCPort>()));
            }

            return result;
        }

        protected override Scenario GetLoadScenario(INode node, IService measuredService)
        {
            Scenario result = base.GetLoadScenario(node, measuredService);

            // The load path only adds steps when a measured state exists to diff against; the
            // no-measured case is covered after service load.
            if (measuredService != null)
            {
                result.Combine(GetLoadScenario(node, measuredService, false, new List<INCPort>()));
            }

            return result;
        }

        /// <summary>
        /// Creates the static-MAC-table load scenario of a node for this service in a given context.
        /// </summary>
        /// <param name="node">The node whose static-MAC-table addon to load.</param>
        /// <param name="measuredService">The service which measured static-MAC-table addon will serve as context for difference calculation.</param>
        /// <param name="reload">Specifies whether the sticky MAC set of the node shall be reloaded (e.g. due to a reboot).</param>
        /// <param name="excludePortList">The list of ports to be excluded from the load scenario as it will be added for them separately.</param>
        /// <returns>The static-mac-table load scenario of the node for this service.</returns>
        Scenario GetLoadScenario(INode node, IService measuredService, bool reload, List<INCPort> excludePortList)
        {
            // The base load scenario is included here as well, so a caller combining this result
            // also gets the base steps.
            Scenario result = base.GetLoadScenario(node, measuredService);

            IStaticMacTableCsm staticMacTableCsm = node.CSM as IStaticMacTableCsm;

            var serviceVfiId = Service.FindVfiId(node);

            // A VFI id of -1 or a node without static-MAC support yields only the base scenario.
            if (serviceVfiId != -1 && staticMacTableCsm != null)
            {
                StaticMacTableAddon measuredStaticMacTableAddon = null;
                if (measuredService != null)
                {
                    measuredStaticMacTableAddon = measuredService.GetServiceAddon<StaticMacTableAddon>();
                }

                // On reload the list of ports already done for this node is reset first, so every
                // eligible port is reloaded again.
                if (reload)
                {
                    lock (staticMacTableAlreadyLoadedForPort)
                    {
                        staticMacTableAlreadyLoadedForPort.ClearDictList(node);
                    }
                }

                AddressableEqualityComparer<INCPort >addressableEqualityComparer = new AddressableEqualityComparer<INCPort>();

                List<INCPort> staticMacTableEnabledPortsAlreadyReloaded;

                lock (staticMacTableAlreadyLoadedForPort)
                {
                    staticMacTableEnabledPortsAlreadyReloaded = staticMacTableAlreadyLoadedForPort.GetDictList(node);
                }
                // Only ports whose load owner is this node are handled, minus ports the caller
                // loads separately and ports already reloaded for this node.
                var staticMacTableEnabledPortsStillToLoad = GetStaticMacTableEnabledPorts().Where(p => p.LoadOwner.Address.Equals(node.Address)).Except(excludePortList, addressableEqualityComparer).Except(staticMacTableEnabledPortsAlreadyReloaded, addressableEqualityComparer);

                foreach (var port in staticMacTableEnabledPortsStillToLoad.ToList())
                {
                    List<string> markedForDeletionMacAddressesMeasuredPort = new List<string>();
                    List<string> alwaysAppliedMacAddressesMeasuredPort = new List<string>();

                    if (measuredStaticMacTableAddon != null)
                    {
                        // SingleOrDefault throws if the measured service holds two enabled ports
                        // with the same address.
                        var measuredServicePort = measuredStaticMacTableAddon.GetStaticMacTableEnabledPorts().SingleOrDefault(p => p.Address.Equals(port.Address));
                        var measuredMacAddressesPort = measuredServicePort != null ? measuredStaticMacTableAddon.GetStaticMacTableForPort(measuredServicePort) : new List<StaticMacAddress>();

                        markedForDeletionMacAddressesMeasuredPort = measuredMacAddressesPort.Where(m => m.SourceType == StaticMacSourcetype.MarkForDeletion).Select(t => t.MacData).ToList();
                        alwaysAppliedMacAddressesMeasuredPort = measuredMacAddressesPort.Where(m => m.SourceType != StaticMacSourcetype.MarkForDeletion).Select(t => t.MacData).ToList();
                    }

                    var macAddressesPort = GetStaticMacTableForPort(port);

                    List<string> markedForDeletionMacAddressesPort = macAddressesPort.Where(m => m.SourceType == StaticMacSourcetype.MarkForDeletion).Select(t => t.MacData).ToList();
                    List<string> alwaysAppliedMacAddressesPort = macAddressesPort.Where(m => m.SourceType != StaticMacSourcetype.MarkForDeletion).Select(t => t.MacData).ToList();

                    // Entries applied on the device but no longer in the plan must be removed, and
                    // MarkForDeletion entries are removed only if not already marked in the
                    // measured state. Example: measured {A,B}, planned {B,C} plus marked D gives
                    // remove {A,D}, add {C}.
                    List<string> deletedAlwaysAppliedMacAddressesPort = alwaysAppliedMacAddressesMeasuredPort.Except(alwaysAppliedMacAddressesPort).ToList();

                    List<string> macAddressesToBeRemoved = deletedAlwaysAppliedMacAddressesPort.Concat(markedForDeletionMacAddressesPort.Except(markedForDeletionMacAddressesMeasuredPort)).Distinct().ToList();
                    List<string> macAddressesToBeAdded = alwaysAppliedMacAddressesPort.Except(alwaysAppliedMacAddressesMeasuredPort).ToList();

                    // Without a measured state, or on reload after the device lost its set, there
                    // is nothing known to remove, so only additions are sent.
                    if (reload || measuredStaticMacTableAddon == null)
                    {
                        macAddressesToBeRemoved.Clear();
                    }

                    if (macAddressesToBeRemoved.Any() || macAddressesToBeAdded.Any())
                    {
                        // The label is only for the scenario comment; both lists non-empty gives
                        // MODIFY.
                        string actionText = macAddressesToBeAdded.Any() && macAddressesToBeRemoved.Any() ? "MODIFY" : macAddressesToBeRemoved.Any() ? "REMOVE" : reload ? "RELOAD" : "LOAD";
                        result.AddComment("{0}: Static MAC Table for Service={1} (VfiId={2}) Port={3}", actionText, Service.Address, serviceVfiId, port.Address);
                    }

                    // Removals are emitted before additions so a MAC moved within the port's table
                    // is freed first.
                    foreach (var macToRemove in macAddressesToBeRemoved)
                    {
                        result.Combine(staticMacTableCsm.RemoveStaticMacEntry(serviceVfiId, port, macToRemove));
                    }
                    foreach (var macToAdd in macAddressesToBeAdded)
                    {
                        result.Combine(staticMacTableCsm.AddStaticMacEntry(serviceVfiId, port, macToAdd));
                    }
                    // Reloaded ports are recorded per node so a later reload in the same round
                    // skips them.
                    if (reload)
                    {
                        lock (staticMacTableAlreadyLoadedForPort)
                        {
                            staticMacTableAlreadyLoadedForPort.AddToDictListIfNotExists(node, port);
                        }
                    }
                }
            }

            // A normal load ends the reload round and forgets the per-node record.
            if (!reload)
            {
                lock (staticMacTableAlreadyLoadedForPort)
                {
                    staticMacTableAlreadyLoadedForPort.ClearDictList(node);
                }
            }

            return result;
        }

        /// <summary>
        /// Guarded by locking itself, since domain events and load calls may touch it from
        /// different threads.
        /// </summary>
        readonly Dictionary<INode, List<INCPort>> staticMacTableAlreadyLoadedForPort = new Dictionary<INode, List<INCPort>>();


        /// <summary>
        /// Is triggered on a domain event.
        /// </summary>
        /// <param name="domainEvent">The domain event</param>
        /// <returns>Indicates whether the domain event has been handled by this handler or not.</returns>
        public bool Handle(StickyMacLoadEvent domainEvent)
        {
            if (domainEvent != null)
            {
                if (ReferenceEquals(domainEvent.Service, Service))
                {
                    // When sticky MAC is turned off, the static table is reloaded for every port
                    // except the given trusted ports.
                    if (!domainEvent.NewStickyMacState)
                    {
                        domainEvent.Scenario.Combine(GetLoadScenario(domainEvent.Node, null, true, domainEvent.TrustedPorts));
                    }
                    else if (domainEvent.NewTrustedPorts.Any())
                    {
                        // When sticky MAC is on and ports became trusted, all other enabled ports
                        // are excluded, so only the newly trusted ports are reloaded.
                        List<INCPort> excludePortList = GetStaticMacTableEnabledPorts().Except(domainEvent.NewTrustedPorts, new AddressableEqualityComparer<INCPort>()).ToList();
                        domainEvent.Scenario.Combine(GetLoadScenario(domainEvent.Node, null, true, excludePortList));
                    }
                    // Returns true for any event of this service, even when no steps were added.
                    return true; // is handled
                }
            }
            return false; // not handled
        }

        /// <summary>
        /// Frees all resources claimed by the addon.
        /// </summary>
        /// <param name="disposing">Indicates whether the dispose is called regularly or by the finalizer.
        /// It makes sense to dispose managed objects only if the dispose is called because of a regular reason (e.g. user directly calls dispose).
        /// If the dispose is called by the finalizer it won't make sense to dispose managed objects because they might
        /// be already disposed/freed by the garbage collector.</param>
        protected override void Dispose(bool disposing)
        {
            // Only the first call unregisters; later calls do nothing.
            if (!IsDisposed)
            {
                BELROBEX.Common.DomainEvents.Unregister(this);
                IsDisposed = true;
            }
        }




        /// <summary>
        /// Returns the static mac table enabled ports in the current service.
        /// </summary>
        /// <returns>A list of the static mac table enabled Ports in the current service.</returns>
        /// <exception cref="BELROBEX.Common.Exceptions.BelrobexException">Static mac table addon not in service.</exception>
        public List<INCPort> GetStaticMacTableEnabledPorts()
        {
            // A port counts as enabled only by implementing the static-MAC-enabled port interface.
            return Service.InsertedPorts.Where(p => p is IStaticMacTableEnabledPort).ToList();
        }

    }
}
