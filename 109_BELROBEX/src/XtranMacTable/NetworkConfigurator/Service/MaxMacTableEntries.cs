using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;

namespace BELROBEX.XtranMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// Handles the generic mac limits configuration of a whole service.
    /// </summary>
    public class MaxMacTableEntries : AbstractServiceAddon<IService>, IMaxMacTableEntries
    {
        /// <summary>
        /// Defines the maximum of mac entries the vfi of Xtran will support.
        /// </summary>
        public const int MaxMacTableEntriesForVfi = 32767;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaxMacTableEntries"/> class.
        /// </summary>
        /// <param name="service">The service for which the addon is to be created.</param>
        public MaxMacTableEntries(IService service)
            : base(service)
        {
        }

        /// <summary>
        /// Sets the necessary InSync properties for wizard steps after vfi creation.
        /// </summary>
        /// <param name="wizardStage">The stage active while calling this method.</param>
        /// <param name="result">MethodResult to note any error conditions.</param>
        public override void InitializePropertyValues(ServiceWizardStage wizardStage, ref MethodResult result)
        {
            base.InitializePropertyValues(wizardStage, ref result);
            // Runs only from the EditService stage on, and only if the base call succeeded.
            if (result.Success && wizardStage >= ServiceWizardStage.Reserve)
            {
                foreach (var node in Service.AllInvolvedNodes)
                {
                    // A stored 0 means no limit was chosen yet, so such nodes with MAC limitation
                    // get the default. A rejected default adds to result, and the loop goes on
                    // with the next node.
                    if (GetMaxMacTableEntriesForVfi(node) == 0 && node.IsMacLimitationEnabled())
                    {
                        SetMaxMacTableEntriesForVfi(node, this.GetDefaultMacLimitValue(), ref result);
                    }
                }
            }
        }

        #region AbstractServiceAddon<IService> Members

        /// <summary>
        /// Need custom properties on vfis for the MAX value of learned mac addresses.
        /// </summary>
        /// <param name="propertyContainer">The property container for which the properties shall be created.</param>
        /// <param name="addedElement">The added element for which the properties are to be created.</param>
        /// <returns>A list of properties that were created for the argument <paramref name="addedElement"/> and that will then be
        /// held in the argument <paramref name="propertyContainer"/> by the infrastructure.</returns>
        [SuppressMessage("StyleCop.CSharp.NamingRules", "SA1313:ParameterNamesMustBeginWithLowerCaseLetter", Justification = "The Argument is identical to the overriden Method in the baseclass.")]
        protected override List<IProperty> InternalCreatePropertiesForAddedNetworkElement(
            IServiceNetworkElementProperties propertyContainer,
            IElementNc addedElement)
        {
            var returnList = base.InternalCreatePropertiesForAddedNetworkElement(propertyContainer, addedElement);
            if (addedElement.AddressType == AddressType.ServiceAddress)
            {
                // Only VFIs carry the limit, and it starts at 0.
                returnList.Add(new GenericNCProperty<int>(propertyContainer, new MaxMacTableEntriesForVfiProperty(), false));
            }

            return returnList;
        }

        /// <summary>
        /// Gets the type of this addon as a string. The infrastructure uses this to store all addons in the database.
        /// </summary>
        /// <value>A string which uniquely identifies the addon type to the infrastructure.</value>
        public override string AddonType
        {
            get
            {
                return "MaxMacTableEntries";
            }
        }

        #endregion

        #region IMaxMacTableEntries Members

        /// <summary>
        /// Gets if the service supports XtranConnections and is supported.
        /// </summary>
        public bool IsSupportedService
        {
            get { return Service.ConnectionList.Any(c => c is IXtranConnection && (c as IXtranConnection).TopologyType != NCDefinitions.TopologyTypes.None); }
        }

        /// <summary>
        /// Sets the mac table limit for the service or rather the node's vfi.
        /// </summary>
        /// <param name="node">The node whose vfi is to be configured.</param>
        /// <param name="newMaxValue">The maximum allowed amount of mac entries for the service.</param>
        /// <param name="result">If the given configuration is not possible the result contains the <seealso cref="NCErrorCode.MaximumNumberOfMacAddressesReached"/></param>
        public void SetMaxMacTableEntriesForVfi(INode node, int newMaxValue, ref MethodResult result)
        {
            int macTableCapacity = 0;
            foreach (var c in node.GetAllMacTableEntriesConfigurations())
            {
                // Sums the limits of all limit configurations on the node, with newMaxValue in
                // place of this service's own limit. Example: others at 20000 and 12500 plus 500
                // gives 33000, which is above 32767, so it is rejected. Unset limits count as 0
                // here.
                macTableCapacity += c == this ? newMaxValue : c.GetMaxMacTableEntriesForVfi(node);
            }

            // This check runs even when result already holds an error. Nothing is written when it
            // fails.
            if (macTableCapacity > MaxMacTableEntriesForVfi)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.MaximumNumberOfMacAddressesReached, macTableCapacity, MaxMacTableEntriesForVfi, node.Address));
                return;
            }
            else if (result.Success && newMaxValue > 0 && node.IsStickyMacEnabled())
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.StickyMacAndMacLimitCannotBeEnabledOnSameNode, node.Address));
                return;
            }

            Service.SetPropertyValue<MaxMacTableEntriesForVfiProperty, int>(node, newMaxValue, ref result);
        }

        /// <summary>
        /// Gets the mac table limit for the vfi of the node.
        /// </summary>
        /// <param name="node">The node whose vfi's limit is to be determined.</param>
        /// <returns>The maximum allowed amount of mac entries for the vfi of the node.</returns>
        public int GetMaxMacTableEntriesForVfi(INode node)
        {
            return Service.GetPropertyValue<MaxMacTableEntriesForVfiProperty, int>(node);
        }

        /// <summary>
        /// Gets the default maxValue for the mac address table
        /// </summary>
        /// <returns>Integervalue of the default limit</returns>
        public int GetDefaultMacLimitValue()
        {
            var macLimitService = this.Service as IMacLimitEnabledService;
            // Services not implementing IMacLimitEnabledService fall back to a fixed 500.
            return macLimitService != null ? macLimitService.GetDefaultMacLimitValue() : 500;
        }

        #endregion

        /// <summary>
        /// Property implementation for the mac table address number.
        /// </summary>
        private class MaxMacTableEntriesForVfiProperty : NCPropertyImplementation<int>
        {
            /// <summary>
            /// Returns the default value of the property (type irrelevant). Should throw an exception when called again
            /// with the same property setup.
            /// </summary>
            /// <returns>The default value of the property when not yet configured.</returns>
            public override int GetDefaultValue()
            {
                // 0 stands for no limit configured, and load turns it into the VFI maximum.
                return 0;
            }

            /// <summary>
            /// Returns the minimum allowed absolut value (property format).
            /// </summary>
            /// <returns>The minimum value.</returns>
            public override int GetMinimum()
            {
                return 0;
            }

            /// <summary>
            /// Returns the maximum allowed absolut value (property format).
            /// </summary>
            /// <returns>The maximum value.</returns>
            public override int GetMaximum()
            {
                // This is the same value as MaxMacTableEntriesForVfi, so keep both in step.
                return 32767;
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
            var scenario = base.GetLoadScenario(node, measuredService);

            var csm = node.CSM as IMacTableCsm;
            int vplsId = Service.FindVfiId(node);
            // Nodes without a VFI id (-1) or an IMacTableCsm add nothing.
            if (vplsId != -1 && csm != null)
            {
                // User may or may not have configured a max mac value.
                // If no value is configured the service property just defaults to zero.
                int newMaxValue = GetMaxMacTableEntriesForVfi(node);
                if (newMaxValue == 0)
                {
                    newMaxValue = MaxMacTableEntriesForVfi;
                }

                // Without a measured service a limit is only sent when it differs from the
                // maximum. With one it is always sent, so a return to the maximum reaches the node
                // too. Example: stored 0 sends nothing, and stored 1000 sends 1000.
                if (measuredService != null || newMaxValue != MaxMacTableEntriesForVfi)
                {
                    scenario.Combine(csm.SetVfiMacLimit(vplsId, newMaxValue));
                }
            }

            return scenario;
        }
    }
}
