/*
 * Runs the network-configurator side of the sticky MAC wizard, choosing a step handler from the
 * step that the data handler carries. The wizard registers the EnableStickyMac add-on for
 * ServiceNC services when it is constructed. All step handlers share a base class that collects,
 * on first use, the supported IEnableStickyMac add-ons of every service in the network
 * configurator. The retrieve step copies each service's enabled flag, trusted ports and enabled
 * ports into the data handler, keyed by service address. The apply step validates the requested
 * data, writes only the values that differ, then logs and marks every service it changed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.XtranMacTable.NetworkConfigurator.Service;
using BELROBEX.XtranMacTable.NetworkConfigurator.Wizard;
using BELROBEX.GuiRD;
using BELROBEX.Common;


namespace BELROBEX.NetworkConfigurator.Wizard
{
    public class XtranStickyMacWizard : NCWizard<IXtranStickyMacWizardDataHandler, ServiceNC>
    {
        public XtranStickyMacWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registers EnableStickyMac as an add-on type for ServiceNC services; the steps later
            // ask each service for its IEnableStickyMac add-on.
            owner.ServiceFactory.AddServiceAddonType(typeof(ServiceNC), typeof(EnableStickyMac));
        }

        public static string WizardType
        {
            // Same name that the GUI wizard and data handler use to create and identify this
            // wizard's data.
            get { return typeof(XtranStickyMacWizard).Name; }
        }

        public override WizardStepHandler<IXtranStickyMacWizardDataHandler, ServiceNC> FindHandler(IXtranStickyMacWizardDataHandler wizardDataHandler)
        {
            // Reset on every call so that only the apply step commits; the retrieve and state
            // steps leave it false.
            CommitChanges = false;
            switch (wizardDataHandler.WizardStep)
            {
                case XtranStickyMacWizardStep.RetrieveStickyMacConfig:
                    return new RetrieveStickyMacConfigurationWizardStep(Owner);

                case XtranStickyMacWizardStep.ApplyStickyMacConfig:
                    CommitChanges = true;
                    return new ApplyStickyMacConfigurationWizardStep(Owner);

                case XtranStickyMacWizardStep.GetStickyMacStateForService:
                    return new GetStickyMacStateForServiceWizardStep(Owner);

                default:
                    // Any step value not listed here throws, so a new step must be added both to
                    // the enum and to this switch.
                    throw new ArgumentOutOfRangeException();
            }
        }

        public override IXtranStickyMacWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // A fresh handler is built and filled from the given data on each call, so no handler
            // state carries over between steps.
            var handler = new XtranStickyMacWizardDataHandler();
            handler.LoadWizardData(wizardData);
            return handler;
        }
    }

    public abstract class AbstractXtranStickyMacWizardStep : WizardStepHandler<IXtranStickyMacWizardDataHandler, ServiceNC>
    {
        protected AbstractXtranStickyMacWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Null until the first HandleThisStep call fills it; if a list is set from outside,
        /// FindHelpers is skipped and that list is used unchanged, even when empty.
        /// </summary>
        public List<IEnableStickyMac> StickyMacHelpers { get; set; }

        /// <summary>
        /// Keeps only add-ons that exist and report IsSupportedService; services without one are
        /// skipped, and an empty list results if none qualify.
        /// </summary>
        private void FindHelpers()
        {
            List<IEnableStickyMac> helpers = new List<IEnableStickyMac>();
            foreach (var service in NetworkConfigurator.ServiceList)
            {
                var addOn = service.GetServiceAddon<IEnableStickyMac>();
                if (addOn != null && addOn.IsSupportedService)
                {
                    helpers.Add(addOn);
                }
            }
            StickyMacHelpers = helpers;
        }

        public override void HandleThisStep(IXtranStickyMacWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Filled once per step instance; FindHandler creates a new instance on each call, so
            // each step run rescans the services.
            if (StickyMacHelpers == null)
            {
                FindHelpers();
            }
        }
    }

    public class RetrieveStickyMacConfigurationWizardStep : AbstractXtranStickyMacWizardStep
    {
        public RetrieveStickyMacConfigurationWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        public override void HandleThisStep(IXtranStickyMacWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Calling the base first ensures StickyMacHelpers is filled before it is read below.
            base.HandleThisStep(wizardDataHandler, cookie, ref result);
            if (result.Success && StickyMacHelpers != null)
            {
                Dictionary<Address, bool> stickyMacEnabled = new Dictionary<Address, bool>();
                Dictionary<Address, List<Address>> trustedPorts = new Dictionary<Address, List<Address>>();
                Dictionary<Address, List<Address>> availableTrustedPorts = new Dictionary<Address, List<Address>>();
                foreach (var addOn in StickyMacHelpers)
                {
                    // Dictionary.Add throws ArgumentException if two helpers report the same
                    // service address.
                    stickyMacEnabled.Add(addOn.Service.Address, addOn.GetStickyMacEnabledForEntireService());
                    trustedPorts.Add(addOn.Service.Address, addOn.GetStickyMacTrustedPortsForService().ToAddressList());
                    availableTrustedPorts.Add(addOn.Service.Address, addOn.GetStickyMacEnabledPorts().ToAddressList());
                }
                // Whole dictionaries are replaced in the handler, so earlier entries for services
                // that no longer have a helper disappear.
                wizardDataHandler.ServiceStickyMacEnabled = stickyMacEnabled;
                wizardDataHandler.TrustedPorts = trustedPorts;
                wizardDataHandler.AvailableTrustedPorts = availableTrustedPorts;
            }
        }
    }

    public class ApplyStickyMacConfigurationWizardStep : AbstractXtranStickyMacWizardStep
    {
        #region Constructor

        public ApplyStickyMacConfigurationWizardStep(INetworkConfigurator nc)
            : base(nc)
        {
        }

        #endregion Constructor

        public override void HandleThisStep(IXtranStickyMacWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            base.HandleThisStep(wizardDataHandler, cookie, ref result);
            // Validation adds its errors to the same result that is checked just below, before any
            // setting is written.
            ValidateDataHandler(wizardDataHandler, ref result);
            if (result.Success && StickyMacHelpers != null)
            {
                List<IService> changedServices = new List<IService>();
                foreach (var serviceConfig in wizardDataHandler.ServiceStickyMacEnabled)
                {
                    var service = FindElement<IService>(serviceConfig.Key);
                    if (service == null)
                    {
                        // A missing service adds an error, but the loop goes on with the remaining
                        // services.
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceNotFound, serviceConfig.Key));
                        continue;
                    }   
                    // Services with no supported sticky MAC helper are passed over without an
                    // error.
                    var helper = StickyMacHelpers.FirstOrDefault(h => h.Service == service);
                    if (helper == null)
                    {
                        continue;
                    }
                    // Read once before any change and reused by the enable check further down.
                    bool currentEnabled = helper.GetStickyMacEnabledForEntireService();
                    // Disabling is done before trusted ports are changed, while enabling is done
                    // after. For example, a service going from on to off is disabled first and
                    // then has its ports adjusted, while one going from off to on gets its ports
                    // set first and is then enabled.
                    if (!serviceConfig.Value && currentEnabled != serviceConfig.Value)
                    {
                        changedServices.AddIfNotInList(service);
                        helper.SetStickyMacEnabledForEntireService(serviceConfig.Value, ref result);
                    }
                    List<Address> currentTrustedPorts = helper.GetStickyMacTrustedPortsForService().ToAddressList();
                    // If no trusted-port entry exists for the service but it currently has trusted
                    // ports, they are cleared by writing an empty list.
                    if (wizardDataHandler.TrustedPorts.ContainsKey(helper.Service.Address))
                    {
                        // Ports are written only when the current and requested sets differ, so an
                        // unchanged service is not marked as changed.
                        if (!currentTrustedPorts.HaveSameContent(wizardDataHandler.TrustedPorts[helper.Service.Address]))
                        {
                            changedServices.AddIfNotInList(service);
                            helper.SetStickyMacTrustedPortsForService(wizardDataHandler.TrustedPorts[helper.Service.Address], ref result);
                        }
                    }
                    else if (currentTrustedPorts.Any())
                    {
                        changedServices.AddIfNotInList(service);
                        helper.SetStickyMacTrustedPortsForService(new List<Address>(), ref result);
                    }
                    if (serviceConfig.Value && currentEnabled != serviceConfig.Value)
                    {
                        changedServices.AddIfNotInList(service);
                        helper.SetStickyMacEnabledForEntireService(serviceConfig.Value, ref result);
                    }
                }
                // Logging and change marking happen only if no step above left the result failed.
                if (result.Success)
                {
                    foreach (var service in changedServices)
                    {
                        // The logged text reflects the state read back from the helper after the
                        // changes, not the requested value.
                        string logTranslation = "disabled";
                        var helper = StickyMacHelpers.FirstOrDefault(h => h.Service == service);
                        if (helper != null && helper.GetStickyMacEnabledForEntireService())
                        {
                            logTranslation = "enabled";
                        }
                        AddLogEvent(cookie, LogEventCode.NCNodeStickyMacFeatureChange,
                                    service.Address, service.ServiceType, GuiTranslation.Translate(logTranslation));
                        // AddIfNotInList kept each service in the list once, so each one is
                        // reported here a single time.
                        AddChangedElement(service);
                    }
                }
            }
        }

        /// <summary>
        /// Adds errors without stopping, so one port can collect several errors in a single pass.
        /// </summary>
        private void ValidateDataHandler(IXtranStickyMacWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            foreach (var serviceConfig in wizardDataHandler.ServiceStickyMacEnabled)
            {
                if (FindElement<IService>(serviceConfig.Key) == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceNotFound, serviceConfig.Key));
                }
            }
            foreach (var trustedConfig in wizardDataHandler.TrustedPorts)
            {
                var service = FindElement<IService>(trustedConfig.Key);
                var addOn = service?.GetServiceAddon<IEnableStickyMac>();
                if (service == null || addOn == null)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceNotFound, trustedConfig.Key));
                    // When the service or its add-on is missing, the port checks for that entry
                    // are skipped because they need the add-on.
                    continue;
                }
                foreach (var portAdr in trustedConfig.Value)
                {
                    if (FindElement<INCPort>(portAdr) == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceNotFound, portAdr));
                    }
                    // A trusted port must be one of the service's sticky-MAC-enabled ports, and
                    // this list is read again for each port.
                    if (!addOn.GetStickyMacEnabledPorts().ToAddressList().Contains(portAdr))
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.StickyMacPortCanNotBeTrustedWhenStickyMacIsDisabledOnService, portAdr, service));
                    }
                    // For example, if TrustedPorts lists port P for service S, but S is missing
                    // from ServiceStickyMacEnabled or is set to false there, then P gets an error.
                    if (!wizardDataHandler.ServiceStickyMacEnabled.ContainsKey(trustedConfig.Key) || !wizardDataHandler.ServiceStickyMacEnabled[trustedConfig.Key])
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.StickyMacPortNotInService, portAdr, service));
                    }
                }
            }
        }
    }
}
