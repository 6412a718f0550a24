/*
 * Gives an element an integer WorkLoadCost and declares nothing else.
 */
namespace BELROBEX.ElementManager
{
    public interface IRearangableElement
    {
        int WorkLoadCost { get; }
    }
}
