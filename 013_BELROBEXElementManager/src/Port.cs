/*
 * Contracts for elements that hold ports. Adding a port returns the new Port, and removal goes by
 * address. The provider maps a port number to its id, type and name, treating LAG ports
 * separately, and adds or removes LAG ports along with a database id.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// An interface for network ports.
    /// </summary>
    public interface IAggregatableElement : IAggregatableElementProvider
    {
        Port AddPort(int portId, string type, int portNumber, string portName, ref MethodResult result);
        void RemovePort(Address address, ref MethodResult result);
    }

    public interface IAggregatableElementProvider : INetworkElement
    {
        void GetPortTypeAndName(int portNumber, bool isLagPort, out int portId, out string portType, out string portName, ref MethodResult result);
        void RemoveLagPort(BELROBEX.Common.Address address, ref BELROBEX.Common.MethodResult result);
        Port AddLagPort(int portId, string type, int portNumber, string portName, int databaseId, ref MethodResult result);
    }
}
