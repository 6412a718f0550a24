using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard
{
    /// <summary>
    /// Data handler interface for the voice service wizard
    /// </summary>
    public interface IVoiceServiceWizardDataHandler : BELROBEX.NetworkConfigurator.ServiceWizard.IDatahandlerServiceWizardEthernet
    {
        #region Properties
            /// <summary>
            /// GetSet interface for the wizard's current step
            /// </summary>
            VoiceServiceServiceWizardStep? WizardStep { get; set; }

        /// <summary>
        /// Voice service mode
        /// </summary>
        Mode SelectedMode { get; set; }

        /// <summary>
        /// Flag indicating if access node uses DHCP-client
        /// </summary>
        bool UseDhcpIpConfiguration { get; set; }

        /// <summary>
        /// Flag indicating if voice service is routable, included here
        /// to be provided when out of box setting is accessed.
        /// </summary>
        bool IsRoutableService { get; set; }

        /// <summary>
        /// Gets or sets the gateway IP address.
        /// </summary>
        /// <value>
        /// The gateway IP address.
        /// </value>
        IPAddress GatewayIpAddress { get; set; }

        /// <summary>
        /// Automatically generated IP assignments flag
        /// </summary>
        bool AutoGenerateIpAssignments { get; set; }

        /// <summary>
        /// Gets or sets the first (lowest) ip address in the ip assignment range.
        /// </summary>
        /// <value>
        /// The ip assignment range start.
        /// </value>
        IPAddress IpRangeStart { get; set; }

        /// <summary>
        /// Gets or sets the ip assignment range network mask.
        /// </summary>
        /// <value>
        /// The ip assignment range network mask.
        /// </value>
        IPAddress IpAssignmentRangeNetworkMask { get; set; }

        /// <summary>
        /// Gets a readonly collection of the IP addresses
        /// used for the cards.
        /// NOTE: ToDictionary is the best single check to do in the edit methods in the EDH
        /// - containskey/ trygetvalue/ keycollision
        /// </summary>
        /// <value>
        /// The card ip address assignments.
        /// </value>
        IEnumerable<KeyValuePair<Address, IPAddress>> CardIpAddressAssignments { get; }
        /// <summary>
        /// Dictionary reference to the card to IP address assignments
        /// "private" members may not be included in an interface, allow editing via this recuested property
        /// </summary>
        Dictionary<Address, IPAddress> CardIpAddressAssignmentDictionary { get; }

        /// <summary>
        /// Dictionary reference to ethernet port QoS settings
        /// "private" members may not be included in an interface, allow editing via this recuested property
        /// </summary>
        Dictionary<Address, EthernetPortQosSettings> EthernetPortQoSSettingsDictionary { get; }
        /// <summary>
        /// Clear all the ethernet port QoS settings from the data handler
        /// </summary>
        void ClearEthernetPortQosSettings();

        /// <summary>
        /// Adds an ethernet port QoS setting to the data handler
        /// </summary>
        /// <param name="port">The port address</param>
        /// <param name="qos">QoS settings</param>
        void AddEthernetPortQosSettings(Address port, EthernetPortQosSettings qos);

        /// <summary>
        /// Remove an ethernet port QoS setting from the data handler
        /// </summary>
        /// <param name="port">The port address</param>
        void RemoveEthernetPortQosSettings(Address port);

        /// <summary>
        /// Gets or sets the additional user bandwidth average frame size.
        /// (45 or 24 in DHH)
        /// </summary>
        /// <value>
        /// The additional user bandwidth average frame size.
        /// NOTE-1: T1_24 ch # frames of 24 user bytes are accumulated 
        ///		       and sent over VT1.5 with 2 bytes overhead 
        /// NOTE-1: E1_30/E1_31 ch # frames of 30 user bytes are accumulated 
        ///   	and sent over VT1.5/VC31 with 2 bytes overhead 
        ///		A value of 0 means Auto-detect 
        ///		NOTE! E1_30 & E1_31 cannot be detected through regular
        ///		autodetect. See managed parameter MV_VCG_TypeMT2Detect (test only). 
        /// </value>
        int AdditionalUserBandwidthAverageFrameSize { get; set; }

        /// <summary>
        /// Mapping of instance per fxs card address
        /// </summary>
        Dictionary<Address, int> CardServiceInstanceDictionary { get; }

        /// <summary>
        /// Method to return instance id for specific card address
        /// </summary>
        /// <param name="card">card address</param>
        /// <returns>instance id or DefaultInstanceValue if not found</returns>
        int GetServiceInstanceForCard(Address card);

        #endregion


    }

    /// <summary>
    /// Define operational mode 
    /// </summary>
    [System.Runtime.Serialization.DataContract]
    public enum Mode
    {
        /// <summary>
        /// Only the members marked EnumMember take part in data contract serialization, so a new
        /// mode must carry this attribute to be sent or stored with the others.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        Server = 0,
        /// <summary>
        /// RemoteExtension has no explicit value and takes 1 from its place after Server, so
        /// reordering these members changes the serialized numbers.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        RemoteExtension,
        /// <summary>
        /// ServerLess is 2 by position; inserting a mode above it would shift this value and any
        /// stored setting that holds the number.
        /// </summary>
        [System.Runtime.Serialization.EnumMember]
        ServerLess
            
    }

    /// <summary>
    /// Enumeration to record the current step of the voice service wizard
    /// </summary>
    public enum VoiceServiceServiceWizardStep
    {   VerifyVoiceServiceParameters = 200, 
		/// <summary>
		/// The step values run on from 200 in the order the wizard walks them, so a new step placed
		/// between these must not reuse a number that is already taken.
		/// </summary>
		GetDefaultCardIpAddressAssignment = 201,
		/// <summary>
		/// Port selection is checked after default card addresses are fetched and before the card
		/// assignment is verified, as the numeric order shows.
		/// </summary>
		VerifyPortSelection = 202,
		/// <summary>
		/// This is the highest step value, so code that tests for the last step by comparing
		/// numbers depends on no step being added above it.
		/// </summary>
		VerifyCardIpAddressAssignment = 203,
    };
}
