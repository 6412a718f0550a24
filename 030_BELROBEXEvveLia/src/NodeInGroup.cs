/*
 * Holds an IElement together with a GroupNode. The constructor sets both, and both properties stay
 * publicly settable afterwards.
 */
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class NodeInGroup
    {
        //Properties

        public IElement ItsElement
        {
            get;
            set;
        }

        public GroupNode ItsGroup
        {
            get;
            set;
        }

        //Functions
        public NodeInGroup(IElement element, GroupNode group)
        {
            ItsElement = element;
            ItsGroup = group;
        }
    }
}
