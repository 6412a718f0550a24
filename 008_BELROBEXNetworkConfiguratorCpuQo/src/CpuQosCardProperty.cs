/*
 * Holds one card's CPU QoS settings, keyed by an Address: an overall rate and burst, three
 * dictionaries that map rate-limit bytes, ingress protocols and egress protocol/priority pairs to
 * queue values, and a MAC-move queue, rate and burst. The class is a DataContract, so each
 * DataMember property is what gets serialized. Every setter except Address raises PropertyChanged
 * with the property's name. Equals and GetHashCode compare the settings by content, and
 * GetHashCode builds on the ToString text.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;
using static BELROBEX.NetworkConfigurator.CpuQos.CpuQos;

namespace BELROBEX.NetworkConfigurator.CpuQos
{
    [DataContract]
    public class CpuQosCardProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// Nullable, so a card can leave the rate unset; null prints as an empty string in
        /// ToString. maxBurst is a plain int and defaults to 0.
        /// </summary>
        private int? maxRate;
        private int maxBurst;

        private Dictionary<byte, Tuple<int, int>> rateLimit2QueueMapping;
        private Dictionary<Protocols, int> protocolIngressQueueMapping;
        private Dictionary<Tuple<Protocols, PriorityType>, Tuple<int, int>> protocolEgressQueueMapping;

        private int? macMoveQueue;
        private int? macMoveMaxRate;
        private int? macMoveMaxBurst;

        /// <summary>
        /// Starts every mapping as an empty dictionary rather than null, because ToString and
        /// Equals call methods on the mappings directly.
        /// </summary>
        public CpuQosCardProperty()
        {
            rateLimit2QueueMapping = new Dictionary<byte, Tuple<int, int>>();
            protocolIngressQueueMapping = new Dictionary<Protocols, int>();
            protocolEgressQueueMapping = new Dictionary<Tuple<Protocols, PriorityType>, Tuple<int, int>>();
        }

        public CpuQosCardProperty(Address address) : this()
        {
            this.Address = address;
        }

        /// <summary>
        /// Does not chain to this(). The mappings are assigned by reference, so the copy and the
        /// source share the same dictionary instances and an edit through either shows in both.
        /// PropertyChanged subscribers are not carried over, and a null argument throws.
        /// </summary>
        public CpuQosCardProperty(CpuQosCardProperty property)
        {
            Address = property.Address;
            maxBurst = property.MaxBurst;
            maxRate = property.MaxRate;
            rateLimit2QueueMapping = property.RateLimit2QueueMapping;
            protocolIngressQueueMapping = property.ProtocolIngressQueueMapping;
            protocolEgressQueueMapping = property.ProtocolEgressQueueMapping;
            macMoveQueue = property.MacMoveQueue;
            macMoveMaxRate = property.MacMoveMaxRate;
            macMoveMaxBurst = property.MacMoveMaxBurst;
        }

        [DataMember]
        public Address Address { get; set; }

        [DataMember]
        public int? MaxRate
        {
            get { return maxRate; }
            // The event carries the property name, so listeners match the property.
            set { maxRate = value; OnPropertyChanged("MaxRate"); }
        }
        [DataMember]
        public int MaxBurst
        {
            get { return maxBurst; }
            set { maxBurst = value; OnPropertyChanged("MaxBurst"); }
        }

        [DataMember]
        public Dictionary<byte, Tuple<int, int>> RateLimit2QueueMapping
        {
            get { return rateLimit2QueueMapping; }
            set { rateLimit2QueueMapping = value; OnPropertyChanged("RateLimit2QueueMapping"); }
        }
        [DataMember]
        public Dictionary<Protocols, int> ProtocolIngressQueueMapping
        {
            get { return protocolIngressQueueMapping; }
            set { protocolIngressQueueMapping = value; OnPropertyChanged("ProtocolIngressQueueMapping"); }
        } // protocol -> queue
        [DataMember]
        public Dictionary<Tuple<Protocols, PriorityType>, Tuple<int, int>> ProtocolEgressQueueMapping
        {
            get { return protocolEgressQueueMapping; }
            set { protocolEgressQueueMapping = value; OnPropertyChanged("ProtocolEgressQueueMapping");}
        }

        [DataMember]
        public int? MacMoveQueue
        {
            get { return macMoveQueue; }
            set { macMoveQueue = value; OnPropertyChanged("MacMoveQueue"); }
        }

        [DataMember]
        public int? MacMoveMaxRate
        {
            get { return macMoveMaxRate; }
            set { macMoveMaxRate = value; OnPropertyChanged("MacMoveMaxRate"); }
        }

        [DataMember]
        public int? MacMoveMaxBurst
        {
            get { return macMoveMaxBurst; }
            set { macMoveMaxBurst = value; OnPropertyChanged("MacMoveMaxBurst"); }
        }

        public override string ToString() 
        {
            // Address must stay first in the text, because GetHashCode cuts it off by its printed
            // length. Unset nullables print as nothing, for example "MaxRate , MaxBurst 0".
            return this.Address + ", MaxRate " + MaxRate + ", MaxBurst " + MaxBurst + ", RateLimit2QueueMapping " + RateLimit2QueueMapping.ToCommaSeparatedString()
                + ", ProtocolIngressQueueMapping " + ProtocolIngressQueueMapping.ToCommaSeparatedString()
                + ", ProtocolEgressQueueMapping " + ProtocolEgressQueueMapping.ToCommaSeparatedString()
                + ", MacMoveQueue " + MacMoveQueue + ", MacMoveMaxRate " + MacMoveMaxRate + ", MacMoveMaxBurst " + MacMoveMaxBurst;
        }

        public override bool Equals(object obj)
        {
            CpuQosCardProperty other = obj as CpuQosCardProperty;
            if (other == null) { return false; }
            // A null Address on either side counts as a match, so a card without an address equals
            // any card with the same settings. Two non-null addresses must be equal.
            return (
                (this.Address == null || other.Address == null || this.Address.Equals(other.Address)) &&
                this.MaxRate == other.MaxRate &&
                this.MaxBurst == other.MaxBurst &&
                this.RateLimit2QueueMapping.HaveSameContent(other.RateLimit2QueueMapping) &&
                this.ProtocolIngressQueueMapping.HaveSameContent(other.ProtocolIngressQueueMapping) &&
                this.ProtocolEgressQueueMapping.HaveSameContent(other.ProtocolEgressQueueMapping) &&
                this.MacMoveQueue == other.MacMoveQueue &&
                this.MacMoveMaxRate == other.MacMoveMaxRate &&
                this.MacMoveMaxBurst == other.MacMoveMaxBurst);
        }

        /// <summary>
        /// Drops the first ("" + Address).Length characters of the ToString text. For example, an
        /// Address that prints as "A1" removes two characters and leaves ", MaxRate …". Leaving the
        /// address out keeps the hash consistent with Equals, where a null Address matches any
        /// address.
        /// </summary>
        public override int GetHashCode()
        {
            // The hash follows the printed text after the address, so it changes whenever any printed setting
            // changes. Don't change an instance while it is a key in a hash set or dictionary.
            return this.ToString().Substring(("" + this.Address).Length).GetHashCode();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string fieldName)
        {
            // The event field is null while nobody has subscribed, so raising it without this
            // check would throw.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
    }
}
