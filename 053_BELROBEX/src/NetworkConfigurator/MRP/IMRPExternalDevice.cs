/*
 * Adds to the external ring-protection device contract a call that returns its full property
 * identifiers.
 */
using System.Collections.Generic;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.MRP
{
    public interface IMRPExternalDevice : IRingProtectionExternalDevice
    {
        List<FullPropertyIdentifier> GetProperties();
    }
}
