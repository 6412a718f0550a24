using System.ServiceModel;

namespace BELROBEX
{
    /// <summary>
    /// Base contract of the services whose model changes are sent to their subscribers, through the
    /// model synchronisation callbacks (its callback contract, which each derived service's inherits,
    /// as IWCFPingable's ping callback; under Mono a callback channel runs only the operations of the
    /// callback contracts its service contracts name).
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFModelSynchronisationCallback))]
    public interface IWCFModelChanges
    {
    }
}
