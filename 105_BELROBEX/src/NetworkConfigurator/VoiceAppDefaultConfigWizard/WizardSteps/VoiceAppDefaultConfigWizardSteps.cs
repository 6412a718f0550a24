/*
 * Wizard steps that move expert properties between the network's single default voice-app
 * configuration and the wizard's data handler. Each step first locates that configuration through
 * the shared base method and goes on only while result is still successful. Retrieve and the
 * available-properties step rebuild the handler's cards and per-card properties. The get-property
 * step refreshes values for the cards already held. The two set steps write properties back and
 * flag the configuration as changed when no error occurred.
 */
using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Property;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfig;
using BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard.WizardSteps;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.Wizard;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.VoiceAppDefaultConfigWizard.WizardSteps
{
    public abstract class AbstractVoiceAppDefaultConfigWizardStep : WizardStepHandler<IVoiceAppDefaultConfigWizardDataHandler, IVoiceAppDefaultConfig>
    {
        public AbstractVoiceAppDefaultConfigWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        /// <summary>
        /// Accepts exactly one configuration in the protocol list. Zero or several add a distinct
        /// error code to result and return null, so callers check result before using the return
        /// value.
        /// </summary>
        protected IVoiceAppDefaultConfig GetVoiceAppDefaultConfig(ref MethodResult result)
        {
            var voiceAppDefaultConfigList = ((INetworkElementContainer)NetworkConfigurator).ProtocolList.OfType<IVoiceAppDefaultConfig>().ToList();

            if (voiceAppDefaultConfigList.Count == 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceAppDefaultConfigNotFound));
                return null;
            }
            if (voiceAppDefaultConfigList.Count > 1)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceAppDefaultConfigMoreThen1Found));
                return null;
            }

            return voiceAppDefaultConfigList.Single();
        }
    }

    public class GetVoiceAppDefaultConfigPropertyWizardStep : AbstractVoiceAppDefaultConfigWizardStep
    {
        public GetVoiceAppDefaultConfigPropertyWizardStep(INetworkConfigurator nc) : base(nc)
        {
        }

        public override void HandleThisStep(IVoiceAppDefaultConfigWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            var voiceAppDefaultConfig = GetVoiceAppDefaultConfig(ref result);
            if(result.Success)
            {
                // Snapshot of the cards already held; each must still be in the configuration's
                // card list, or Single throws.
                var availableCards = wizardDataHandler.CardPropertiesDictionary.Keys.ToList();

                var cardList = voiceAppDefaultConfig.CardList;
                var cardPropertyDictionary = new Dictionary<Address, List<ExpertPropertyValue>>();
                foreach (var cardAddr in availableCards)
                {
                    var card = cardList.Single(c => c.Address.Equals(cardAddr));
                    cardPropertyDictionary.Add(cardAddr,
                        voiceAppDefaultConfig.GetProperties(card, ref result));
                }
                // The handler's dictionary is replaced only after every card was read;
                // AvailableCards is then reset to every card in the configuration, not only those
                // re-read.
                wizardDataHandler.CardPropertiesDictionary.Clear();
                wizardDataHandler.CardPropertiesDictionary.AddRange(cardPropertyDictionary);
                wizardDataHandler.AvailableCards.Clear();
                wizardDataHandler.AvailableCards.AddRange(voiceAppDefaultConfig.CardList.ToAddressList());
            }
        }
    }

public class RetrieveVoiceAppDefaultConfigWizardStep : AbstractVoiceAppDefaultConfigWizardStep
{
    public RetrieveVoiceAppDefaultConfigWizardStep(INetworkConfigurator nc) : base(nc)
    {
    }

