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
        /// Unlike the other callbacks these are not marked IsOneWay, so the server waits for each
        /// client reply.
        /// </summary>
        [OperationContract]
        void ElementsAdded(DataModelSynchronisationElementsAdded data);

        [OperationContract]
        void ElementsDeleted(DataModelSynchronisationElementsDeleted data);

        /// <summary>
        /// Name changes and number changes come as separate callbacks, each with its own payload
        /// type.
        /// </summary>
        [OperationContract]
        void ElementNameChanged(DataModelSynchronisationElementNameChanged data);

        [OperationContract]
        void ElementNumberChanged(DataModelSynchronisationElementNumberChanged data);

        /// <summary>
        /// Link adds and deletes come as their own callbacks, separate from element adds and
        /// deletes.
        /// </summary>
        [OperationContract]
        void LinkAdded(DataModelSynchronisationLinksAddedAddresses data);

        [OperationContract]
        void LinkDeleted(DataModelSynchronisationLinksDeletedAddresses data);
    }
}
