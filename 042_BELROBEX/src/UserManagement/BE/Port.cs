using System.Runtime.Serialization;

namespace BELROBEX.UserManagement.BE
{
    /// <summary>
    /// Summary description for Port.
    /// </summary>
    [DataContract]
    public class Port
    {
        [DataMember(Name="PortId")]
        private int portId;

        [DataMember(Name = "NodeId")]
        private int nodeId;
        
        [DataMember(Name = "PortNumber")]
        private int portNumber;
        
        [DataMember(Name = "PortDescr")]
        private string portDescr;


        /// <summary>
        /// Both constructors set the same fields, except that this one also sets the owning node
        /// id.
        /// </summary>
        public Port(int id, int number, int nodeId, string description)
        {
            this.PortId = id;
            this.Number = number;
            this.NodeId = nodeId;
            this.Description = description;

        }

        /// <summary>
        /// NodeId stays 0 here until it is assigned.
        /// </summary>
        public Port(int id, int number, string description)
        {
            this.PortId = id;
            this.Number = number;
            this.Description = description;
        }

        /// <summary>the constructor is private so that we can't instantiate this class.
        /// You need to use a static factory.
        /// Reason: we must be able to create derived classes from this class for which only
        /// you make a new constructor in that derived class.</summary>
        private Port() {}

        public string Description
        {
            get { return portDescr; }
            set { portDescr = value; }
        }

        public int NodeId
        {
            get { return nodeId; }
            set { nodeId = value; }
        }

        public int Number
        {
            get { return portNumber; }
            set { portNumber = value; }
        }

        public int PortId
        {
            get { return portId; }
            set { portId = value; }
        }
    }
}
