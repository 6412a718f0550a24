/*
 * Base class for the static MAC wizard steps. It stores the cookie passed to HandleThisStep and,
 * on first use, collects from every service in the network configurator the static MAC addon,
 * keeping it only when the addon reports IsSupportedService. GetMyAddon then picks the addon whose
 * service address matches ProbePortsServiceAddress, or SelectedServiceAddress when no probe
 * address is set. Subclasses call base.HandleThisStep before anything else, so Cookie and
 * StaticMacHelpers are set before GetMyAddon runs.
 */
using System.Collections.Generic;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.StaticMacTable.NetworkConfigurator.Service;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Wizard.WizardStepHandlers
{
    public abstract class AbstractGartavikStaticMacWizardStep : WizardStepHandler<IStaticMacTableWizardDataHandler, ServiceNC>
    {
        protected Cookie Cookie { get; set; }

        protected AbstractGartavikStaticMacWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Stays null until the first HandleThisStep on this instance. While it is null, GetMyAddon
        /// returns null.
        /// </summary>
        public List<IStaticMacTableAddon> StaticMacHelpers { get; set; }

        private void FindHelpers()
        {
            var helpers = new List<IStaticMacTableAddon>();

            foreach (var srv in NetworkConfigurator.ServiceList)
            {
                var helper = srv.GetServiceAddon<IStaticMacTableAddon>();
                if (helper != null && helper.IsSupportedService)
                {
                    helpers.Add(helper);
                }
            }
            StaticMacHelpers = helpers;
        }

        public override void HandleThisStep(IStaticMacTableWizardDataHandler wizardDataHandler,
            Cookie cookie, ref MethodResult result)
        {
            Cookie = cookie;

            // Helpers are searched only once per instance, so services added later are not seen by
            // the same step object.
            if (StaticMacHelpers == null)
            {
                FindHelpers();
            }
        }

        protected IStaticMacTableAddon GetMyAddon(IStaticMacTableWizardDataHandler wizardDataHandler)
        {
            if (StaticMacHelpers == null)
                return null;

            // SingleOrDefault returns null when no addon matches and throws
            // InvalidOperationException when more than one addon has that service address.
            return StaticMacHelpers.SingleOrDefault(h => h.Service.Address.Equals(
                wizardDataHandler.ProbePortsServiceAddress ?? wizardDataHandler.SelectedServiceAddress));
        }
    }
}
