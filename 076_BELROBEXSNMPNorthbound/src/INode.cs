/*
 * Node element that adds write-only connection and line states and a name update.
 */
using BELROBEX.ElementManager;

namespace BELROBEX.SNMPNorthbound
{
    public interface INode : IElement
    {
        ConnectionState.Values ConnectionState { set; }
        LineState.Values LineState { set; }
        void UpdateName(string name);
    }
}
