using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// A client wishing to receive callbacks must implement this interface.
    /// </summary>
    public interface IWCFLicenseManagerCallback : IWCFPingCallback
    {
        /// <remarks>Tile severity is for a specific type of licenses</remarks>
        [OperationContract(IsOneWay = true)]
        void LicenseUsageChange(LicenseType licenseType, int avail, int reserved, int used, LicensesTileSeverity tileAlarm);
    }
}
