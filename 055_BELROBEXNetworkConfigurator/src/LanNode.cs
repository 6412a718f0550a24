using System;
namespace BELROBEX.NetworkConfigurator
{
    /// <summary>
    /// This class represents a LAN/NODE configuration of the A5000 based system.
    /// It has a Lan and a Node attribute, that combine to identify a node uniquely.
    /// </summary>
    public class LanNode : System.IEquatable<LanNode>
    {
        private readonly string lan;
        private readonly string node;

        public LanNode(string lan, string node)
        {
            this.lan = lan;
            this.node = node;
        }

        /// <summary>
        /// Represents the LAN part of the configuration
        /// </summary>
        public string Lan
        {
            get
            {
                return this.lan;
            }
        }

        /// <summary>
        /// Represents the node part of the configuration
        /// </summary>
        public string Node
        {
            get
            {
                return this.node;
            }
        }

        /// <summary>
        /// Compares the attributes of this object with those of the other and returns whether they are
        /// equal.
        /// </summary>
        /// <param name="other">The object to compare with</param>
        /// <returns>true if the attributes of the objects are the same.</returns>
        public bool Equals(LanNode other)
        {
            // Both parts compare case-sensitively.
            return (other != null) && (other.Lan == this.Lan) && (other.Node == this.Node);
        }

        /// <summary>
        /// This method parses a string in the format LAN NODE and creates an instance of LanNode with its components.
        /// </summary>
        /// <param name="lanNodeText">The string to parse, in the format Lan Node</param>
        /// <returns>a newly created LanNode object with components corresponding to the complete string</returns>
        public static LanNode Parse(string lanNodeText)
        {
            // Stays null for blank text or text with no space.
            LanNode lanNode = null;
            
            if (!string.IsNullOrWhiteSpace(lanNodeText))
            {
                // Splits on single spaces only and ignores anything after the second part, so "10
                // 3 x" gives Lan "10", Node "3". Two spaces in a row give an empty Node.
                var lanNodeComponents = lanNodeText.Split(' ');
                if (lanNodeComponents.Length > 1)
                {
                    lanNode = new LanNode(lanNodeComponents[0], lanNodeComponents[1]);
                }
            }
            
            return lanNode;
        }

        public override bool Equals(object obj)
        {
            // Null or a non-LanNode becomes null here, giving false.
            return this.Equals(obj as LanNode);
        }

        public override int GetHashCode()
        {
            // Hashes the "node@lan" text, so instances equal by Equals share a hash code.
            return this.ToString().GetHashCode();
        }
        public override string ToString()
        {
            // Node comes first, so Lan "10", Node "3" prints "3@10".
            return string.Format("{0}@{1}", this.Node, this.Lan);
        }

    }
}
