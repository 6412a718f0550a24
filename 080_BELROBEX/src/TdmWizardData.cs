/*
 * Holds the TDM part of the service wizard's data contract: timeslot lists, port protocols,
 * hitless switching buffer counts, differential clocking and service card types. Both constructors
 * and ClearAllData create fresh empty lists, so the lists are non-null after any of them. The copy
 * constructor then takes over the TDM members when the source is itself TdmWizardData.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.Common;

namespace BELROBEX
{
    [DataContract(Namespace = "BELROBEX")]
    public class TdmWizardData : ServiceWizardData
    {
        public TdmWizardData(string wizardType)
            : base(wizardType)
        {
            InitLists();
        }

        public TdmWizardData(WCFWizardData sourceData)
            : base(sourceData)
        {
            InitLists();

            // For any other source type, the TDM members keep the empty lists and default values.
            // Lists are assigned by reference, so this object and the source share the same list
            // instances.
            TdmWizardData tdmWizardData = sourceData as TdmWizardData;

            if(tdmWizardData != null)
            {
                this.AvailableTimeslots = tdmWizardData.AvailableTimeslots;
                this.SelectedTimeslots = tdmWizardData.SelectedTimeslots;
                this.AutoTimeslotPorts = tdmWizardData.AutoTimeslotPorts;
                this.PortProtocol = tdmWizardData.PortProtocol;
                this.UsedHitlessSwitchingBuffersPerCard = tdmWizardData.UsedHitlessSwitchingBuffersPerCard;
                this.DifferentialClocking = tdmWizardData.DifferentialClocking;
                this.ServiceCardTypes = tdmWizardData.ServiceCardTypes;
            }
        }

        public override void ClearAllData()
        {
            base.ClearAllData();
            // Runs after the base reset and replaces the lists with new empty ones rather than
            // clearing them, so lists handed out earlier keep their contents.
            InitLists();
            DifferentialClocking = false;
            ServiceCardTypes = TdmDefines.ServiceCardTypes.None;
        }

        [DataMember]
        public List<TdmTimeslotData> AvailableTimeslots { get; set; }

        [DataMember]
        public List<TdmTimeslotData> SelectedTimeslots { get; set; }

        [DataMember]
        public List<Address> AutoTimeslotPorts { get; set; }

        [DataMember]
        public List<TdmPortProtocolData> PortProtocol { get; set; }

        [DataMember]
        public List<int> UsedHitlessSwitchingBuffersPerCard { get; set; }

        [DataMember]
        public bool DifferentialClocking { get; set; }

        [DataMember]
        public TdmDefines.ServiceCardTypes ServiceCardTypes { get; set; }

        private void InitLists()
        {
            AvailableTimeslots = new List<TdmTimeslotData>();
            SelectedTimeslots = new List<TdmTimeslotData>();
            AutoTimeslotPorts = new List<Address>();
            PortProtocol = new List<TdmPortProtocolData>();
            UsedHitlessSwitchingBuffersPerCard = new List<int>();
        }
    }
}
