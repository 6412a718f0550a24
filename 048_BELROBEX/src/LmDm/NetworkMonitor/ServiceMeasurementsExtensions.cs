/*
 * Invalidates a measurement that monitors a changed service, with a reason that depends on the
 * change. Priority and tunnel changes use fixed text, while node insertion and node drop use
 * translated text. The method returns true whenever the measurement monitors the service, even for
 * change types that do not invalidate it. It returns false otherwise.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkMonitor;
using BELROBEX.GuiRD;

namespace BELROBEX.LmDm.NetworkMonitor
{
    public static class ServiceMeasurementsExtensions
    {
        public static bool HandleServiceModifiedDomainEvent(this IMeasurement measurement, ServiceModifiedDomainEvent domainEvent)
        {
            if (measurement.IsMonitoring(domainEvent.ModifiedService))
            {
                if (domainEvent.ModificationType == ServiceModificationType.ModifyPriority)
                {
                    measurement.InvalidateMeasurement("Service priority changed");
                }
                else if (domainEvent.ModificationType == ServiceModificationType.ModifyTunnels)
                {
                    measurement.InvalidateMeasurement("Service tunnels changed");
                }
                else if (domainEvent.ModificationType == ServiceModificationType.InsertNode)
                {
                    measurement.InvalidateMeasurement(GuiTranslation.Translate("CutLinkInsertNodeWizardInvalidateTunnelMeasurement", ModuleType.NetworkMonitor));
                }
                else if (domainEvent.ModificationType == ServiceModificationType.DropNode)
                {
                    measurement.InvalidateMeasurement(GuiTranslation.Translate("GlueLinkWizardInvalidateTunnelMeasurement", ModuleType.NetworkMonitor));
                }                

                return true;
            }
            return false;
        }
    }
}
