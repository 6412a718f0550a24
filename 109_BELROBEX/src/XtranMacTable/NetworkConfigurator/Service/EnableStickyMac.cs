using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// Handles the global Sticky MAC configuration of a whole service.
    /// </summary>
    public class EnableStickyMac : AbstractServiceAddon<IService>, IEnableStickyMac
    {
        /// <summary>
        /// The property name under which the trusted ports list is stored in the property containers.
        /// </summary>
        private const string EXCLUDE_PORTS_PROPNAME = "TrustedPorts";

        /// <summary>
        /// Initializes a new instance of the <see cref="EnableStickyMac"/> class.
        /// </summary>
        /// <param name="service">The service for which the addon is to be created.</param>
        public EnableStickyMac(IService service)
            : base(service)
        {
        }

        /// <summary>
        /// Need custom properties on e.g. vfis and on acs.
        /// </summary>
        /// <param name="propertyContainer">The property container for which the properties shall be created.</param>
        /// <param name="addedElement">The added element for which the properties are to be created.</param>
        /// <returns>
        /// A list of properties that were created for the argument <paramref name="addedElement"/> and that will then be
        /// held in the argument <paramref name="propertyContainer"/> by the infrastructure.
        /// </returns>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter",
            Justification = "The argument equals the argument in the base class the method is overriding.")]
        protected override List<IProperty> InternalCreatePropertiesForAddedNetworkElement(
            IServiceNetworkElementProperties propertyContainer, IElementNc addedElement)
        {
            var returnList = base.InternalCreatePropertiesForAddedNetworkElement(propertyContainer, addedElement);

            // A VFI gets the per-node sticky flag and an AC gets the trusted flag. Both default to
            // false, so a new element is neither sticky nor trusted.
            if (addedElement.AddressType == AddressType.ServiceAddress)
            {
                returnList.Add(new GenericNCProperty<bool>(propertyContainer, new EnableStickyMacForVfiProperty(), false));
            }

            if (addedElement.AddressType == AddressType.ServiceAddress)
            {
                returnList.Add(new GenericNCProperty<bool>(propertyContainer, new TrustedPortProperty(), false));
            }

            return returnList;
        }

        #region IEnableStickyMac Members

        /// <summary>
        /// Returns true, if the service contains Xtran connections.
        /// </summary>
        /// <value>True if the service contains Xtran connections.</value>
        public bool IsSupportedService
        {
            get
            {
                // Only Xtran connections with a topology other than None count. An empty
                // connection list gives false.
                return Service.ConnectionList.Any(c => c is IXtranConnection && (c as IXtranConnection).TopologyType != NCDefinitions.TopologyTypes.None);
            }
        }

        /// <summary>
        /// Gets a boolean which shows if the Sticky Mac support is enabled for all vfis of a service.
        /// </summary>
        /// <returns>TRUE if every vfi of a service has the sticky mac function enabled. With a service with no vfis, this method returns true. Returns FALSE if one of the vfis has sticky mac disabled.</returns>
        public bool GetStickyMacEnabledForEntireService()
        {
            // Stops at the first node without the flag. With no inserted nodes the service counts
            // as enabled.
            bool stickyMacEnabledGlobally = true;
            foreach (INode node in Service.InsertedNodes)
            {
                if (!GetStickyMacEnabledForVfi(node))
                {
                    stickyMacEnabledGlobally = false;
                    break;
                }
            }

            return stickyMacEnabledGlobally;
        }

        /// <summary>
        /// Gets a boolean which shows if the Sticky Mac support is enabled for at least one vfi of a service.
        /// </summary>
        /// <returns>TRUE if at least one vfi of a service has the sticky mac function enabled. FALSE if all vfis have sticky mac disabled.</returns>
        [SuppressMessage("ReSharper", "ReplaceWithSingleCallToAny", Justification = "This is more readable.")]
        public bool GetStickyMacEnabledForOneOfTheNodes()
        {
            // With no inserted nodes this gives false, whereas GetStickyMacEnabledForEntireService
            // gives true.
            bool stickyMacEnabledForOneOfTheNodes = false;
            foreach (INode node in Service.InsertedNodes)
            {
                if (GetStickyMacEnabledForVfi(node))
                {
                    stickyMacEnabledForOneOfTheNodes = true;
                    break;
                }
            }

            return stickyMacEnabledForOneOfTheNodes;
        }

        /// <summary>
        /// Configures the StickyMac support for the service.
        /// </summary>
        /// <param name="enableStickyMac">If true, enables StickyMac, else will disable it.</param>
        /// <param name="result">If the configuration fails due to a limitation, contains the error code with error code with apprpriate details.</param>
        public void SetStickyMacEnabledForEntireService(bool enableStickyMac, ref MethodResult result)
        {
            // All nodes share one result. After the first conflict the remaining nodes keep their
            // old flag, while nodes handled before it stay changed.
            foreach (INode node in Service.InsertedNodes)
            {
                SetStickyMacEnabledForVfi(node, enableStickyMac, ref result);
            }

            // remove all globally trusted ports when resetting the StickyMac support
            if (!enableStickyMac)
            {
                // This runs after the node loop, so the entire-service check inside it already
                // sees the disabled flags and every sticky-capable port is written as untrusted.
                SetStickyMacTrustedPortsForService(new List<Address>(), ref result);
            }
        }

        /// <summary>
        /// Configures the StickyMac support for the node's VFI.
        /// </summary>
        /// <param name="node">The node whose VFI is to be configured.</param>
        /// <param name="enableStickyMac">If true, enables StickyMac, else will disable it.</param>
        /// <param name="result">If the configuration fails due to a limitation, contains the error code with appropriate details.</param>
        public void SetStickyMacEnabledForVfi(INode node, bool enableStickyMac, ref MethodResult result)
        {
            // Enabling is refused on a node with MAC limitation while any of its sticky-capable
            // ports is still untrusted. The error is only added while result is still successful,
            // so only the first conflict is reported. Disabling never raises it.
            if (result.Success && enableStickyMac && node.IsMacLimitationEnabled() && HasStickyMacEnabledPorts(node))
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.StickyMacAndMacLimitCannotBeEnabledOnSameNode, node.Address));
            }

            // Nothing is written once result holds an error, whether that error comes from this
            // node or from an earlier call sharing the same result.
            if (result.Success)
            {
                Service.SetPropertyValue<EnableStickyMacForVfiProperty, bool>(node, enableStickyMac);
            }
        }

        /// <summary>
        /// Gets a boolean which shows if the service has a sticky mac enabled port.
        /// </summary>
        /// <param name="node">The node for which to check the port's sticky mac state.</param>
        /// <returns>True if the service has at least one port with stickymac support enabled.</returns>
        public bool HasStickyMacEnabledPorts(INode node)
        {
            var trustedPorts = GetTrustedPorts(node);
            var stickyMacEnabledPorts = Service.GetInsertedPorts(node, true);
            // True means at least one port of the node is not trusted. Example: with ports A, B
            // and C where A is trusted, B and C remain and the result is true; with all three
            // trusted the result is false. Except uses the ports' default equality.
            return stickyMacEnabledPorts.Except(trustedPorts).Any();
        }

        /// <summary>
        /// Gets trusted ports for a node.
        /// </summary>
        /// <param name="node">The node whose trusted ports are to be determined.</param>
        /// <returns>The list of globally trusted ports of the node.</returns>
        private IEnumerable<INCPort> GetTrustedPorts(INode node)
        {
            return from p in this.GetStickyMacTrustedPortsForService() where p.NodeAddress.Equals(node.Address) select p;
        }

        /// <summary>
        /// Gets a boolean which shows if the StickyMac support is enabled for the VFI of the node.
        /// </summary>
        /// <param name="node">The node for which the Sticky Mac status is to be retrieved.</param>
        /// <returns>True if Sticky Mac support is enabled.</returns>
        public bool GetStickyMacEnabledForVfi(INode node)
        {
            return Service.GetPropertyValue<EnableStickyMacForVfiProperty, bool>(node);
        }

        /// <summary>
        /// Gets the list of ports trusted by StickyMac.
        /// </summary>
        /// <returns>The list of physical trusted ports of the service.</returns>
        public List<INCPort> GetStickyMacTrustedPortsForService()
        {
            // Contains only sticky-capable ports with the trusted flag set, in InsertedPorts
            // order. The list is empty when no port is trusted.
            var trustedPorts = new List<INCPort>();
            foreach (var port in GetStickyMacEnabledPorts())
            {
                if (this.Service.GetPropertyValue<TrustedPortProperty, bool>(port))
                {
                    trustedPorts.Add(port);
                }
            }

            return trustedPorts;
        }

        /// <summary>
        /// Sets the trusted ports of service by using StickyMac.
        /// </summary>
        /// <param name="trustedPorts">The addresses of the ports that are to be trusted.</param>
        /// <param name="result">If an error occurs, contains all errors that occured. If the enabled sticky mac setting or the port setting fail due to a defined limitation, the appropriate error code is contained in the result.</param>
        public void SetStickyMacTrustedPortsForService(List<Address> trustedPorts, ref MethodResult result)
        {
            // This is read once before the loop. The conflict check applies only when every node
            // has sticky MAC enabled, and a service with no nodes also counts as enabled.
            bool stickyMacEnabled = this.GetStickyMacEnabledForEntireService();
            foreach (var port in GetStickyMacEnabledPorts())
            {
                INode node = port.Node;
                // Addresses in the list that match no sticky-capable port are ignored. An empty
                // list makes every such port untrusted.
                bool trusted = trustedPorts.Contains(port.Address);
                // A port of a node with MAC limitation may only be left untrusted while sticky MAC
                // is off. If result already holds an error, the check is skipped and the port is
                // still written.
                if (result.Success && stickyMacEnabled && !trusted && node.IsMacLimitationEnabled())
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.StickyMacAndMacLimitCannotBeEnabledOnSameNode, node.Address));
                    // Ports handled before the conflicting one are already written, and the
                    // remaining ones keep their previous flag.
                    return;
                }

                Service.SetPropertyValue<TrustedPortProperty, bool>(port, trusted);
            }
        }

        /// <summary>
        /// Gets a list of all sticky mac enabled ports.
        /// </summary>
        /// <returns>The list of Ethernet ports, which can be configured with the StickyMac addon.</returns>
        public List<INCPort> GetStickyMacEnabledPorts()
        {
            return (from p in Service.InsertedPorts
                    where p is IStickyMacEnabledPort
                    select p).ToList();
        }
        #endregion

        #region AbstractServiceAddon<IService> Members

        /// <summary>
        /// Gets the type of this addon as a string. The infrastructure uses this to store all addons in the database.
        /// </summary>
        /// <value>A string which uniquely identifies the addon type to the infrastructure.</value>
        public override string AddonType
        {
            get
            {
                // Addons are stored under this string, so it must stay stable and distinct from
                // other addon types.
                return "EnableStickyMac";
            }
        }

        /// <summary>
        /// Get the load scenario contributions for a node that were contributed by this service addon.
        /// </summary>
        /// <param name="node">The node for which the load scenario is to be determined.</param>
        /// <param name="measuredService">The measured service instance, if available, used for comparison already.</param>
        /// <returns>The Scenario needed to load this node correctly during load.</returns>
        protected override Scenario GetLoadScenario(INode node, IService measuredService)
        {
            Scenario scenario = base.GetLoadScenario(node, measuredService);

            var csm = node.CSM as IMacTableCsm;
            int vpslId = Service.FindVfiId(node);
            // Nodes without a VFI id (-1), or whose CSM does not implement IMacTableCsm,
            // contribute nothing beyond the base scenario.
            if (vpslId != -1 && csm != null)
            {
                var isVfiSticky = GetStickyMacEnabledForVfi(node);

                // Without a measured service only a sticky VFI gets commands. With one, the VFI
                // and AC state are written even when false, so disabling is sent as well.
                if (measuredService != null || isVfiSticky)
                {
                    scenario.Combine(csm.SetVfiStickyMacEnabled(vpslId, isVfiSticky));

                    var pseudoWires = Service.GetPseudoWiresForNode(node);
                    var allPorts = Service.GetInsertedPorts(node, false);
                    // This is the trusted port list of the whole service, not only of this node.
                    var allTrustedPorts = GetStickyMacTrustedPortsForService();

                    scenario.Combine(csm.SetAcStickyMacEnabled(pseudoWires, allPorts, allTrustedPorts, isVfiSticky));
                }

                if (measuredService != null)
                {
                    // The measured service must contain exactly one node with this node's address,
                    // otherwise Single below throws.
                    var measuredSticky = measuredService.GetServiceAddon<EnableStickyMac>();

                    // get the Vfi sticky mac identity info of both services to compare if the Vfi was changed
                    bool loadVfiSticky = measuredSticky.GetStickyMacEnabledForVfi(measuredService.InsertedNodes.Single(n => n.Address.Equals(node.Address)));

                    var allTrustedPorts = GetStickyMacTrustedPortsForService();
                    var measuredAllTrustedPorts = measuredSticky.GetStickyMacTrustedPortsForService();
                    var portComparer = new AddressableEqualityComparer<INCPort>();

                    // trusted ports in the net model AND NOT in the database
                    var portsToAdd = measuredAllTrustedPorts.Except(allTrustedPorts, portComparer).ToList();

                    // trusted ports in the database AND NOT in the net model
                    var portsToRemove = allTrustedPorts.Except(measuredAllTrustedPorts, portComparer).ToList();

                    // if it is different, disabled Vfi don't need the trusted ports.
                    if (loadVfiSticky != isVfiSticky || (isVfiSticky && (portsToAdd.Any() || portsToRemove.Any())))
                    {
                        // A sticky VFI sends the planned trusted ports, while a VFI being disabled
                        // sends the measured ones. Example: planned off and measured on with
                        // trusted P1 gives P1 as the source.
                        var trustedPortSource = isVfiSticky ? allTrustedPorts : measuredAllTrustedPorts;

                        var stickyMacLoadEvent = new StickyMacLoadEvent(this.Service, measuredService, node, isVfiSticky, trustedPortSource, portsToAdd, portsToRemove);

                        BELROBEX.Common.DomainEvents.Raise(stickyMacLoadEvent);
                        // The event's Scenario is read right after Raise, so anything handlers
                        // contribute must be set on it by then.
                        scenario.Combine(stickyMacLoadEvent.Scenario);
                    }
                }
            }

            return scenario;
        }
        #endregion

        /// <summary>
        /// Handles the wizard step for which a check is to be done, if a StickyMac configuration action is allowed to be applied.
        /// </summary>
        /// <typeparam name="TDatahandlerType">The type of the wizard data handler</typeparam>
        /// <param name="wizardDataHandler">The wizard data handler used by the wizard command when asking the service for the appropriate method to call.</param>
        /// <param name="result">Contains the method result with error and remark info. Contains success as result, if the wizard datahandler does not have a remark telling the quiet fail result. Used to be set not successful, if an error occurs while processing this method.</param>
        public override void HandleWizardStep<TDatahandlerType>(TDatahandlerType wizardDataHandler, ref MethodResult result)
        {
            var quietFailMacLimitEnabled = new NCMethodResult(NCErrorCode.StickyMacAndMacLimitCannotBeEnabledOnSameNode);
            var macLimitWithStickyMac = new NCMethodResult(NCErrorCode.StickyMacAndMacLimitCannotBeEnabledOnSameNode);

            // The limitation-with-sticky remark is kept only while the quiet-fail remark is
            // present, the service is supported and at least one node is sticky. Otherwise a
            // remark left by an earlier pass is removed. result is never changed here.
            if (wizardDataHandler.Remarks.Contains(quietFailMacLimitEnabled)
                && IsSupportedService
                && GetStickyMacEnabledForOneOfTheNodes())
            {
                wizardDataHandler.Remarks.AddIfNotInList(macLimitWithStickyMac);
            }
            else if (wizardDataHandler.Remarks.Contains(macLimitWithStickyMac))
            {
                wizardDataHandler.Remarks.Remove(macLimitWithStickyMac);
            }
        }

        /// <summary>
        /// Handles the wizard step for which the recreation of the service is to be done. Reverts the StickyMac
        /// configuration for the service.
        /// </summary>
        /// <typeparam name="TDatahandlerType">The type of the wizard data handler.</typeparam>
        /// <param name="wizardDataHandler">Data handler used by the wizard command when asking the service for the appropriate method to call.</param>
        /// <param name="result">Contains the method result with error and remark info. Used to be set not successful, if an error occurs while processing this method.</param>
        public override void HandleRecreateService<TDatahandlerType>(TDatahandlerType wizardDataHandler, ref MethodResult result)
        {
            // Both steps are compared as integers. Only the CreateService step disables sticky MAC
            // on every node and clears all trusted ports.
            if ((int)wizardDataHandler.WizardData.WizardStep == (int)ServiceWizardDataHandler.ServiceWizardStep.createService)
            {
                SetStickyMacEnabledForEntireService(false, ref result);
            }
        }

        /// <summary>
        /// Property implementation for the sticky mac functionality. Tells whether Sticky Mac is enabled for the vfi.
        /// </summary>
        private class EnableStickyMacForVfiProperty : NCPropertyImplementation<bool>
        {
            /// <summary>
            /// Returns the default value of the property (type irrelevant). Should throw an exception when called again
            /// with the same property setup.
            /// </summary>
            /// <returns>The default value of the property when not yet configured.</returns>
            public override bool GetDefaultValue()
            {
                return false;
            }
        }

        /// <summary>
        /// Property implementation for the sticky mac functionality. Tells whether the port is trusted.
        /// </summary>
        private class TrustedPortProperty : NCPropertyImplementation<bool>
        {
            /// <summary>
            /// Returns the default value of the property (type irrelevant). Should throw an exception when called again
            /// with the same property setup.
            /// </summary>
            /// <returns>The default value of the property when not yet configured.</returns>
            public override bool GetDefaultValue()
            {
                return false;
            }
        }
    }
}
