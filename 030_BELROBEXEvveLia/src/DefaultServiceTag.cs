/*
 * Tags a service element together with the pair of nodes it belongs to; the pair can be replaced
 * later.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class DefaultServiceTag : ModelItemTag
    {
        public ElementPair NodePair { get; set; }

        public DefaultServiceTag(IElement service, ElementPair nodePair)
            : base(service)
        {
            NodePair = nodePair;
        }
    }
}
