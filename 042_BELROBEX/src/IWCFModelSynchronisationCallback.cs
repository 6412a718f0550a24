using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// A client wishing to receive callbacks must implement this interface
    /// </summary>
    public interface IWCFModelSynchronisationCallback
    {
        /// <summary>
        /// One way, as the other callbacks: a server sends them outside any call of the client (when
        /// another client changed the model), and under Mono a server's dispatcher takes the reply to
        /// a callback sent so, where the callback waits for it (until its timeout).
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ElementsAdded(DataModelSynchronisationElementsAdded data);

        [OperationContract(IsOneWay = true)]
        void ElementsDeleted(DataModelSynchronisationElementsDeleted data);

        /// <summary>
        /// Name changes and number changes come as separate callbacks, each with its own payload
        /// type.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void ElementNameChanged(DataModelSynchronisationElementNameChanged data);

        [OperationContract(IsOneWay = true)]
        void ElementNumberChanged(DataModelSynchronisationElementNumberChanged data);

        /// <summary>
        /// Link adds and deletes come as their own callbacks, separate from element adds and
        /// deletes.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void LinkAdded(DataModelSynchronisationLinksAddedAddresses data);

        [OperationContract(IsOneWay = true)]
        void LinkDeleted(DataModelSynchronisationLinksDeletedAddresses data);
    }
}
