/*
 * Groups the FXS ports inserted on a node for a service by their card, so callers can iterate each
 * card together with its ports.
 */
namespace BELROBEX.NetworkConfigurator.VoiceService.Helpers
{
  
  using System.Collections.Generic;
  using System.Linq;
  
  using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;
  
  public static class VoiceServiceExtensions
  {
    public static IEnumerable<IGrouping<IVoiceServiceFxsCard, INCVoiceServiceFxsPort>> GetMyFxsCards(this IVoiceService service, INode node)
    {
      // A port whose card is not an FXS card gets a null key, and all such ports end up in a
      // single group.
      return service.GetInsertedPorts(node, true).GetFxsPorts().GroupBy(p => p.Card as IVoiceServiceFxsCard);
    }
  }
}
