using BELROBEX.Common;

namespace BELROBEX.NetworkMonitor
{
    /// <summary>
    /// Polling alarm states of one service port.
    /// </summary>
    public class PortPollState
    {
        /// <summary>
        /// Gets or sets a value indicating whether the master polling state for this port address. Is true when polling alarm is active
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is master polling state; otherwise, <c>false</c>.
        /// </value>
        public bool MasterPollingState { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the slave polling state for this port address. Is true when polling alarm is active
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is slave polling state; otherwise, <c>false</c>.
        /// </value>
        public bool SlavePollingState { get; set; }
        /// <summary>
        /// Gets or sets a value indicating whether the slave specific polling state for this port address. Is true when polling alarm is active
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is slave specific polling state; otherwise, <c>false</c>.
        /// </value>
        public bool SlaveSpecificPollingState { get; set; }
        /// <summary>
        /// Gets or sets the port address. Contains the address of one port. 
        /// </summary>
        /// <value>
        /// The port address.
        /// </value>
        public Address PortAddress { get; set; }

        /// <summary>
        /// Gets a value indicating whether any polling state is true. This polling state indicates a node alarm.
        /// </summary>
        /// <value>
        /// <c>true</c> if [contains alarm condition]; otherwise, <c>false</c>.
        /// </value>
        public bool ContainsAlarmCondition
        {
            // Any one of the three flags is enough to count this port as alarming. CheckAlarmState
            // raises the single service alarm as soon as one port reports true here, so clearing
            // requires all three flags of every port to be false.
            get { return (SlavePollingState || MasterPollingState || SlaveSpecificPollingState); }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PortPollState"/> class.
        /// </summary>
        /// <param name="portAddress">The port address.</param>
        public PortPollState(Address portAddress)
        {
            // A new port starts with no active polling alarm. It only enters the alarm condition
            // once a polling error property change sets one of these flags.
            MasterPollingState = false;
            SlavePollingState = false;
            SlaveSpecificPollingState = false;
            // The address is kept as given. GetCardRowIndex later matches a reported port by its
            // Id and ParentAddress, so it must be the node address of the port.
            PortAddress = portAddress;
        }
    }
}
