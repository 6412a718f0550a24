namespace BELROBEX.NetworkConfigurator.Routing
{
    using BELROBEX.Common;
    using System;
    using System.Runtime.Serialization;

    /// <summary>
    /// Rule which defines a static route.
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class StaticRoutingRule
    {
        /// <summary>
        /// Destination address of the rule. In ADx notation e.g. "10.0.0.0/24"
        /// </summary>
        [DataMember]
        public string DestinationAddress { get; set; }        
        /// <summary>
        /// The next hop router for the rule. In ADx notation e.g. "10.1.1.0/24"
        /// </summary>
        [DataMember]
        public string ViaAddress { get; set; }
        /// <summary>
        /// -1 is the default when no distance is set, and it is written out as "[-1]".
        /// </summary>
        private int distance = -1;
        /// <summary>
        /// Priority of this rule. (Not yet supported in ADx)
        /// </summary>
        [DataMember]
        public int Distance
        {
            get
            {
                return distance;
            }
            set
            {
                distance = value;
            }
        }

        /// <summary>
        /// Default constructor.
        /// </summary>
        public StaticRoutingRule()
        {
        }

        /// <summary>
        /// Returns a string representation of this object.
        /// </summary>
        /// <returns>A string representation of this object.</returns>
        public override string ToString()
        {
            // Format "dest VIA via [distance]", which FromString reads back.
            return string.Format("{0} VIA {1} [{2}]", DestinationAddress, ViaAddress, Distance);
        }

        /// <summary>
        /// Creates a <see cref="StaticRoutingRule"/> object from a string.
        /// </summary>
        /// <param name="input">String which is parsed into a StaticRoutingRule</param>
        /// <returns>StaticRoutingRule object</returns>
        public static StaticRoutingRule FromString(string input)
        {
            var result = MethodResult.OK;
            return FromString(input, ref result);
        }

        public static StaticRoutingRule FromString(string input, ref MethodResult result)
        {
            StaticRoutingRule rule = new StaticRoutingRule();
            string[] parsed = input.Replace(" VIA ", "|").Replace("[", "|").Replace("]", "").Split('|');
            if (parsed.Length == 3)
            {
                rule.DestinationAddress = parsed[0].Trim();
                rule.ViaAddress = parsed[1].Trim();
                // Convert.ToInt32 throws on a part that is not a number; this is not turned into
                // an error code.
                rule.Distance = Convert.ToInt32(parsed[2].Trim());
            }
            else
            {
                // On a bad format the rule is still returned with its defaults, so callers must
                // check result.
                result.AddErrorCode(new NCMethodResult(NCErrorCode.staticRoutingInvalidRule));
            }
            return rule;
        }

        /// <summary>
        /// Check if two rules are equal.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns>If the compared objects are the same value is <see langword="true"/> otherwise it is <see langword="false"/></returns>
        public override bool Equals(object obj)
        {
            bool retValue = false;
            StaticRoutingRule rule = obj as StaticRoutingRule;
            if (rule != null)
            {
                // Throws if this rule's addresses are null, while a null or foreign argument
                // returns false.
                retValue = DestinationAddress.Equals(rule.DestinationAddress) &&
                    ViaAddress.Equals(rule.ViaAddress) && Distance.Equals(rule.Distance);
            }
            return retValue;
        }

        /// <summary>
        /// Generated a hashvalue for this object.
        /// </summary>
        /// <returns>Hash value for this object</returns>
        public override int GetHashCode()
        {
            // Leaves out Distance. That is consistent with Equals, because equal rules always give
            // equal hashes.
            return DestinationAddress.GetHashCode() + ViaAddress.GetHashCode();
        }
    }
}
