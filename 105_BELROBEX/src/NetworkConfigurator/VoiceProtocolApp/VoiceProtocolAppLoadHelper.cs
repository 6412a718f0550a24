/*
 * Registers a DDMib factory helper for the voice protocol app type and declares which load helpers
 * it depends on.
 */
namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp
{
  using System.Collections.Generic;
  
  using Interface;
  using DDMib;

  [N50DDMIBHelper]
  public class VoiceProtocolAppLoadHelper : DDMibFactoryProtocolHelper<VoiceProtocolApp>
  {
    protected override IEnumerable<string> PrerequisiteHelpers
    {
      get
      {
        // Dependencies are named by string: the Xtran service loader and the voice app default
        // configuration loader.
        return new[] { "XtranServiceLoadHelper", "VoiceAppDefaultConfigLoadHelper" };
      }
    }

    public VoiceProtocolAppLoadHelper(INetworkConfigurator nc) : base(nc, VoiceProtocolApp.ProtocolTypeName)
    {
    }
  }
}
