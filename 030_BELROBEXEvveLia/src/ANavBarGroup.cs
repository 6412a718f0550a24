using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// Abstract base class for all NavBar groups.
    public abstract class ANavBarGroup : BaseControl
    {
    }
}
