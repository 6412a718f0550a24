/*
 * Holds the state of the cut-link/insert-node wizard as a data contract extending WCFWizardData,
 * plus two serializable value types it keeps in lists. CutLinkInsertNodeWizardData stores the
 * chosen link and node addresses, the candidate address lists and the resulting port mappings and
 * LSP labels, and ClearAllData resets it. PortMapping pairs a port on the existing node with a
 * port on the inserted node. LspLabel records an LSP's original and new forward and reverse
 * labels. Both value types override Equals and GetHashCode over the same fields, so equal objects
 * hash alike in lookups.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.CutLinkInsertNode.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class CutLinkInsertNodeWizardData : WCFWizardData
    {
        #region Constructor
        public CutLinkInsertNodeWizardData(string wizardType)
            : base(wizardType)
        {
        }

        public CutLinkInsertNodeWizardData(WCFWizardData sourceData)
            : base(sourceData)
        {
        }
        #endregion

        #region Public methods
        public override void ClearAllData()
        {
            // Base state is cleared first, then each list property is replaced with a fresh empty
            // list rather than null, so callers can iterate or add right after a clear.
            base.ClearAllData();
            CutLinkAddress = null;
            InsertNodeAddress = null;
            ApplySuccess = false;

            PortTerminationList = new List<PortMapping>();
            LspLabels = new List<LspLabel>();
            AvailableLinks = new List<Address>();
            AvailableNodes = new List<Address>();
            AvailablePorts = new List<Address>();
            AvailableModifyLspLabelNodes = new List<Address>();
            InvolvedNodes = new List<Address>();
            AvailableCutLinkPorts = new List<Address>();
        }
        #endregion
        #region Data members

        [DataMember]
        public Address CutLinkAddress { get; set; }

        [DataMember]
        public Address InsertNodeAddress { get; set; }

        [DataMember]
        public List<PortMapping> PortTerminationList { get; set; }

        [DataMember]
        public List<LspLabel> LspLabels { get; set; }

        [DataMember]
        public Address ModifyLspLabelNodeAddress { get; set; }

        [DataMember]
        public List<Address> AvailableLinks { get; set; }
		
		[DataMember]
        public List<Address> AvailableNodes { get; set; }

        [DataMember]
        public List<Address> AvailableCutLinkPorts { get; set; }

        [DataMember]
        public List<Address> AvailablePorts { get; set; }

        [DataMember]
        public List<Address> AvailableModifyLspLabelNodes { get; set; }

        [DataMember]
        public List<Address> InvolvedNodes { get; set; }

        /// <summary>
        /// Has no DataMember attribute, so the data contract serializer leaves it out and a
        /// serialized copy does not carry it.
        /// </summary>
        public bool ApplySuccess { get; set; }
        #endregion
    }

    [DataContract]
    [Serializable]
    public class PortMapping
    {
        [DataMember]
        public Address PortOnExistingNode { get; set; }
        [DataMember]
        public Address PortOnInsertedNode { get; set; }

        /// <summary>
        /// Builds a new two-element list on each read, existing-node port first; either entry is
        /// null if that side of the mapping is unset.
        /// </summary>
        public IEnumerable<Address> Ports
        {
            get { return new List<Address> { PortOnExistingNode, PortOnInsertedNode }; }
        }

        public PortMapping()
        {
        }

        /// <summary>
        /// The link's first end point becomes the existing node's port and the second becomes the
        /// inserted node's port, so the link must be passed in that orientation.
        /// </summary>
        public PortMapping(LinkAddress addr)
        {
            PortOnExistingNode = addr.FirstEndPoint;
            PortOnInsertedNode = addr.SecondEndPoint;
        }

        public override bool Equals(object obj)
        {
            PortMapping objPortMapping = obj as PortMapping;
            if (objPortMapping == null)
            {
                return false;
            }

            return Equals(objPortMapping);
        }

        /// <summary>
        /// Uses the static object.Equals, so two null ports count as equal and a null on only one
        /// side counts as unequal.
        /// </summary>
        protected bool Equals(PortMapping other)
        {
            return Equals(PortOnExistingNode, other.PortOnExistingNode) && Equals(PortOnInsertedNode, other.PortOnInsertedNode);
        }

        /// <summary>
        /// Combines the same two ports that Equals compares, with null counting as 0; for example,
        /// port hashes 1 and 2 give (1 * 397) ^ 2 = 399, and unchecked lets the multiply wrap
        /// instead of throwing.
        /// </summary>
        public override int GetHashCode()
        {
            unchecked
            {
                return ((PortOnExistingNode != null ? PortOnExistingNode.GetHashCode() : 0)* 397) ^ (PortOnInsertedNode != null ? PortOnInsertedNode.GetHashCode() : 0);
            }
        }


    }

    [DataContract]
    [Serializable]
    public class LspLabel
    {
        #region Data members
        [DataMember]
        public Address LspAddress { get; set; }

        [DataMember]
        public List<Address> ConnectionAddressList { get; set; }

        [DataMember]
        public int NewForwardLabel { get; set; }

        [DataMember]
        public int NewReverseLabel { get; set; }

        [DataMember]
        public int OriginalForwardLabel { get; set; }

        [DataMember]
        public int OriginalReverseLabel { get; set; }

        [DataMember]
        public Address SourceNodeAddress { get; set; }

        [DataMember]
        public Address DestinationNodeAddress { get; set; }

        [DataMember]
        public Address LinkSourceNodeAddress { get; set; }

        [DataMember]
        public Address LinkDestinationNodeAddress { get; set; }

        [DataMember]
        public bool IsProtectionPath { get; set; }
        #endregion

        public override bool Equals(object obj)
        {
            LspLabel other = obj as LspLabel;

            if (other == null)
            {
                return false;
            }

            return Equals(other);
        }

        /// <summary>
        /// Compares only the LSP address, the connection address list and the protection flag,
        /// ignoring the four label values and the node addresses. A label whose own LspAddress or
        /// ConnectionAddressList is null is never equal to anything, not even itself.
        /// </summary>
        protected bool Equals(LspLabel other)
        {
            return LspAddress != null && LspAddress.Equals(other.LspAddress) && ConnectionAddressList != null && ConnectionAddressList.IsEqualCollection(other.ConnectionAddressList) && IsProtectionPath == other.IsProtectionPath;
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Starts from the LSP address hash, or 0 if it is null, then mixes in the list sum
                // and the protection flag with the same multiply-by-397-and-XOR step that
                // PortMapping uses.
                int hashCode = LspAddress != null ? LspAddress.GetHashCode() : 0;
                // The list contributes an order-independent sum of its element hashes, so labels
                // whose lists hold the same contents hash alike.
                int listHash = 0;
                if (ConnectionAddressList != null)
                {
                    foreach (Address address in ConnectionAddressList)
                    {
                        listHash += address != null ? address.GetHashCode() : 0;
                    }
                }
                hashCode = (hashCode * 397) ^ listHash;
                hashCode = (hashCode * 397) ^ (IsProtectionPath.GetHashCode());
                return hashCode;
            }
        }
    }
}
