/*
 * Two delete modes numbered from 1, so the default 0 names neither.
 */
using BELROBEX.Common;
using BELROBEX.Common.Security;
using BELROBEX.IWCF;
using BELROBEX.Scenarios;
using System.ServiceModel;

namespace BELROBEX
{
    public enum UserDeleteMode
    {
        Soft = 1,
        Hard = 2
    }
}
