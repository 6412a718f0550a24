using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    /// <summary>
    /// This class is used to save generic information regarding ospf from the Server to the GUI
    /// </summary>
    [DataContract(Namespace = "BELROBEX")]
    public class OSPFMonitoringData : MonitoringData
    {
        #region Constructor
        public OSPFMonitoringData()
        {
            // NbrState and RouteType tables are not created here and stay null until their setters
            // run.
            MonitoringData = new Dictionary<string, List<KeyValuePair<int, string>>>();           
            OspfVrfAndOwners = new Dictionary<Address, Address>();
        }
        #endregion

        #region Properties

        /// <summary>
        /// This member variable holds the monitoring data in the form of <Monitoring table name, List of column values <column index, column value>>
        /// </summary>
        [DataMember]
        public Dictionary<string, List<KeyValuePair<int, string>>> MonitoringData { get; set; }

        /// <summary>
        /// This member variable holds the  FsMIStdOspfNbrState values
        /// </summary>
        [DataMember]
        public Dictionary<int, string> FsMIStdOspfNbrStateValues { get; set; }

        /// <summary>
        /// This member variable holds the FsMIOspfRouteType values
        /// </summary>
        [DataMember]
        public Dictionary<int, string> FsMIOspfRouteTypeValues { get; set; }

        /// <summary>
        /// This member variable holds ospf vrf and their owners
        /// </summary>
        [DataMember]
        public Dictionary<Address, Address> OspfVrfAndOwners { get; set; }
        #endregion
    }

    /// <summary>
    /// This class implements monitoring data handler for OSPF.
    /// </summary>
    public class OSPFMonitoringDataHandler : MonitoringDataHandler<OSPFMonitoringData>
    {
        public OSPFMonitoringDataHandler(OSPFMonitoringData data) : base(data)
        {
        }

        /// <summary>
        /// Returns the live dictionary, so changes made through it change the data that is sent.
        /// </summary>
        public Dictionary<Address, Address> OspfVrfAndOwners
        {
            get { return Data.OspfVrfAndOwners; }
        }

        /// <summary>
        /// Replaces the whole table map rather than merging; passing null clears it.
        /// </summary>
        public void SetOspfMonitoringData(Dictionary<string, List<KeyValuePair<int, string>>> data)
        {
            Data.MonitoringData = data;
        }

        public void SetFsMIStdOspfNbrStateValues(Dictionary<int, string> values)
        {
            Data.FsMIStdOspfNbrStateValues = values;
        }

        public void SetFsMIOspfRouteTypeValues(Dictionary<int, string> values)
        {
            Data.FsMIOspfRouteTypeValues = values;
        }

        public Dictionary<string, List<KeyValuePair<int, string>>> GetOspfMonitoringData()
        {
            return Data.MonitoringData;
        }

        public Dictionary<int, string> GetFsMIStdOspfNbrStateValues()
        {
            return Data.FsMIStdOspfNbrStateValues;
        }

        public Dictionary<int, string> GetFsMIOspfRouteTypeValues()
        {
            return Data.FsMIOspfRouteTypeValues;
        }

        /// <summary>
        /// The first owner set for a VRF is kept; later calls with the same VRF are ignored and do
        /// not throw.
        /// </summary>
        public void SetVrfandOwner(Address vrfAddresss, Address owner)
        {
            if (!Data.OspfVrfAndOwners.ContainsKey(vrfAddresss))
            {
                Data.OspfVrfAndOwners.Add(vrfAddresss, owner);
            }
        }
    }
}
