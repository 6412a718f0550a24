namespace BELROBEX.ElementManager
{
    /// <summary>
    /// Marks the readings (Reading&lt;T&gt;) among an element's properties.
    /// </summary>
    public interface IReading
    {
    }
}
