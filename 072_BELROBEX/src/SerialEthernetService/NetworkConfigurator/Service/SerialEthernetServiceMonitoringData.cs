/*
 * Holds the serializable poll list of a serial-over-Ethernet service's monitoring data, together
 * with a handler that appends to it. Each poll pairs a master card address with a slave port
 * address, a port id kept as text and three property identifiers for poll errors. The handler's
 * Polls is the data's own list, so AddPollingRow changes the data it wraps.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;


namespace SerialEthernetService.NetworkConfigurator.Service
{
    [DataContract(Namespace = "BELROBEX")]
    public class SerialEthernetServiceMonitoringData : ServiceMonitoringData
    {
        public SerialEthernetServiceMonitoringData()
        {
            // The list exists from construction so that appends work at once.
            // DataContractSerializer does not run constructors, so after deserialization Pollings
            // holds only what the serialized data provides.
            Pollings = new List<SerialEthernetServiceMonitoringDataPoll>();
        }

        public SerialEthernetServiceMonitoringData(ServiceMonitoringData serviceMonitoringData)
            : this()
        {
            // Base fields are copied through the inherited Import, and Pollings stays empty.
            Import(serviceMonitoringData);
        }

        [DataMember]
        public List<SerialEthernetServiceMonitoringDataPoll> Pollings { get; set; }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class SerialEthernetServiceMonitoringDataPoll
    {
        #region Properties

        [DataMember]
        public Address MasterCard { get; set; }

        [DataMember]
        public Address SlavePort { get; set; }

        [DataMember]
        public string PortId { get; set; }

        [DataMember]
        public FullPropertyIdentifier PollMaster { get; set; }

        [DataMember]
        public FullPropertyIdentifier PollSlave { get; set; }

        [DataMember]
        public FullPropertyIdentifier PollSlaveSpec { get; set; }

        #endregion

        #region Constructor

        public SerialEthernetServiceMonitoringDataPoll(Address masterCard, Address slavePort, int portId, FullPropertyIdentifier pollMaster, FullPropertyIdentifier pollSlave, FullPropertyIdentifier pollSlaveSpec)
        {
            MasterCard = masterCard;
            SlavePort = slavePort;
            // The numeric id is stored as its decimal text, so 3 becomes "3".
            PortId = portId.ToString();
            PollMaster = pollMaster;
            PollSlave = pollSlave;
            PollSlaveSpec = pollSlaveSpec;
        }

        #endregion
    }

    #region class SerialEthernetServiceMonitoringDataHandler

    public class SerialEthernetServiceMonitoringDataHandler : ServiceMonitoringDataHandler<SerialEthernetServiceMonitoringData>
    {
        public SerialEthernetServiceMonitoringDataHandler(SerialEthernetServiceMonitoringData data):base(data)
        {
        }

        #region Member

        /// <summary>
        /// Returns the wrapped data's list itself, not a copy, so callers that add or remove
        /// entries change Data.Pollings.
        /// </summary>
        public List<SerialEthernetServiceMonitoringDataPoll> Polls { get { return Data.Pollings; } }

        #endregion

        #region Methods

        public void AddPollingRow(Address masterCard, Address slavePort, int portId, FullPropertyIdentifier pollMaster, FullPropertyIdentifier pollSlave, FullPropertyIdentifier pollSlaveSpec)
        {
            Polls.Add(new SerialEthernetServiceMonitoringDataPoll(masterCard, slavePort, portId, pollMaster, pollSlave, pollSlaveSpec));
        }

        #endregion
    }

    #endregion
}
