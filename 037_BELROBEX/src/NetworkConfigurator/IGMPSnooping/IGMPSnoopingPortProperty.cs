/*
 * Holds one port's IGMP snooping flags and leave mode as an observable data-contract object. The
 * three flag setters keep the flags consistent: turning static-router on clears block-multicast
 * and learning-disabled, and turning either of those on clears static-router; turning a flag off
 * changes nothing else. Because the flags are serialized through their properties and the main
 * constructor also uses the setters, those rules run there too, while the copy constructor writes
 * fields directly. Equality and hashing use address, leave mode and the three flags, not
 * IsVirtualPort.
 */
namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using BELROBEX.Common;

    /// <summary>
    ///     Value of each port IGMP snooping property.
    /// </summary>
    [DataContract]
    public class IGMPSnoopingPortProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// These fields are not serialized themselves; the marked properties are, so
        /// deserialization passes through the setters and a flag set later can clear one set
        /// earlier.
        /// </summary>
        private bool staticRouterPort;
        private bool blockMulticast;
        private bool routerPortLearningDisabled;

        public IGMPSnoopingPortProperty()
        {
        }

        public IGMPSnoopingPortProperty(Address address, bool isVirtualPort = false) : this(address, false, false, false, IGMPSnoopingLeaveMode.Normal, isVirtualPort)
        {
        }

        /// <summary>
        /// The setters run in the order block, static, learning, so later ones win a conflict.
        /// Example: block true with static true ends with static true and block false; static true
        /// with learning true ends with learning true and static false.
        /// </summary>
        public IGMPSnoopingPortProperty(Address address, bool blockMulticast, bool staticRouterPort, bool routerPortLearningDisabled, IGMPSnoopingLeaveMode leaveMode, bool isVirtualPort = false)
        {
            this.Address = address;
            this.BlockMulticast = blockMulticast;
            this.StaticRouterPort = staticRouterPort;
            this.RouterPortLearningDisabled = routerPortLearningDisabled;
            this.IGMPLeaveMode = leaveMode;
            this.IsVirtualPort = isVirtualPort;
        }

        /// <summary>
        /// Writes fields directly, so the source's flag combination is copied as is, without
        /// rerunning the setter rules or raising notices.
        /// </summary>
        public IGMPSnoopingPortProperty(IGMPSnoopingPortProperty property)
        {
            this.Address = property.Address;
            this.blockMulticast = property.BlockMulticast;
            this.routerPortLearningDisabled = property.RouterPortLearningDisabled;
            this.staticRouterPort = property.StaticRouterPort;
            this.IGMPLeaveMode = property.IGMPLeaveMode;
            this.IsVirtualPort = property.IsVirtualPort;
        }

        [DataMember]
        public Address Address { get; set; }

        [DataMember]
        public bool BlockMulticast
        {
            get
            {
                return this.blockMulticast;
            }

            set
            {
                this.blockMulticast = value;

                if (value)
                {
                    // if BlockMulticast set to true, StaticRouterPort should be turned off
                    this.staticRouterPort = false;
                }

                OnPropertyChanged("StaticRouterPort");
                OnPropertyChanged("BlockMulticast");
                OnPropertyChanged("DisableRouterPortLearning");
            }
        }

        [DataMember]
        public bool StaticRouterPort
        {
            get
            {
                return this.staticRouterPort;
            }

            set
            {
                this.staticRouterPort = value;

                // Static router port excludes both other flags, so block true followed by static
                // true leaves block false and learning false.
                if (value)
                {
                    this.blockMulticast = false;
                    this.routerPortLearningDisabled = false;
                }

                OnPropertyChanged("StaticRouterPort");
                OnPropertyChanged("BlockMulticast");
                OnPropertyChanged("RouterPortLearningDisabled");
            }
        }

        [DataMember]
        public bool RouterPortLearningDisabled
        {
            get
            {
                return this.routerPortLearningDisabled;
            }

            set
            {
                this.routerPortLearningDisabled = value;

                // Only static-router is cleared; block-multicast is left alone, so block and
                // learning-disabled can both be true.
                if (value)
                {
                    this.staticRouterPort = false;
                }

                OnPropertyChanged("RouterPortLearningDisabled");
                OnPropertyChanged("StaticRouterPort");
                OnPropertyChanged("BlockMulticast");
            }
        }

        [DataMember]
        public IGMPSnoopingLeaveMode IGMPLeaveMode { get; set; }

        [DataMember]
        public bool IsVirtualPort { get; set; }

        /// <summary>
        ///     get all properties as string 
        /// </summary>
        /// <returns>string of Address + Leave Mode + BlockMulticast + StaticRouterPort + DisableRouterPortLearning</returns>
        public override string ToString()
        {
            // Comma-joined values; IsVirtualPort is left out, as it is in Equals.
            return this.Address + "," + this.IGMPLeaveMode + "," + this.BlockMulticast + "," + this.StaticRouterPort + "," + this.routerPortLearningDisabled;
        }

        /// <summary>
        /// compare all properties
        /// </summary>
        /// <param name="obj">other IGMPSnoopingPortProperty</param>
        /// <returns>same property value?</returns>
        public override bool Equals(object obj)
        {
            var other = obj as IGMPSnoopingPortProperty;
            if (other == null)
            {
                return false;
            }

            // Address uses its own Equals; IsVirtualPort is ignored, so ports that differ only in
            // that flag compare equal.
            return this.Address.Equals(other.Address)
                    && this.BlockMulticast == other.BlockMulticast
                    && this.IGMPLeaveMode == other.IGMPLeaveMode
                    && this.StaticRouterPort == other.StaticRouterPort
                    && this.routerPortLearningDisabled == other.routerPortLearningDisabled;
        }

        public override int GetHashCode()
        {
            // Hashes the ToString text, which is built from the same five values that Equals
            // compares.
            return this.ToString().GetHashCode();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string fieldName)
        {
            // Raises only when a handler is attached.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
    }
}
