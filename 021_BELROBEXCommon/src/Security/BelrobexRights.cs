/*
 * Right names kept as const strings, usable wherever compile-time constants are required.
 */
using System.Security.Principal;

namespace BELROBEX.Common.Security
{
    public class BelrobexRights
    {
        public const string CreateNode = "CreateNode";
        public const string EditNode = "EditNode";
    }
}
