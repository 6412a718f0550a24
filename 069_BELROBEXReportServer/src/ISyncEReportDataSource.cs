/*
 * Declares the SyncE report's reads: the SyncE wizard handler and one property string per address.
 */
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.SyncE;

namespace BELROBEX.ReportServer
{
    public interface ISyncEReportDataSource
    {
        SyncEWizardDataHandler RetrieveSyncEWizard(out MethodResult result);
        string GetElementPropertyString(Address address, PropertyName propertyName, out MethodResult result);
    }
}
