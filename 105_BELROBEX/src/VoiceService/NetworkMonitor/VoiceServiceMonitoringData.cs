/*
 * Holds a voice service's monitoring data: the base monitoring fields plus one row per card. Each
 * row names the properties to watch for that card's VLAN id, IP address, gateway and in-service
 * state. VoiceServiceMonitoringDataHandler exposes these rows and appends new ones to the
 * underlying data.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.Common;

namespace BELROBEX.VoiceService.NetworkMonitor
{
    #region VoiceServiceMonitoringData

    [DataContract(Namespace = "BELROBEX")]
    public class VoiceServiceMonitoringData : ServiceMonitoringData
    {
        public VoiceServiceMonitoringData()
        {
            Cards = new List<VoiceServiceMonitoringCardData>();
        }

        /// <summary>
        /// Chains to the default constructor so Cards is already an empty list before Import runs.
        /// </summary>
        public VoiceServiceMonitoringData(ServiceMonitoringData serviceMonitoringData) : this()
        {
            this.Import(serviceMonitoringData);
        }
        
        [DataMember]
        public List<VoiceServiceMonitoringCardData> Cards { get; set; }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class VoiceServiceMonitoringCardData
    {
        [DataMember]
        public Address CardAddress { get; set; }

        [DataMember]
        public FullPropertyIdentifier VlanId { get; set; }

        [DataMember]
        public FullPropertyIdentifier IpAddress { get; set; }

        [DataMember]
        public FullPropertyIdentifier GatewayIpAddress { get; set; }

        [DataMember]
        public FullPropertyIdentifier InService { get; set; }

        /// <summary>
        /// Stores the card address and the four property identifiers exactly as given, without
        /// checking for null.
        /// </summary>
        public VoiceServiceMonitoringCardData(Address cardAddress, FullPropertyIdentifier vlanId, FullPropertyIdentifier ip, FullPropertyIdentifier gateway, FullPropertyIdentifier inService)
        {
            CardAddress = cardAddress;
            VlanId = vlanId;
            IpAddress = ip;
            GatewayIpAddress = gateway;
            InService = inService;
        }
    }
    #endregion

    public class VoiceServiceMonitoringDataHandler : ServiceMonitoringDataHandler<VoiceServiceMonitoringData>
    {

        public VoiceServiceMonitoringDataHandler(VoiceServiceMonitoringData data)
            : base(data)
        {

        }

        /// <summary>
        /// Returns the data object's own list, so AddCardRow and any caller changes act directly on
        /// the data that gets serialized.
        /// </summary>
        public List<VoiceServiceMonitoringCardData> Cards
        {
            get
            {
                return Data.Cards;
            }
        }

        public void AddCardRow(Address cardAddress, FullPropertyIdentifier vlanId, FullPropertyIdentifier ip, FullPropertyIdentifier gateway, FullPropertyIdentifier inService)
        {
            Cards.Add(new VoiceServiceMonitoringCardData(cardAddress, vlanId, ip, gateway, inService));
        }
    }
}
