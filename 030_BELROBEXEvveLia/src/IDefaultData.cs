namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The layout data of a DLL's graph information.
    /// </summary>
    public interface IDefaultData
    {
        DefaultElementTag NodeTag { get; set; }
        DefaultPortTag PortTag { get; set; }
        DefaultElementTag CardTag { get; set; }
        DefaultLinkTag LinkTag { get; set; }
    }
}
