namespace BELROBEX
{
    using System.Runtime.Serialization;

    [DataContract]
    public class PortIpSettings
    {
        public PortIpSettings()
        {
            this.FrontPortIpAddress = "0.0.0.0";
            this.FrontPortNetworkMask = "0.0.0.0";
            this.TxCareIpAddress = "0.0.0.0";
            this.TxCareNetworkMask = "0.0.0.0";
            this.GatewayIpAddress = "0.0.0.0";
            this.RedFrontPortIpAddress = "0.0.0.0";
            this.RedFrontPortNetworkMask = "0.0.0.0";
            this.RedTxCareIpAddress = "0.0.0.0";
            this.RedTxCareNetworkMask = "0.0.0.0";
            this.RedGatewayIpAddress = "0.0.0.0";
        }

        [DataMember]
        public string FrontPortIpAddress { get; set; }
        [DataMember]
        public string FrontPortNetworkMask { get; set; }
        [DataMember]
        public string TxCareIpAddress { get; set; }
        [DataMember]
        public string TxCareNetworkMask { get; set; }
        [DataMember]
        public string GatewayIpAddress { get; set; }
        [DataMember]
        public string RedFrontPortIpAddress { get; set; }
        [DataMember]
        public string RedFrontPortNetworkMask { get; set; }
        [DataMember]
        public string RedTxCareIpAddress { get; set; }
        [DataMember]
        public string RedTxCareNetworkMask { get; set; }
        [DataMember]
        public string RedGatewayIpAddress { get; set; }
    }
}
