namespace BELROBEX
{
    /// <summary>
    /// Client side of the report server service: the calls of the service and the callbacks it
    /// sends to a subscribed client.
    /// </summary>
    public interface IWCFReportServerClient : IWCFReportServer, IWCFReportServerCallback
    {
    }
}
