using BELROBEX.Common;
using BELROBEX.Common.Model;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A link aggregation group: a port that holds the ports aggregated into it (its lag ports).
    /// The device classes say how its lag ports are made and named.
    /// </summary>
    public abstract class Lag : Port, IAggregatableElementProvider
    {
        protected Lag(ElementManager elementManager, NetworkElementData data, INetworkElement parent)
            : base(elementManager, data, parent)
        {
        }

        public abstract void GetPortTypeAndName(int portNumber, bool isLagPort, out int portId, out string portType, out string portName, ref MethodResult result);

        public abstract void RemoveLagPort(Address address, ref MethodResult result);

        public abstract Port AddLagPort(int portId, string type, int portNumber, string portName, int databaseId, ref MethodResult result);
    }
}
