/*
 * Serializable data-contract record holding a port's timeslot selection as text, together with a
 * bundle number and an optional short-haul flag.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.ServiceWizard.DAO
{
    [DataContract]
    public class TdmTimeslotData
    {
        public TdmTimeslotData()
        {
        }

        public TdmTimeslotData(Address portAddress, List<int> timeslots)
        {
            PortAddress = portAddress;
            // The list is flattened into one comma-separated string; BundleNumber and
            // ShortHaulLink are left at their defaults here.
            Timeslots = timeslots.ToCommaSeparatedString();
        }

        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public string Timeslots { get; set; }

        [DataMember]
        public int BundleNumber { get; set; }

        [DataMember]
        public bool? ShortHaulLink { get; set; }
    }
}
