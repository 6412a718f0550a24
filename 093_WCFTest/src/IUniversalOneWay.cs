/*
 * Declares one catch-all service operation that takes and returns raw messages for any action.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace WCFTest
{
    [ServiceContract]
    public interface IUniversalOneWay
    {
        [OperationContract(Action = "*", ReplyAction = "*")]
        Message ProcessMessage(Message msg);
    }
}
