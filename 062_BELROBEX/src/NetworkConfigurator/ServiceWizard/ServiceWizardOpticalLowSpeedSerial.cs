/*
 * Wizard that creates an optical low speed serial service from wizard data. FindHandler picks a
 * special step when the data names a defined OLS-specific step, and otherwise defers to the base
 * wizard. Creating the service copies the serial settings from the data handler, and inserting a
 * port copies its short haul flag onto the service. Removing a port resets its flag in the wizard
 * data before the base removal runs. GetSecondSuggestedPortAddressStep deserialises the current
 * wizard data into a service and stores that service's suggested second AC port back in the
 * handler.
 */
using System;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class ServiceWizardOpticalLowSpeedSerial : ServiceWizard<INCPortServiceOpticalLowSpeedSerial, IOpticalLowSpeedSerialWizardDataHandler, OpticalLowSpeedSerial>
    {
        #region Constructor

        public ServiceWizardOpticalLowSpeedSerial(INetworkConfigurator owner)
            : base(owner)
        {
        }

        public override WizardStepHandler<IOpticalLowSpeedSerialWizardDataHandler, OpticalLowSpeedSerial> FindHandler(IOpticalLowSpeedSerialWizardDataHandler wizardDataHandler)
        {
            WizardStepHandler<IOpticalLowSpeedSerialWizardDataHandler, OpticalLowSpeedSerial> ret = null;

            var specificSTep = wizardDataHandler.SpecificWizardStep;
            // A defined OLS step other than GetSecondSuggestedPortAddress falls to default and
            // returns null. The base handler is consulted only when no specific step is set.
            if (specificSTep != null)
            {
                switch (specificSTep.Value)
                {
                    case ServiceOpticalLowSpeedSerialWizardStep.GetSecondSuggestedPortAddress:
                        ret = new GetSecondSuggestedPortAddressStep(Owner);
                        {
                            // The new step gets a back reference to this wizard, which
                            // HandleThisStep needs to deserialise the wizard data. Without it, the
                            // suggestion is cleared to null.
                            var serviceStep = ret as IServiceWizardStep<IOpticalLowSpeedSerialWizardDataHandler, OpticalLowSpeedSerial>;
                            if (serviceStep != null)
                            {
                                serviceStep.ServiceWizard = this;
                            }
                        }
                        break;
                    default:
                        break;
                }
            }
            else
            {
                ret = base.FindHandler(wizardDataHandler);
            }
            
            return ret;
        }
        #endregion

        #region Properties

        public static string WizardType
        {
            // The class name serves as the wizard type string that the data handler uses to create
            // matching wizard data.
            get { return typeof(ServiceWizardOpticalLowSpeedSerial).Name; }
        }

        public override Type ServiceTypeHandler
        {
            get { return typeof (ServiceTypeOpticalLowSpeedSerial); }
        }

        public override IOpticalLowSpeedSerialWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // The handler constructor throws ArgumentException when the data is not OLS wizard
            // data.
            return new OpticalLowSpeedSerialWizardDataHandler(wizardData);
        }

        #endregion

        protected override void SetInitialProperties(OpticalLowSpeedSerial created, IOpticalLowSpeedSerialWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            base.SetInitialProperties(created, wizardDataHandler, ref result);

            // The values are read through the data handler getters, so unset values take their
            // defaults. For example, an unset Baudrate takes the default for the chosen
            // Synchronisation.
            created.LoopBackMode = wizardDataHandler.LoopBackMode;
            created.Synchronisation = wizardDataHandler.Synchronisation;
            created.Fm0Mode = wizardDataHandler.Fm0Mode;
            created.Baudrate = wizardDataHandler.Baudrate;
            created.ClockingAsync = wizardDataHandler.ClockingAsync;
            created.ClockingSync = wizardDataHandler.ClockingSync;
        }

        /// <summary>
        /// Inserts a port into a service.
        /// </summary>
        /// <param name="createdService">The service to be changed</param>
        /// <param name="port">The port to add to the service</param>
        protected override void InsertPortIntoService(OpticalLowSpeedSerial createdService, INCPort port, IOpticalLowSpeedSerialWizardDataHandler wizardData, ref MethodResult result)
        {
            base.InsertPortIntoService(createdService, port, wizardData, ref result);
            // The flag is read after the base insertion. A port with no stored flag gets the
            // default short haul setting.
            createdService.SetShortHaulLink(port, wizardData.IsShortHaulLink(port.Address));
        }

        protected override void RemovePortFromService(OpticalLowSpeedSerial createdService, INCPort port, IOpticalLowSpeedSerialWizardDataHandler wizardData, ref MethodResult result)
        {
            // The flag is reset before the base removal, so a port inserted again later starts
            // from the default rather than from its old setting.
            wizardData.SetShortHaulLink(port.Address, OpticalLowSpeedSerial.DefaultShortHaulSetting);
            base.RemovePortFromService(createdService, port, wizardData, ref result);
        }
    }

    class GetSecondSuggestedPortAddressStep : ServiceWizardStep<IOpticalLowSpeedSerialWizardDataHandler, OpticalLowSpeedSerial>
    {
        public GetSecondSuggestedPortAddressStep(INetworkConfigurator nc) : base(nc)
        {}

        public override void HandleThisStep(IOpticalLowSpeedSerialWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            Address node = null;
            if (ServiceWizard != null)
            {
                // Deserialises at the FinalCleanup stage, and result carries any failure. On
                // failure, or when the service is not an OpticalLowSpeedSerial, node stays null.
                CreatedService = ServiceWizard.DeserializeWizardData(wizardDataHandler, ServiceWizardStage.FinalCleanup, ref result);
                if (CreatedService != null && result.Success)
                {
                    var ols = CreatedService as OpticalLowSpeedSerial;
                    if (ols != null)
                    {
                        node = ols.CheckSuggestionForSecondACPort();
                    }
                }
            }
            // This is always written, so a failed step clears any earlier suggestion.
            wizardDataHandler.SuggestedSecondACPort = node;
        }
    }
}
