namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// An element of the measured model whose traps are registered on an element that holds a
    /// TrapOidRegistration: a node registers its own, its cards and end points use their node's.
    /// </summary>
    public interface ITrapOidRegistrationElement
    {
        ITrapOidRegistrationElement GetTrapOidRegistrationElement();
    }
}
