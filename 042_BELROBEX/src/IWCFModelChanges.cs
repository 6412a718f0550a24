using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// Base contract of the services whose model changes are sent to their subscribers.
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed)]
    public interface IWCFModelChanges
    {
    }
}
