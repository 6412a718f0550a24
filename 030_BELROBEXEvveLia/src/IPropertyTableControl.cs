namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A property table control that an element's DllInfo gives: whether its changes are to be committed, and closing it.
    /// </summary>
    public interface IPropertyTableControl
    {
    }
}
