/*
 * Concrete node type that inherits every property and behaviour of Node and adds nothing.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.OmsProxy
{
    public class OmsNode : Node
    {
        public OmsNode(int componentId, NetworkElementData data, INetworkElement parent)
            : base(componentId, data, parent)
        {
        }
    }
}
