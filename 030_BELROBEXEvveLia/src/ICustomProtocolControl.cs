namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A protocol list of its own that a protocol type's DllInfo gives, shown in the protocol list instead of the table.
    /// </summary>
    public interface ICustomProtocolControl
    {
    }
}
