namespace BELROBEX.Common.Model
{
    /// <summary>
    /// Holds the properties of an element, by name.
    /// </summary>
    public interface IPropertyContainer
    {
    }
}
