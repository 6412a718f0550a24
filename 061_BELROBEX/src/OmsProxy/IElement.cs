using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ElementManager;

namespace BELROBEX.OmsProxy
{
    /// <summary>
    /// An element of the OMS proxy's tree (a node of the OMS or a port of it), kept in the
    /// configuration database.
    /// </summary>
    public interface IElement : INetworkElement, ISerializable
    {
        /// <summary>
        /// Sends the element's states (and its children's) to the clients subscribed to state
        /// changes.
        /// </summary>
        void SendCallbackForStates();
    }

    /// <summary>
    /// A node of the OMS. Its states are the OMS's, mapped to the element manager's; they change
    /// only while StateUpdatesEnabled (the node holds a licence).
    /// </summary>
    public interface INode : IElement
    {
        /// <summary>
        /// Cleared before a sync with the OMS and set for every node the OMS still has.
        /// </summary>
        bool PresentInOms { get; set; }

        string Subnet { get; set; }

        int NodeNumber { set; }

        bool StateUpdatesEnabled { get; set; }

        ConnectionState.Values ConnectionState { get; set; }

        AlarmStateProperty.Values AlarmState { set; }

        void ChangeName(string newName);
    }

    /// <summary>
    /// A port of an OMS node, with the link the network monitor proxy found for it.
    /// </summary>
    public interface IPort : IElement
    {
        ILink Link { get; set; }

        /// <summary>
        /// The state of the port's link as the OMS reports it.
        /// </summary>
        AlarmStateProperty.Values LinkState { set; }
    }
}
