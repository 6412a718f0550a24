/*
 * Authentication provider kinds numbered from 1; zero names no member.
 */
namespace BELROBEX.UserManagement
{
    public enum AuthenticationProviderType
    {
        TXCare = 1,
        RADIUS = 2,
        Invalid = 3
    }
}
