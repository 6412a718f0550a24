/*
 * Converts between voice protocol app objects and their wizard data. When reading wizard data, the
 * base class builds the protocol, and this class then applies service properties and per-port FXS
 * settings looked up by port address. New protocols are created only for an existing service that
 * has no enabled voice app protocol yet. Writing back fills a new data handler with the addresses,
 * service mode and service properties, and rebuilds the FXS port dictionary.
 */
namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp
{
  using System.Linq;
  using BELROBEX.Common;
  using Interface;
  using DDMib;
  using VoiceProtocolAppWizard;
  using VoiceService;

  using BELROBEX.NetworkConfigurator.Protocol;
  using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;

  public class VoiceProtocolAppWizardDataSerializer : ProtocolWizardDataSerializer<IVoiceProtocolAppWizardDataHandler, IVoiceProtocolApp>
  {
    
    protected override IVoiceProtocolApp DeserializeFromWizardData(IVoiceProtocolAppWizardDataHandler wizardDataHandler, ref MethodResult result)
    {
      var protocol = base.DeserializeFromWizardData(wizardDataHandler, ref result);

      // Skips the property steps when the base step returned no protocol or already failed, so
      // they never run against a null protocol.
      if (protocol != null && result.Success)
      {
        protocol.SetServiceProperties(wizardDataHandler.ServiceProperties, ref result);
        // An empty dictionary leaves every port unchanged. Once it has any entry, each FXS port on
        // the protocol needs its own entry.
        if (wizardDataHandler.FxsPortPropertiesDictionary.Any())
        {
          foreach (var port in protocol.PortList.GetFxsPorts())
          {
            if (wizardDataHandler.FxsPortPropertiesDictionary.ContainsKey(port.Address))
            {
              protocol.SetFxsPortProperties(port, wizardDataHandler.FxsPortPropertiesDictionary[port.Address], ref result);
            }
            else
            {
                // The loop keeps going after a missing entry, so every unmatched port address is
                // added to the same result.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationFxsPortConfigurationNotFound, port.Address));
            }
          }
        }
      }

      return protocol;
    }


    protected override IVoiceProtocolApp CreateNewProtocol(IVoiceProtocolAppWizardDataHandler wizardDataHandler, ref MethodResult result)
    {
      var service = NetworkConfigurator.FindElement<IVoiceService>(wizardDataHandler.SelectedServiceAddress);

      if (service == null)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.serviceNotFound, wizardDataHandler.SelectedServiceAddress));
        return null;
      }

      // Only one enabled voice app protocol is allowed per service: a count of 1 already rejects a
      // second one.
      if (service.GetEnabledProtocols<IVoiceProtocolApp>(VoiceProtocolApp.ProtocolTypeName).Count > 0)
      {
        result.AddErrorCode(new NCMethodResult(NCErrorCode.voiceApplicationOnlyOneProtocolAllowedPerService, service.Address));
        return null;
      }

      return new VoiceProtocolApp(NetworkConfigurator, service, ref result);
    }


    protected override void SerializeToWizardData(IVoiceProtocolAppWizardDataHandler wizardDataHandler, IVoiceProtocolApp protocol, ref MethodResult result)
    {
      var dataHandler = new VoiceProtocolAppWizardDataHandler((VoiceProtocolAppWizardData)wizardDataHandler.WizardData);

      dataHandler.CreatedProtocolAddress = protocol.Address;
      dataHandler.SelectedServiceAddress = protocol.Service.Address;
      dataHandler.SelectedServiceMode = protocol.Service.SelectedMode;
      dataHandler.ServiceProperties = protocol.GetServiceProperties(ref result);
      // Cleared before refilling so that entries for ports no longer on the protocol do not
      // remain.
      dataHandler.FxsPortPropertiesDictionary.Clear();
      foreach (var port in protocol.PortList.GetFxsPorts())
      {
        dataHandler.FxsPortPropertiesDictionary.Add(port.Address, protocol.GetFxsPortProperties(port, ref result));
      }
    }
  }
}
