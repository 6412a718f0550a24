/*
 * Describes a named, counted resource that belongs to an owner address and is sent over WCF with a
 * unit, a count, a maximum usage figure and two optional string lists.
 */
namespace BELROBEX
{
    using BELROBEX.Common;
    using System.Collections.Generic;
    using System.Runtime.Serialization;

    [DataContract]
    public class SharedResource
    {
        public SharedResource(Address owner, string name, string unit, int count, int max)
        {
            this.OwnerAddress = owner;
            this.Name = name;
            this.Unit = unit;
            this.ResourceCount = count;
            this.ResourceMaxUsage = max;
        }

        [DataMember]
        public Address OwnerAddress { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public string Unit { get; set; }

        [DataMember]
        public int ResourceCount { get; set; }

        [DataMember]
        public int ResourceMaxUsage { get; set; }

        /// <summary>
        /// ExtraInfo and Remarks are not set by the constructor and stay null until assigned.
        /// </summary>
        [DataMember]
        public List<string> ExtraInfo { get; set; }

        [DataMember]
        public List<string> Remarks { get; set; }
    }
}
