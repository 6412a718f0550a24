/*
 * Data-contract monitoring data for a voice protocol app. It holds a list of accounts, and each
 * account pairs a port address and an account id with the property identifier of its registration
 * status. The handler splits the accounts by id into non-redundant ones (8 and below) and
 * redundant ones (9 and above).
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace BELROBEX.VoiceProtocolApp.NetworkMonitor
{
    [DataContract(Namespace = "BELROBEX")]
    public class VoiceProtocolAppMonitoringData : ProtocolMonitoringData
    {
        public VoiceProtocolAppMonitoringData()
        {
            // The copy constructor chains here, so Accounts exists as an empty list before Import
            // runs.
            Accounts = new List<AccountMonitoringData>();
        }

        public VoiceProtocolAppMonitoringData(ProtocolMonitoringData serviceMonitoringData)
            : this()
        {
            Import(serviceMonitoringData);
        }

        [DataMember]
        public List<AccountMonitoringData> Accounts { get; set; }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class AccountMonitoringData
    {
        [DataMember]
        public Address PortAddress { get; set; }
        [DataMember]
        public int AccountId { get; set; }
        [DataMember]
        public FullPropertyIdentifier RegistrationStatus { get; set; }

        public AccountMonitoringData(Address portAddress, int accountId, FullPropertyIdentifier registrationStatus )
        {
            this.PortAddress = portAddress;
            this.AccountId = accountId;
            this.RegistrationStatus = registrationStatus;
        }
    }

    public class VoiceProtocolAppMonitoringDataHandler : ProtocolMonitoringDataHandler<VoiceProtocolAppMonitoringData>
    {

        public VoiceProtocolAppMonitoringDataHandler(VoiceProtocolAppMonitoringData data)
            : base(data)
        { }

        public List<AccountMonitoringData> Accounts { get { return Data.Accounts; } }
        /// <summary>
        /// Between them the two filters place every id exactly once, with 0 and negative ids
        /// counted as non-redundant; each property access builds a new list.
        /// </summary>
        public List<AccountMonitoringData> NonRedundantAccounts { get { return Accounts.Where(a => a.AccountId <= 8).ToList(); } }
        public List<AccountMonitoringData> RedundantAccounts { get { return Accounts.Where(a => a.AccountId >= 9).ToList(); } }
    }
}
