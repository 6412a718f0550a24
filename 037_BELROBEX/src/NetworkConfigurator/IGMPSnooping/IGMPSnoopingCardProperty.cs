/*
 * Holds one node's IGMP snooping settings as a data-contract object whose changes a bound view can
 * observe. Every constructor except the copy constructor chains into the seven-argument one, which
 * fills unsupplied report and query forwarding settings with fixed defaults. The mode and the
 * enabled flag are coupled: choosing Disabled as the mode only clears the flag, so the last other
 * mode is kept, and each of the two setters raises change notices for both names. ShowRemark is
 * neither serialized nor copied.
 */
namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    using System.ComponentModel;
    using System.Runtime.Serialization;
    using BELROBEX.Common;

    [DataContract]
    public class IGMPSnoopingCardProperty : INotifyPropertyChanged
    {
        /// <summary>
        /// These five marked fields, plus the Address property, make up the serialized form, so
        /// deserialization restores them without running the setter rules or raising notices.
        /// </summary>
        [DataMember]
        private bool enabled;

        [DataMember]
        private IGMPSnoopingMode igmpSnoopingMode;

        [DataMember]
        private IGMPSnoopingReportProcessConfigLevel igmpSnoopingReportProcessConfigLevel;

        [DataMember]
        private IGMPSnoopingReportFwdOnAllPorts igmpSnoopingReportFwdOnAllPorts;

        [DataMember]
        private IGMPSnoopingQueryFwdOnAllPorts igmpSnoopingQueryFwdOnAllPorts;

        public IGMPSnoopingCardProperty()
        {
        }

        /// <summary>
        /// Root of the constructor chain; it writes fields directly, so no notices go out, and it
        /// stores the mode as given, even Disabled, without touching the enabled value passed in.
        /// </summary>
        public IGMPSnoopingCardProperty(Address nodeAddress, IGMPSnoopingMode igmpSnoopingMode, bool enabled, IGMPSnoopingReportProcessConfigLevel reportProcessConfigLevel, IGMPSnoopingReportFwdOnAllPorts reportForwardOnAllPorts, IGMPSnoopingQueryFwdOnAllPorts queryForwardOnAllPorts, bool showRemark)
        {
            Address = nodeAddress;
            this.igmpSnoopingMode = igmpSnoopingMode;
            this.enabled = enabled;
            this.igmpSnoopingReportProcessConfigLevel = reportProcessConfigLevel;
            this.igmpSnoopingReportFwdOnAllPorts = reportForwardOnAllPorts;
            this.igmpSnoopingQueryFwdOnAllPorts = queryForwardOnAllPorts;
            ShowRemark = showRemark;
        }

        public IGMPSnoopingCardProperty(Address nodeAddress, IGMPSnoopingMode igmpSnoopingMode, bool enabled, IGMPSnoopingReportProcessConfigLevel reportProcessConfigLevel, IGMPSnoopingReportFwdOnAllPorts reportForwardOnAllPorts, IGMPSnoopingQueryFwdOnAllPorts queryForwardOnAllPorts)
            : this(nodeAddress, igmpSnoopingMode, enabled, reportProcessConfigLevel, reportForwardOnAllPorts, queryForwardOnAllPorts, false)
        {
        }

        /// <summary>
        /// The same three defaults are used by the shorter overloads: report processing on
        /// non-router ports, report forwarding on router ports, query forwarding on non-router
        /// ports.
        /// </summary>
        public IGMPSnoopingCardProperty(Address nodeAddress, IGMPSnoopingMode igmpSnoopingMode, bool enabled, bool showRemark)
            : this(nodeAddress, igmpSnoopingMode, enabled, IGMPSnoopingReportProcessConfigLevel.NonRouterPorts, IGMPSnoopingReportFwdOnAllPorts.RouterPorts, IGMPSnoopingQueryFwdOnAllPorts.NonRouterPorts, showRemark)
        {
        }

        public IGMPSnoopingCardProperty(Address nodeAddress, IGMPSnoopingMode igmpSnoopingMode, bool enabled)
            : this(nodeAddress, igmpSnoopingMode, enabled, IGMPSnoopingReportProcessConfigLevel.NonRouterPorts, IGMPSnoopingReportFwdOnAllPorts.RouterPorts, IGMPSnoopingQueryFwdOnAllPorts.NonRouterPorts)
        {
        }

        /// <summary>
        /// Address only gives passive mode, enabled, the default forwarding settings, and
        /// ShowRemark false.
        /// </summary>
        public IGMPSnoopingCardProperty(Address nodeAddress)
            : this(nodeAddress, IGMPSnoopingMode.Passive, true, IGMPSnoopingReportProcessConfigLevel.NonRouterPorts, IGMPSnoopingReportFwdOnAllPorts.RouterPorts, IGMPSnoopingQueryFwdOnAllPorts.NonRouterPorts)
        {
        }

        /// <summary>
        /// Copies the serialized values but not ShowRemark, which stays false; Enabled goes through
        /// its setter, but a new object has no handlers yet.
        /// </summary>
        public IGMPSnoopingCardProperty(IGMPSnoopingCardProperty property)
        {
            this.Address = property.Address;
            this.Enabled = property.enabled;
            this.igmpSnoopingMode = property.IGMPSnoopingMode;
            this.igmpSnoopingReportProcessConfigLevel = property.IGMPSnoopingReportProcessConfigLevel;
            this.igmpSnoopingReportFwdOnAllPorts = property.IGMPSnoopingReportFwdOnAllPorts;
            this.igmpSnoopingQueryFwdOnAllPorts = property.IGMPSnoopingQueryFwdOnAllPorts;
        }

        [DataMember]
        public Address Address { get; set; }

        public IGMPSnoopingMode IGMPSnoopingMode
        {
            get { return this.igmpSnoopingMode; }
            set
            {
                // Disabled is never stored: it only clears the flag, so the getter keeps returning
                // the earlier mode. Example: with mode Passive, assigning Disabled leaves Enabled
                // false and IGMPSnoopingMode still Passive; assigning Passive again sets Enabled
                // back to true.
                if (value == IGMPSnoopingMode.Disabled)
                {
                    this.enabled = false;
                }
                else
                {
                    this.igmpSnoopingMode = value;
                    this.enabled = true;
                }

                // Both names are raised because either setter can change what a view shows for the
                // pair.
                OnPropertyChanged("IGMPSnoopingMode");
                OnPropertyChanged("Enabled");
            }
        }

        public bool Enabled
        {
            get { return this.enabled; }
            set
            {
                // Only the flag changes; the stored mode is kept, so setting true again resumes
                // the last mode.
                this.enabled = value;
                OnPropertyChanged("Enabled");
                OnPropertyChanged("IGMPSnoopingMode");
            }
        }

        public IGMPSnoopingReportProcessConfigLevel IGMPSnoopingReportProcessConfigLevel
        {
            get { return this.igmpSnoopingReportProcessConfigLevel; }
            set
            {
                this.igmpSnoopingReportProcessConfigLevel = value;
                OnPropertyChanged("IGMPSnoopingReportProcessConfigLevel");
            }
        }

        public IGMPSnoopingReportFwdOnAllPorts IGMPSnoopingReportFwdOnAllPorts
        {
            get { return this.igmpSnoopingReportFwdOnAllPorts; }
            set
            {
                this.igmpSnoopingReportFwdOnAllPorts = value;
                OnPropertyChanged("IGMPSnoopingReportFwdOnAllPorts");
            }
        }

        public IGMPSnoopingQueryFwdOnAllPorts IGMPSnoopingQueryFwdOnAllPorts
        {
            get { return this.igmpSnoopingQueryFwdOnAllPorts; }
            set
            {
                this.igmpSnoopingQueryFwdOnAllPorts = value;
                OnPropertyChanged("IGMPSnoopingQueryFwdOnAllPorts");
            }
        }

        /// <summary>
        /// Not a data member, so it is lost on serialization.
        /// </summary>
        public bool ShowRemark { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        private void OnPropertyChanged(string fieldName)
        {
            // Raises only when a handler is attached; every setter passes the public property
            // name.
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(fieldName));
            }
        }
    }
}
