/*
 * Defines a virtual port. When the direct parent is an Nx0xx node, the constructor passes the
 * hardware port number string to its spanning tree group method, which adds no properties.
 */
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager.Nx0
{
    public class Nx0xxVirtualPort : Port
    {
        public Nx0xxVirtualPort(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
            var parentNode = parent as Nx0xx;
            if (parentNode != null)
            {
                AddPropertiesAndTablesForARICENTMSTMIBMib(parentNode.GetHardwarePortNumber(data.Number).ToString());
            }
        }

        public void AddPropertiesAndTablesForARICENTMSTMIBMib(string portNumber)
        { }
    }

}
