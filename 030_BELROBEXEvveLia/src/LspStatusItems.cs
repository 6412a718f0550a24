namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The visible items of an LSP's protection status property, by index (as the connection
    /// monitor reads them): 1 the working path carries the traffic, 2 the protection path does.
    /// </summary>
    public enum LspStatusItems
    {
        worked = 1,
        protection = 2
    }
}
