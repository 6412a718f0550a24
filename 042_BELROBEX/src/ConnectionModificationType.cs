/*
 * Names the two ways a connection changes: inserting or dropping a node.
 */
namespace BELROBEX
{
    public enum ConnectionModificationType
    {
        InsertNode = 0,
        DropNode = 1
    }
}
