using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.MRP
{
    /// <summary>
    /// Representation of a VLAN IP-Ring.
    /// </summary>
    public class MRP : RingProtectionBase<IMRPNode, IMRPExternalDevice>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MRP" /> class.
        /// </summary>
        /// <param name="owner">The <see cref="INetworkElementContainer" /> the <see cref="Protocol" /> belongs to.</param>
        /// <param name="service">The current <see cref="IService" />.</param>
        /// <param name="name">The name. Required for the GetDescription function</param>
        public MRP(INetworkElementContainer owner, IVlanService service, string name, ref MethodResult result)
            : this(owner, service, name, "MRP", ref result)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MRP" /> class.
        /// </summary>
        /// <param name="owner">The <see cref="INetworkElementContainer" /> the <see cref="Protocol" /> belongs to.</param>
        /// <param name="service">The current <see cref="IService" />.</param>
        /// <param name="name">The name. Required for the GetDescription function</param>
        /// <param name="protocolTypeName">The name of the protocol type.</param>
        public MRP(INetworkElementContainer owner, IVlanService service, string name, string protocolTypeName, ref MethodResult result)
               : base(owner, service, name, protocolTypeName, ref result)
        {
        }

        /// <summary>
        /// Default constructor for loading purposes.
        /// </summary>
        /// <param name="owner">The <see cref="INetworkElementContainer" /> the <see cref="Protocol" /> belongs to.</param>
        /// <param name="databaseId">The database identifier.</param>
        public MRP(INetworkElementContainer owner, int databaseId)
            : base(owner, databaseId)
        {
        }

        /// <summary>
        /// Default constructor for creating from an <see cref="MRP" />.
        /// </summary>
        /// <param name="owner">The <see cref="INetworkElementContainer" /> the <see cref="Protocol" /> belongs to.</param>
        /// <param name="name">The name.</param>
        /// <param name="guid">The globals unique identifier used to identify previously loaded protocols.</param>
        public MRP(INetworkElementContainer owner, string name, Guid guid)
            : this(owner, name, "MRP", guid)
        {
        }

        /// <summary>
        /// Default constructor for creating from an <see cref="MRP" />.
        /// </summary>
        /// <param name="owner">The <see cref="INetworkElementContainer" /> the <see cref="Protocol" /> belongs to.</param>
        /// <param name="name">The name.</param>
        /// <param name="protocolTypeName">The name of the protocol type.</param>
        /// <param name="guid">The globals unique identifier used to identify previously loaded protocols.</param>
        public MRP(INetworkElementContainer owner, string name, string protocolTypeName, Guid guid)
            : base(owner, name, protocolTypeName, guid)
        {
        }

        /// <summary>
        /// Read from the application settings on every access, so a changed setting applies to the
        /// next check without rebuilding the protocol.
        /// </summary>
        protected override int MaxAllowedProtocols => NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxMRPInstancesPerNode");

        /// <summary>
        /// The name of this <see cref=" ProtocolType"/>.
        /// </summary>
        public static string ProtocolTypeName => "MRP";

        /// <summary>
        /// Inserts a port under the current network element if possible.
        /// </summary>
        /// <param name="port">The port.</param>
        /// <returns>
        /// <c>True</c> if the port was inserted, otherwise <c>False</c>.
        /// </returns>
        public override bool InsertPort(INCPort port)
        {
            // The base class decides whether the port may join; the card is only added once the
            // port itself was accepted.
            if (!base.InsertPort(port))
            {
                return false;
            }
            MethodResult result = new MethodResult();
            // LoadOwner may not be a card; the as-cast then yields null, the type test below fails
            // and no card is added.
            ICard card = port.LoadOwner as ICard;
            if (card is IMRPLoadableElementNC)
            {
                // The result is local and not inspected, so a failure to add the card never turns
                // a successful port insert into false.
                AddElementToProtocol(card, ref result);
            }

            return true;
        }

        /// <summary>
        /// Gets the load NC element scenarios.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <returns>The corresponding <see cref="Scenario" /> for the given element. <c>Null</c> if the element is not supported by this <see cref="Protocol" />.</returns>
        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            var nde = element as IMRPLoadableElementNC;
            return nde?.GetLoadNCElementScenarios(this);
        }

        /// <summary>
        /// Gets the modify NC element scenarios.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="changedProperties">The changed properties.</param>
        /// <param name="measuredModel">The measured model.</param>
        /// <returns>The corresponding <see cref="Scenario" /> for the given element. <c>Null</c> if the element is not supported by this <see cref="Protocol" />.</returns>
        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            var nde = element as IMRPLoadableElementNC;
            return nde?.GetModifyNCElementScenarios(this, changedProperties, measuredModel);
        }

        /// <summary>
        /// Gets the PDE scenarios of the specified element.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="pdesToLoad">The PDEs to load.</param>
        /// <param name="pdesToUnload">The PDEs to unload.</param>
        /// <param name="pdesToModify">The PDEs to modify.</param>
        /// <param name="measuredModel">The measured model.</param>
        /// <returns>The corresponding <see cref="Scenario" /> for the given element. <c>Null</c> if the element is not supported by this <see cref="Protocol" />.</returns>
        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element, ICollection<IProtocolDependentElement> pdesToLoad, ICollection<IProtocolDependentElement> pdesToUnload, ICollection<PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
        {
            // When the element is not an MRP loadable element, nde is null but the helper is still
            // built and prepared; only the final call is skipped and null is returned.
            var nde = element as IMRPLoadableElementNC;
            var loadHelper = new MRPLoadHelper(this, nde, pdesToLoad, pdesToUnload, pdesToModify, measuredModel);
            // Preparations must run before the element builds its scenarios, because they fill
            // VfiId, ConnectionPorts, DoNotLoadCsm and VlanIdChanged, which the element reads from
            // the helper.
            loadHelper.PerformPreparations();
            return nde?.GetPDEModificationScenarios(loadHelper);
        }

        /// <summary>
        /// Gets the unload NC element scenarios.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="measuredModel">The measured model.</param>
        /// <param name="nc">The NC.</param>
        /// <returns>The corresponding <see cref="Scenario" /> for the given element. <c>Null</c> if the element is not supported by this <see cref="Protocol" />.</returns>
        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element, IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var nde = element as IMRPLoadableElementNC;
            var unloadHelper = new MRPUnloadHelper(nc, this, Owner, measuredModel);
            // Occupied backend ports are gathered first so the element's unload scenario can keep
            // ports that other MRP instances still use.
            unloadHelper.DoUnloadPreparations();
            return nde?.GetUnloadNCElementScenarios(unloadHelper);
        }

        /// <summary>
        /// Before enabling, refuses the instance if any of its nodes already carries the maximum
        /// number of other enabled MRP instances.
        /// </summary>
        protected internal override void EnableProtocol(ref MethodResult result)
        {
            // The per-node limit only applies to the planned model; a measured model is enabled as
            // read from the devices.
            if (!MeasuredModel)
            {
                // For each node of this instance's ports, counts other enabled MRP instances that
                // also have a port on that node. Example: with a limit of 2 and two others already
                // on node A, A is reported. A node with several ports here appears once per port.
                var nodes = InsertedPorts.Select(p => p.Node).Where(n => n.GetEnabledProtocols<MRP>().Count(p => p != this && p.InsertedPorts.Select(o => o.Node).Contains(n)) >= this.MaxAllowedProtocols).ToList();
                if (nodes.Count > 0)
                {
                    // All offending node addresses go into one error, so the user sees every node
                    // over the limit at once.
                    string addresses = string.Join(", ", nodes.Select(n => n.Address));
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAllowedRingProtectionProtocolsExceeded, this.ProtocolType, MaxAllowedProtocols, addresses));
                    // Returning without calling the base leaves the protocol disabled when the
                    // limit is exceeded.
                    return;
                }
            }
            base.EnableProtocol(ref result);
        }

        /// <summary>
        /// Collects the protocol's own data plus the properties of every external device reached
        /// through the inserted ports.
        /// </summary>
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            var data = new MRPMonitoringData();
            MRPMonitoringDataHandler handler = new MRPMonitoringDataHandler(data);
            handler.SetProtocolData(new MRPProtocolData(Address));
            foreach (IMRPExternalDevice externalDevice in this.GetInvolvedExternalDevices(InsertedPorts))
            {
                var properties = externalDevice.GetProperties();
                handler.AddInvolvedNode(externalDevice.Address, properties);
            }

            return data;
        }
    }
}
