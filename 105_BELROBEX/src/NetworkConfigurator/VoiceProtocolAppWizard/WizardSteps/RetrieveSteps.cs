/*
 * Three wizard steps move voice protocol app data between the configurator and the wizard data
 * handler, using the base class's Protocol property and its serialize and deserialize helpers. The
 * first finds the created protocol by address and copies it into the wizard data. The second runs
 * a deserialize-then-serialize round trip. The third rebuilds the per-FXS-port property map from
 * the protocol's port list.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.WizardSteps
{
    public class RetrieveVoiceProtocolAppWizardStep : AbstractVoiceProtocolAppWizardStep
    {
        public RetrieveVoiceProtocolAppWizardStep(INetworkConfigurator nc) : base(nc)
        { }

        public override void HandleThisStep(IVoiceProtocolAppWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            Protocol = FindElement<IVoiceProtocolApp>(wizardDataHandler.CreatedProtocolAddress);
            // Records elementNotFound with the address and returns early, so no wizard data is
            // written when the lookup fails.
            if (Protocol == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, wizardDataHandler.CreatedProtocolAddress));
                return;
            }
            SerializeToWizardData(wizardDataHandler, ref result);
        }
    }

    public class RetrieveVoiceServicesPropertiesForServiceWizardStep : AbstractVoiceProtocolAppWizardStep
    {
        public RetrieveVoiceServicesPropertiesForServiceWizardStep(INetworkConfigurator nc) : base(nc)
        { }

        public override void HandleThisStep(IVoiceProtocolAppWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // The port map is emptied before the round trip, and nothing in this step refills it
            // directly.
            wizardDataHandler.FxsPortPropertiesDictionary.Clear();

            DeserializeFromWizardData(wizardDataHandler, ref result);

            // Serialization runs even if deserialization recorded an error, whereas the FXS step
            // below checks result.Success first.
            SerializeToWizardData(wizardDataHandler, ref result);
        }
    }

    public class RetrieveFxsPortPropertiesForServiceWizardStep : AbstractVoiceProtocolAppWizardStep
    {
        public RetrieveFxsPortPropertiesForServiceWizardStep(INetworkConfigurator nc) : base(nc)
        { }

        public override void HandleThisStep(IVoiceProtocolAppWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            wizardDataHandler.FxsPortPropertiesDictionary.Clear();

            DeserializeFromWizardData(wizardDataHandler, ref result);
            // Ports are only read when a protocol is set and no error has been recorded so far;
            // otherwise the map is left empty.
            if (Protocol != null && result.Success)
            {
                foreach (INCVoiceServiceFxsPort fxs in Protocol.PortList.GetFxsPorts())
                {
                    // Dictionary.Add throws if two ports share an address. Clearing the map above
                    // keeps entries from earlier runs from colliding.
                    wizardDataHandler.FxsPortPropertiesDictionary.Add(fxs.Address, GetDefaultsForPort(fxs, ref result));
                }
            }
        }

        /// <summary>
        /// Delegates to the protocol, which reports problems through result. Protocol must not be
        /// null here, which the caller's check guarantees.
        /// </summary>
        private FxsPortProperties GetDefaultsForPort(INCVoiceServiceFxsPort fxs, ref MethodResult result)
        {
            return Protocol.GetFxsPortProperties(fxs, ref result);
        }
    }
}
