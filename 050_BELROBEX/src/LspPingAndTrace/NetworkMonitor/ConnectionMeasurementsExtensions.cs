/*
 * Gives measurements a shared reaction to connection changes: when the event concerns a connection
 * the measurement monitors, inserting or dropping a node invalidates the measurement with a
 * translated reason.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkMonitor;

namespace BELROBEX.LspPingAndTrace.NetworkMonitor
{
    public static class ConnectionMeasurementsExtensions
    {
        /// <summary>
        /// Returns true whenever the event is non-null and its connection is monitored, even for
        /// modification types other than InsertNode and DropNode; a null event or another
        /// connection gives false.
        /// </summary>
        public static bool HandleConnectionModifiedDomainEvent(this IMeasurement measurement, ConnectionModifiedDomainEvent domainEvent)
        {
            if (domainEvent != null && measurement.IsMonitoring(domainEvent.ModifiedConnection))
            {
                if (domainEvent.ModificationType == ConnectionModificationType.InsertNode)
                    measurement.InvalidateMeasurement(GuiTranslation.Translate("CutLinkInsertNodeWizardInvalidateTunnelMeasurement", ModuleType.Wizard));

                if (domainEvent.ModificationType == ConnectionModificationType.DropNode)
                    measurement.InvalidateMeasurement(GuiTranslation.Translate("GlueLinkWizardInvalidateTunnelMeasurement", ModuleType.Wizard));

                return true;
            }
            return false;
        }
    }
}
