/*
 * Describes a pseudowire between two addresses as a serializable record with its labels, indices,
 * VFI ids, tunnel and QoS data. It is identified by a string that is either set explicitly or
 * derived from its id and endpoints, and equality uses only that identifier; the RAPS variant adds
 * maintenance and ring ids.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [Serializable]
    [DataContract]
    [KnownType(typeof(RapsPseudowireInfo))]
    public class PseudowireInfo : IEquatable<PseudowireInfo>
    {
        /// <summary>
        /// Null means no identifier was set, so the getter derives one on each read.
        /// </summary>
        [DataMember]
        private string pwIdentifier = null;
        [SerializeAsPrimaryKeyInDataTable]
        [DataMember]
        public string PseudowireIdentifier
        {
            get
            {
                // Derived from current values, e.g. PseudowireId 12 gives "12 - " then source and
                // destination; it follows later changes to them until a non-null value is set, and
                // setting null brings the derived form back.
                if (pwIdentifier == null)
                    return string.Format("{0} - {1} - {2}", PseudowireId, SourceAddress, DestinationAddress);
                return pwIdentifier;
            }
            set { pwIdentifier = value; }
        }

        [DataMember]
        public int PseudowireId { get; set; }

        [DataMember]
        public string PwName { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public Address SourceAddress { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public Address DestinationAddress { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public Address SourceWanPortAddress { get; set; }

        [SerializeInDataTable]
        [DataMember]
        public Address DestinationWanPortAddress { get; set; }

        [DataMember]
        public int TunnelId { get; set; }

        [DataMember]
        public List<Address> TunnelAddressList { get; set; }

        [DataMember]
        public int LocalLabel { get; set; }

        [DataMember]
        public int RemoteLabel { get; set; }

        [DataMember]
        public int SourcePwIndex { get; set; }

        [DataMember]
        public int DestinationPwIndex { get; set; }

        [DataMember]
        public int SourceVfiId { get; set; }

        [DataMember]
        public int DestinationVfiId { get; set; }

        [DataMember]
        public bool UseHQos { get; set; }

        [DataMember]
        public int Priority { get; set; }

        [DataMember]
        public int LspId { get; set; }

        public bool Equals(PseudowireInfo other)
        {
            // Only the identifier is compared, so two pseudowires with different labels or tunnels
            // but the same identifier are equal; other must not be null.
            if (PseudowireIdentifier == other.PseudowireIdentifier)
                return true;
            else
                return false;
        }
    }

    [Serializable]
    [DataContract]
    public class RapsPseudowireInfo : PseudowireInfo
    {
        /// <summary>
        /// Serialized through the KnownType on PseudowireInfo; MaintenanceId and RingId take no
        /// part in the inherited Equals.
        /// </summary>
        [DataMember]
        public int MaintenanceId { get; set; }

        [DataMember] 
        public int RingId { get; set; }
    }
}
