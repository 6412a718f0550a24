/*
 * Holds a voice service reference in a settable property and nothing else.
 */
namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp
{
  using BELROBEX.NetworkConfigurator.VoiceService;

	public class ModifyVoiceProtocolAppHelper
	{
    public IVoiceService Service { get; set; }
  }
}
