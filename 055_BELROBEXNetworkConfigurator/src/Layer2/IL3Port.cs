namespace BELROBEX.NetworkConfigurator.Layer2
{
    /// <summary>
    /// A port of a layer 3 (local) card. Ring protection treats these as local ports: they are
    /// for internal use and are left out when services are moved between ring protections.
    /// </summary>
    public interface IL3Port : INCPort
    {
    }
}
