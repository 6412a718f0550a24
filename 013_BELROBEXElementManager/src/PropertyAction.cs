/*
 * Set is the only action, with the implicit value 0, and it is passed to CheckUserRights.
 */
namespace BELROBEX.ElementManager
{
    public enum PropertyAction
    {
        Set
    }
}
