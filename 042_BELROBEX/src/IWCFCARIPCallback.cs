namespace BELROBEX
{
    /// <summary>
    /// Callback contract of the CARIP service; like every callback of a pingable service it
    /// answers the ping callback.
    /// </summary>
    public interface IWCFCARIPCallback : IWCFPingCallback
    {
    }
}