    public override void HandleThisStep(IVoiceAppDefaultConfigWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
    {
        // Both collections are cleared before the lookup, so a failed lookup leaves the handler
        // empty rather than stale.
        wizardDataHandler.AvailableCards.Clear();
        wizardDataHandler.CardPropertiesDictionary.Clear();
        var voiceAppDefaultConfig = GetVoiceAppDefaultConfig(ref result);
        if (result.Success)
        {
            wizardDataHandler.AvailableCards.AddRange(voiceAppDefaultConfig.CardList.ToAddressList());
            foreach (var card in voiceAppDefaultConfig.CardList)
            {
                // Errors from GetProperties accumulate in result but do not stop the loop.
                wizardDataHandler.CardPropertiesDictionary.Add(card.Address, voiceAppDefaultConfig.GetProperties(card, ref result));
            }
        }
    }


}

public class GetAllAvailablePropertiesVoiceAppDefaultConfigWizardStep : AbstractVoiceAppDefaultConfigWizardStep
{
    public GetAllAvailablePropertiesVoiceAppDefaultConfigWizardStep(INetworkConfigurator nc) : base(nc)
    {
    }

    public override void HandleThisStep(IVoiceAppDefaultConfigWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
    {
        var voiceAppDefaultConfig = GetVoiceAppDefaultConfig(ref result);
        if (result.Success)
        {
            wizardDataHandler.AvailableCards.Clear();
            wizardDataHandler.AvailableCards.AddRange(voiceAppDefaultConfig.CardList.ToAddressList());
            // Descriptions are grouped by table name, and each group is keyed by a node address
            // built from that name.
            var cardPropertyDictionary = voiceAppDefaultConfig.GetAllAvailableProperties(ref result)
                .GroupBy(p => p.TableName)
                .ToDictionary(g => Address.CreateNodeAddress(g.Key),
                    g => g.Select(p => ToExpertProperty(p)).ToList());
            wizardDataHandler.CardPropertiesDictionary.Clear();
            wizardDataHandler.CardPropertiesDictionary.AddRange(cardPropertyDictionary);
        }
    }

    private ExpertPropertyValue ToExpertProperty(ExpertPropertyDescription p)
    {
        // Value is left unset. A table property takes MaxRowIndex as its row, e.g. 4 gives
        // RowIndex "4"; any other property gets null, so its FullName is the bare name.
        return new ExpertPropertyValue { Name = p.PropertyName, RowIndex = p.IsTableProperty ? p.MaxRowIndex.ToString() : null };
    }

}

public class SetAllVoiceAppDefaultConfigPropertyWizardStep : AbstractVoiceAppDefaultConfigWizardStep
{
    public SetAllVoiceAppDefaultConfigPropertyWizardStep(INetworkConfigurator nc) : base(nc)
    {
    }

    public override void HandleThisStep(IVoiceAppDefaultConfigWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
    {
        var voiceAppDefaultConfig = GetVoiceAppDefaultConfig(ref result);
        if (result.Success && wizardDataHandler.CardPropertiesDictionary.Any())
        {
            // Uses the property list of whichever entry the dictionary enumerates first and
            // applies it to every card in the configuration; an empty dictionary makes this step
            // do nothing.
            var properties = wizardDataHandler.CardPropertiesDictionary.First().Value;

            foreach (var card in voiceAppDefaultConfig.CardList)
            {
                foreach (var prop in properties)
                {
                    voiceAppDefaultConfig.AddProperty(card, prop, ref result);
                }
            }
            // The configuration is flagged as changed only if no property write added an error.
            if (result.Success)
            {
                AddChangedElement(voiceAppDefaultConfig);
            }
        }
    }
}

public class SetVoiceAppDefaultConfigPropertyWizardStep : AbstractVoiceAppDefaultConfigWizardStep
{
    public SetVoiceAppDefaultConfigPropertyWizardStep(INetworkConfigurator nc) : base(nc)
    {
    }

    public override void HandleThisStep(IVoiceAppDefaultConfigWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
    {
        var voiceAppDefaultConfig = GetVoiceAppDefaultConfig(ref result);
        if (result.Success)
        {
            foreach (var item in wizardDataHandler.CardPropertiesDictionary)
            {
                // Entries whose address does not resolve to an FXS card element are skipped
                // without adding an error.
                var fxsCardNc = ((INetworkElementContainer)NetworkConfigurator).FindElement<IVoiceServiceFxsCard>(item.Key);
                if (fxsCardNc != null)
                {
                    foreach (var prop in item.Value)
                    {
                        voiceAppDefaultConfig.AddProperty(fxsCardNc, prop, ref result);
                    }
                }

            }

            if (result.Success)
            {
                AddChangedElement(voiceAppDefaultConfig);
            }
        }
    }
}
}
