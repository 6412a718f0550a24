using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A port of a node or card. The device classes derive from it and add the port's properties.
    /// </summary>
    public class Port : Element
    {
        public Port(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, parent, data)
        {
        }
    }
}
