/*
 * Holds the state a glue-link wizard carries between its steps: the chosen glue links, the node
 * whose LSP labels are modified, the links and nodes offered for choice, and the LSP labels read
 * for that node. The state is sent through the data contract serializer. ClearAllData resets it
 * after the base reset, and LspLabel describes one LSP entry with its labels and end nodes.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

using BELROBEX.Common;

namespace BELROBEX.GlueLinkWizard.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class GlueLinkWizardData : WCFWizardData
    {
        public GlueLinkWizardData(string wizardType) : base(wizardType) {}
        public GlueLinkWizardData(WCFWizardData sourceData) : base(sourceData) {}

        /// <summary>
        /// Clears the base state first. It then gives every list a new empty instance rather than
        /// null, so readers can enumerate them without a null check, and sets the chosen node back
        /// to null.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();

            ApplySuccess = false;

            GlueLinkList = new List<LinkAddress>();
            ModifyLspLabelNodeAddress = null;
            AvailableLinks = new List<LinkAddress>();
            AvailableModifyLspLabelNodes = new List<Address>();
            LspLabels = new List<LspLabel>();
        }

        [DataMember]
        public List<LinkAddress> GlueLinkList { get; set; }
        [DataMember]
        public Address ModifyLspLabelNodeAddress { get; set; }

        [DataMember]
        public List<LinkAddress> AvailableLinks { get; set; }
        [DataMember]
        public List<Address>     AvailableModifyLspLabelNodes { get; set; }

        [DataMember]
        public List<LspLabel> LspLabels { get; set; }

        /// <summary>
        /// This flag has no DataMember attribute, so the data contract serializer leaves it out and
        /// it does not travel with the serialized data.
        /// </summary>
        public bool ApplySuccess { get; set; }
    }

    /// <summary>
    /// Marked both Serializable and DataContract, so it can be carried by either serializer; only
    /// members with DataMember take part in the data contract form.
    /// </summary>
    [Serializable]
    [DataContract]
    public class LspLabel
    {
        /// <summary>
        /// LSP start point address
        /// </summary>
        [DataMember]
        public Address LspAddress { get; set; }

        /// <summary>
        /// connection path string
        /// </summary>
        [DataMember]
        public string ConnectionAddressString { get; set; }

        /// <summary>
        /// Forward Label of the LSP
        /// </summary>
        [DataMember]
        public int ForwardLabel { get; set; }
        /// <summary>
        /// Reverse Label of the LSP
        /// </summary>
        [DataMember]
        public int ReverseLabel { get; set; }

        /// <summary>
        /// SourceNodeString
        /// </summary>
        [DataMember]
        public string SourceNodeString { get; set; }

        /// <summary>
        /// DestinationNodeString
        /// </summary>
        [DataMember]
        public string DestinationNodeString { get; set; }

        /// <summary>
        /// IsProtectionPath
        /// </summary>
        [DataMember]
        public bool IsProtectionPath { get; set; }

    }
}
