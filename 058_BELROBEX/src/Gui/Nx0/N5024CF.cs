/*
 * Adds nothing to the Nx024CF base; the constructor just forwards element data and parent.
 */
using BELROBEX.Common.Model;

namespace BELROBEX.Gui.Nx0
{
    public partial class N5024CF : Nx024CF
    {
        public N5024CF(NetworkElementData networkElementData, INetworkElement parent) : base(networkElementData, parent)
        {
        }
    }
    
}
