using System.Collections.Generic;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The default graph layout.
    /// </summary>
    public interface ILayoutDefault : ILayoutBase
    {
        void DoItsLayoutPartialForNewNodesLinks(List<IElement> partialNodeList, List<IElement> partialLinkList, int animationTime = 300, bool saveAfterLayout = false);
    }
}
