/*
 * Top-level NodeContainer named "Network"; its display text is that name translated for the
 * Download module.
 */
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia.ViewModel.Download
{
    public class Network : NodeContainer
    {
        public Network()
            : base("Network")
        {

        }
        public override string DisplayName
        {
            get { return GuiTranslation.Translate(Name, ModuleType.Download); }
        }
    }
}
