/*
 * Adds to the external ring-protection device contract a call that returns full property
 * identifiers for a given ring id.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.MRP
{
    public interface IRGERPExternalDevice : IRingProtectionExternalDevice
    {
        List<FullPropertyIdentifier> GetProperties(int ringId);
    }
}
