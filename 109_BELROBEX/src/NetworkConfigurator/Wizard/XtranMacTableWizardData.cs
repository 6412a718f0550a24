/*
 * Serializable data contract that carries the MAC-table wizard's state between calls: the node
 * being edited, its on/off flag for MAC limits, per-node enabled flags, per-service limits and a
 * table of measured entries.
 */
using System.Collections.Generic;
using System.Data;
using System.Runtime.Serialization;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class XtranMacTableWizardData : WCFWizardData
    {
        protected internal XtranMacTableWizardData(string wizardType) : base(wizardType) { }
        protected internal XtranMacTableWizardData(WCFWizardData sourceData) : base(sourceData) { }

        /// <summary>
        /// Resets every field after the base reset. The two dictionaries are replaced with empty
        /// ones rather than null, so callers can add to them at once, while NodeAddress and
        /// CurrentMacTable become null.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();

            NodeAddress = null;
            MacLimitsEnabledForThisNode = false;
            MacLimitsConfiguration = new Dictionary<Address, bool>();
            ServiceMacAddressLimits = new Dictionary<Address, int>();
            CurrentMacTable = null;
        }

        [DataMember]
        public Address NodeAddress { get; set; }

        [DataMember]
        public bool MacLimitsEnabledForThisNode { get; set; }

        [DataMember]
        public Dictionary<Address, bool> MacLimitsConfiguration { get; set; }

        [DataMember]
        public Dictionary<Address, int> ServiceMacAddressLimits { get; set; }

        [DataMember]
        public DataTable CurrentMacTable { get; set; }
    }
}
