using System.Runtime.Serialization;

namespace BELROBEX.UserManagement.BE
{
    /// <summary>
    /// Summary description for Node.
    /// </summary>
    [DataContract]
    public class Node
    {
        /// <summary>
        /// The serialized names are part of the contract and must not change.
        /// </summary>
        [DataMember(Name = "NodeId")]
        private int nodeId;

        [DataMember(Name = "Name")]
        private string name;

        [DataMember(Name = "IpAddress")]
        private string ipAddress;

        /// <summary>the constructor is private so that we can't instantiate this class.
        /// You need to use a static factory.
        /// Reason: we must be able to create derived classes from this class for which only
        /// you make a new constructor in that derived class.</summary>
        private Node()
        {
        }

        /// <summary>
        /// Creates a node.
        /// </summary>
        /// <param name="id">the Unique Identifier for this Node</param>
        /// <param name="name">Name of the Node</param>
        /// <param name="ipAddress">IP address of the Node</param>
        public Node(int id, string name, string ipAddress)
        {
            // Assigned through the properties, which store straight into the backing fields.
            NodeId = id;
            Name = name;
            IpAddress = ipAddress;
        }

        /// <summary>
        /// Get and set the ID of the node
        /// </summary>
        public int NodeId
        {
            get { return nodeId; }
            set { nodeId = value; }
        }

        /// <summary>
        /// Get and set the name the node
        /// </summary>
        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        /// <summary>
        /// Get and set the IP address of the node
        /// </summary>
        public string IpAddress
        {
            get { return ipAddress; }
            set { ipAddress = value; }
        }
    }
}
