/*
 * A protocol is itself a monitored element, set up from wizard and monitoring data, with checks
 * before removal.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkMonitor.Protocol
{
    public interface IProtocol : IMonitoredElement
    {
        string Name { get; }
        void Initialize(ProtocolWizardData wizardData, ProtocolMonitoringData monitoringProperties);
        void CheckRemoval(ref MethodResult result);
        void PrepareForRemoval();
    }
}
