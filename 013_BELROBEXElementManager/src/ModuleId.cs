/*
 * Module identifier, with ElementManager set to the explicit value 1.
 */
namespace BELROBEX.ElementManager
{
    public enum ModuleId
    {
        ElementManager = 1
    }
}
