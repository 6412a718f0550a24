/*
 * Declares a monitored serial card that subscribes and unsubscribes ports for polling by VLAN,
 * port id and address, and that reads polling error properties from slave and MAC port status
 * tables as nullable flags.
 */
using BELROBEX.NetworkMonitor;
using BELROBEX.Common;

namespace SerialEthernetService.NetworkMonitor
{
    public interface ISerialCard : IMonitoredElement
    {
        void SubscribeForPolling(int vlanId, int portId, Address portAddress, bool isMaster);
		void UnsubscribePolling(int vlanId, int portId, Address portAddress);

        bool? InterpretSlaveTablePollingErrorProperty(PropertyData property);
        bool? InterpretMacPortStatusTablePollingErrorProperty(PropertyData property);
        bool? InterpretMacPortStatusTableSpecificPollingErrorProperty(PropertyData property);
    }
}
