/*
 * Holds one port's user QoS settings as a serializable data object that raises change
 * notifications: a default CoS, a priority-mapping preference, a queue scheduler choice and five
 * lookup tables. Each property setter stores the value and then raises PropertyChanged with that
 * property's name. Changes made inside a dictionary raise no event; only replacing the whole
 * dictionary does. Equality, hashing and the link-aggregation check all compare these same
 * properties. Equals treats Address as optional, and the link-aggregation check ignores it.
 */
using static BELROBEX.NetworkConfigurator.UserQos.UserQos;
using BELROBEX.Common;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.UserQos
{
    /// <summary>
    /// Data class, that represents the relevant user QoS port properties
    /// </summary>
    [DataContract]
    public class UserQosPortProperty : INotifyPropertyChanged
    {
        private int defaultCoS;
        private PreferedPriorityMapping preferedPriorityMapping;
        private QueueSchedulerAlgorithm queueSchedulerAlgorithm;
        private Dictionary<byte, byte> cos2IntPrioMapping;
        private Dictionary<byte, byte> queueWeight;
        private Dictionary<byte, byte> dscp2IntPrioMapping;
        /// <summary>
        /// The only table keyed by short rather than byte; all table values are bytes.
        /// </summary>
        private Dictionary<short, byte> vlanId2IntPrioMapping;
        private Dictionary<byte, byte> intPrio2QueueMapping;

        /// <summary>
        /// Starts every table empty and leaves Address null, DefaultCoS at 0 and both enums at
        /// their default values. IsValidForLinkAggregation uses an instance built here as its
        /// reference. The setters run before anyone can subscribe, so no event reaches a listener.
        /// </summary>
        public UserQosPortProperty()
        {
            this.Cos2IntPrioMapping = new Dictionary<byte, byte>();
            this.QueueWeight = new Dictionary<byte, byte>();
            this.Dscp2IntPrioMapping = new Dictionary<byte, byte>();
            this.VlanId2IntPrioMapping = new Dictionary<short, byte>();
            this.IntPrio2QueueMapping = new Dictionary<byte, byte>();
        }

        /// <summary>
        /// Sets only Address. Unlike the parameterless constructor, it does not create the five
        /// dictionaries, so they stay null until they are assigned.
        /// </summary>
        public UserQosPortProperty(Address address)
        {
            this.Address = address;
        }

        /// <summary>
        /// Copies values one by one, but the dictionaries are copied by reference. The new object
        /// and the source therefore share the same five instances, so an entry added through one is
        /// visible through the other.
        /// </summary>
        public UserQosPortProperty(UserQosPortProperty property)
        {
            this.Address = property.Address;
            this.DefaultCoS = property.DefaultCoS;
            this.PreferedPriorityMapping = property.PreferedPriorityMapping;
            this.QueueSchedulerAlgorithm = property.QueueSchedulerAlgorithm;
            this.Cos2IntPrioMapping = property.Cos2IntPrioMapping;
            this.QueueWeight = property.QueueWeight;
            this.Dscp2IntPrioMapping = property.Dscp2IntPrioMapping;
            this.VlanId2IntPrioMapping = property.VlanId2IntPrioMapping;
            this.IntPrio2QueueMapping = property.IntPrio2QueueMapping;
        }

        [DataMember]
        public BELROBEX.Common.Address Address { get; set; }

        [DataMember]
        public int DefaultCoS
        {
            get
            {
                return this.defaultCoS;
            }
            set
            {
                this.defaultCoS = value;
                OnPropertyChanged("DefaultCoS");
            }
        }

        [DataMember]
        public PreferedPriorityMapping PreferedPriorityMapping
        {
            get
            {
                return this.preferedPriorityMapping;
            }
            set
            {
                this.preferedPriorityMapping = value;
                OnPropertyChanged("PreferedPriorityMapping");
            }
        }

        [DataMember]
        public QueueSchedulerAlgorithm QueueSchedulerAlgorithm
        {
            get
            {
                return this.queueSchedulerAlgorithm;
            }
            set
            {
                this.queueSchedulerAlgorithm = value;
                OnPropertyChanged("QueueSchedulerAlgorithm");
            }
        }

        /// <summary>
        /// Assigning a new dictionary raises PropertyChanged; adding or removing entries in the
        /// current one does not, and the same holds for the other four tables.
        /// </summary>
        [DataMember]
        public Dictionary<byte, byte> Cos2IntPrioMapping
        {
            get
            {
                return this.cos2IntPrioMapping;
            }
            set
            {
                this.cos2IntPrioMapping = value;
                OnPropertyChanged("Cos2IntPrioMapping");
            }
        }

        [DataMember]
        public Dictionary<byte, byte> QueueWeight
        {
            get
            {
                return this.queueWeight;
            }
            set
            {
                this.queueWeight = value;
                OnPropertyChanged("QueueWeight");
            }
        }

        [DataMember]
        public Dictionary<byte, byte> Dscp2IntPrioMapping
        {
            get
            {
                return this.dscp2IntPrioMapping;
            }
            set
            {
                this.dscp2IntPrioMapping = value;
                OnPropertyChanged("Dscp2IntPrioMapping");
            }
        }

        [DataMember]
        public Dictionary<short, byte> VlanId2IntPrioMapping
        {
            get
            {
                return this.vlanId2IntPrioMapping;
            }
            set
            {
                this.vlanId2IntPrioMapping = value;
                OnPropertyChanged("VlanId2IntPrioMapping");
            }
        }

        [DataMember]
        public Dictionary<byte, byte> IntPrio2QueueMapping
        {
            get
            {
                return this.intPrio2QueueMapping;
            }
            set
            {
                this.intPrio2QueueMapping = value;
                OnPropertyChanged("IntPrio2QueueMapping");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The null check skips raising when nothing is subscribed. fieldName receives the public
        /// property name, not the backing field's name.
        /// </summary>
        private void OnPropertyChanged(string fieldName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }

        public override string ToString()
        {
            // A null Address concatenates as empty text, and the scheduler appears under the label
            // QueueType. This text also feeds GetHashCode, so changing the format changes every
            // hash.
            return this.Address +
                ", DefaultCoS " + this.DefaultCoS +
                ", PreferedPriorityMapping " + this.PreferedPriorityMapping +
                ", QueueType " + this.QueueSchedulerAlgorithm +
                ", Cos2IntPrioMapping " + this.Cos2IntPrioMapping.ToCommaSeparatedString() +
                ", QueueWeight " + this.QueueWeight.ToCommaSeparatedString() +
                ", Dscp2IntPrioMapping " + this.Dscp2IntPrioMapping.ToCommaSeparatedString() +
                ", VlanId2IntPrioMapping " + this.VlanId2IntPrioMapping.ToCommaSeparatedString() +
                ", IntPrio2QueueMapping " + this.IntPrio2QueueMapping.ToCommaSeparatedString();
        }

        public override bool Equals(object obj)
        {
            UserQosPortProperty input = obj as UserQosPortProperty;
            if (input == null)
            {
                return false;
            }

            // Address is not always present
            if (this.Address != null && input.Address != null && !this.Address.Equals(input.Address))
            {
                // Reached only when both sides carry an Address and they differ. If one side has
                // no Address, for example a template compared with a real port, the check is
                // skipped and the remaining properties alone decide.
                return false;
            }

            // Every remaining property must match. The five tables are compared with
            // HaveSameContent instead of the dictionaries' own Equals, so two separately built
            // tables can count as equal.
            return this.DefaultCoS == input.DefaultCoS &&
                this.PreferedPriorityMapping == input.PreferedPriorityMapping &&
                this.QueueSchedulerAlgorithm == input.QueueSchedulerAlgorithm &&
                this.Cos2IntPrioMapping.HaveSameContent(input.Cos2IntPrioMapping) &&
                this.QueueWeight.HaveSameContent(input.QueueWeight) &&
                this.Dscp2IntPrioMapping.HaveSameContent(input.Dscp2IntPrioMapping) &&
                this.VlanId2IntPrioMapping.HaveSameContent(input.VlanId2IntPrioMapping) &&
                this.IntPrio2QueueMapping.HaveSameContent(input.IntPrio2QueueMapping);
        }

        public override int GetHashCode()
        {
            // Hashes the ToString text, so the value changes whenever any property shown there
            // changes, including entries added to a table after the object was stored.
            return this.ToString().GetHashCode();
        }

        public bool IsValidForLinkAggregation()
        {
            // A freshly built instance supplies the reference values: default enum values and
            // empty tables.
            UserQosPortProperty defaultqos = new UserQosPortProperty();
            // Address and DefaultCoS are not compared, so ports that differ only in those still
            // pass. Each table is judged with HaveSameContent against the empty table of the
            // default instance.
            return (this.PreferedPriorityMapping == defaultqos.PreferedPriorityMapping &&
             this.QueueSchedulerAlgorithm == defaultqos.QueueSchedulerAlgorithm &&
             this.Cos2IntPrioMapping.HaveSameContent(defaultqos.Cos2IntPrioMapping) &&
             this.QueueWeight.HaveSameContent(defaultqos.QueueWeight) &&
             this.Dscp2IntPrioMapping.HaveSameContent(defaultqos.Dscp2IntPrioMapping) &&
             this.VlanId2IntPrioMapping.HaveSameContent(defaultqos.VlanId2IntPrioMapping) &&
             this.IntPrio2QueueMapping.HaveSameContent(defaultqos.IntPrio2QueueMapping));
        }
    }
}
