using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// A CSM card of the GUI model, the back-end partner of an L3 card (L3BePortSelectionControlVM): it gives the
    /// back-end ports facing the L3 card's back-end ports. No GUI card class in the sources implements it, so the
    /// L3 back-end port graph logs "CSM not found" and shows the L3 card alone.
    /// </summary>
    public interface ICSM
    {
        List<IElement> CreateTempBePorts(List<IElement> bePorts, ref MethodResult result);
    }
}
