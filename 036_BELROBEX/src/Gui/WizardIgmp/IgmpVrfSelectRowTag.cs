using BELROBEX.EvveLia;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.WizardIgmp
{
    /// <summary>
    /// A row of the routing instance selection page: the instance's element, selected through its check box.
    /// </summary>
    public class IgmpVrfSelectRowTag : ElementRowTag
    {
        public IgmpVrfSelectRowTag(IElement itsElement, IElement parent = null, bool usePairId = true) : base(itsElement, parent, usePairId)
        {
        }
    }
}
