/*
 * Serializable data contract for the sticky MAC wizard: per-service enabled flags, one selected
 * service address with its state, and per-service lists of available and trusted port addresses.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class XtranStickyMacWizardData : WCFWizardData
    {
        public XtranStickyMacWizardData(string wizardType) : base(wizardType) { }
        public XtranStickyMacWizardData(WCFWizardData sourceData) : base(sourceData) { }

        /// <summary>
        /// After the base reset the three dictionaries become empty instances, but ServiceAddress
        /// and ServiceStickyMacState are not reset here.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();

            ServiceStickyMacEnabled = new Dictionary<Address, bool>();
            AvailableTrustedPorts = new Dictionary<Address, List<Address>>();
            TrustedPorts = new Dictionary<Address, List<Address>>();
        }

        [DataMember]
        public Dictionary<Address, bool> ServiceStickyMacEnabled { get; set; }

        [DataMember]
        public Address ServiceAddress { get; set; }

        [DataMember]
        public bool ServiceStickyMacState { get; set; }

        [DataMember]
        public Dictionary<Address, List<Address>> AvailableTrustedPorts { get; set; }

        [DataMember]
        public Dictionary<Address, List<Address>> TrustedPorts { get; set; }
    }
}
