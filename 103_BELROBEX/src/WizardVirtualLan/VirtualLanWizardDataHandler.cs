/*
 * Gives typed access to the virtual LAN wizard's data. Scalar values are stored as named
 * properties of WizardData, and address sets are stored in named involved-element lists. The
 * wizard step is held as an int and cast to and from VirtualLanWizardStep. Most lists follow a
 * clear, read, add, remove and query pattern, and the created virtual LAN also serves as the
 * wizard's ResultingAddress.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;


namespace BELROBEX.WizardVirtualLan
{
    public class VirtualLanWizardDataHandler : WizardDataHandler, IVirtualLanWizardDataHandler
    {
        #region enums

        /// <summary>
        /// Steps are stored in WizardData.WizardStep as these ints, so changing a number changes
        /// which step a stored value means.
        /// </summary>
        public enum VirtualLanWizardStep
        {
            findFreePorts = 0,
            findConnectableExternalLans = 1,
            createVirtualLanStep = 2,
            getVirtualLanConfiguration = 3,
            modifyVirtualLan = 4,
            findFreeVlanIds = 5,
            checkLoops = 6
        }

        #endregion	

        #region constructors
        
        public VirtualLanWizardDataHandler(WCFWizardData data) :base(data){}
        public VirtualLanWizardDataHandler() : base() { }

        public VirtualLanWizardDataHandler(string wizardType)
            : base(wizardType)
        {
        }
        #endregion
        #region properties

        public string VirtualLanName
        {
            // Reads an empty string when no name is stored.
            get { return WizardData.GetProperty<string>("VirtualLanName", ""); }
            set { WizardData.SetProperty<string>("VirtualLanName", value); }
        }

        public int UsedVLanID
        {
            // Stored under the key "UsedVID"; reads -1 when no value is stored.
            get { return WizardData.GetProperty<int>("UsedVID", -1); }
            set { WizardData.SetProperty<int>("UsedVID", value); }
        }
                
        public VirtualLanWizardStep VirtualLanWizardStepSelection
        {
            // The cast does not check the range, so a stored int outside 0 to 6 gives an unnamed
            // enum value.
            get { return (VirtualLanWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
            
        }

        #region extra

        public bool HasLoops
        {
            get { return WizardData.GetProperty<bool>("HasLoops", false); }
            set { WizardData.SetProperty<bool>("HasLoops", value); }
        }
        
        public List<int> AvailableVIDs
        {
            // The key is spelled "AvailableVIDS", and both accessors must use that same key.
            get { return WizardData.GetPropertyList<int>("AvailableVIDS"); }
            set { WizardData.SetPropertyList<int>("AvailableVIDS", value); }
        }
       
        #endregion

        #region available external lans
        public void ClearAvailableExternalLans()
        {
            WizardData.ClearInvolvedElementList("AvailableExternalLans");
        }

        public List<Address> AvailableExternalLans
        {
            get { return WizardData.GetInvolvedElements<Address>("AvailableExternalLans"); }
        }

        /// <summary>
        /// Adds only when the address is not already listed, so repeated calls keep a single entry;
        /// the check relies on Address equality through Contains.
        /// </summary>
        public void AddAvailableExternalLan(Address externalLanAddress)
        {
            if (!AvailableExternalLans.Contains(externalLanAddress))
                WizardData.AddInvolvedElement("AvailableExternalLans", externalLanAddress);
        }

        public void RemoveAvailableExternalLan(Address externalLanAddress)
        {
            WizardData.RemoveInvolvedElement("AvailableExternalLans", externalLanAddress);
        }

        #endregion

        #region Available ExtLans For Tagging
        public void ClearAvailableExternalLansForTagging()
        {
            WizardData.ClearInvolvedElementList("AvailableExternalLansForTagging");
        }

        public List<Address> AvailableExternalLansForTagging
        {
            get { return WizardData.GetInvolvedElements<Address>("AvailableExternalLansForTagging"); }
        }

        /// <summary>
        /// Unlike AddAvailableExternalLan, there is no duplicate check, so the same address can be
        /// listed twice.
        /// </summary>
        public void AddAvailableExternalLanForTagging(Address externalLanAddress)
        {
            WizardData.AddInvolvedElement("AvailableExternalLansForTagging", externalLanAddress);
        }

        public void RemoveAvailableExternalLanForTagging(Address externalLanAddress)
        {
            WizardData.RemoveInvolvedElement("AvailableExternalLansForTagging", externalLanAddress);
        }

        public Boolean IsExternalLanAvailableForTagging(Address elanAddress)
        {
            return AvailableExternalLansForTagging.Contains(elanAddress);
        }
        #endregion

        

        #region inserted external lans
        public void ClearInsertedExternalLans()
        {
            WizardData.ClearInvolvedElementList("ExternalLans");
        }

        public List<Address> InsertedExternalLans
        {
            get { return WizardData.GetInvolvedElements<Address>("ExternalLans"); }
        }

        /// <summary>
        /// Inserting requires the address to be in AvailableExternalLans, otherwise an Exception is
        /// thrown carrying the ExternalLanIsNotAvailableForAdding result text; an address already
        /// inserted is not checked for and is added again.
        /// </summary>
        public void InsertConnection(Address externalLanAddress)
        {
            if (!AvailableExternalLans.Contains(externalLanAddress))
                throw new Exception(new NCMethodResult(NCErrorCode.ExternalLanIsNotAvailableForAdding, externalLanAddress).ToString());

            WizardData.AddInvolvedElement("ExternalLans", externalLanAddress);
        }

        public void RemoveExternalLan(Address externalLanAddress)
        {
            // Removing an address that is not inserted does nothing.
            if (InsertedExternalLans.Contains(externalLanAddress))
                WizardData.RemoveInvolvedElement("ExternalLans", externalLanAddress);
        }

        public Boolean IsExternalLanlected(Address elanAddress)
        {
            return InsertedExternalLans.Contains(elanAddress);
        }
        #endregion

       

        #region inserted External Lans For Tagging
        public List<Address> InsertedExternalLansForTagging
        {
            // This list's key contains spaces, unlike the other keys here.
            get { return WizardData.GetInvolvedElements<Address>("ExternalLan For Tagging"); }
        }

        /// <summary>
        /// The address is not checked against AvailableExternalLansForTagging; only duplicates are
        /// skipped.
        /// </summary>
        public void InsertConnectionForTagging(Address externalLanAddress)
        {
            if (!InsertedExternalLansForTagging.Contains(externalLanAddress))
                WizardData.AddInvolvedElement("ExternalLan For Tagging", externalLanAddress);
        }

        public void RemoveExternalLanForTagging(Address externalLanAddress)
        {
            if (InsertedExternalLansForTagging.Contains(externalLanAddress))
                WizardData.RemoveInvolvedElement("ExternalLan For Tagging", externalLanAddress);
        }

        public Boolean IsExternalLanlectedForTagging(Address elanAddress)
        {
            return InsertedExternalLansForTagging.Contains(elanAddress);
        }
        #endregion

        #region created vlan
        public Address CreatedVirtualLan
        {
            // Only the first entry of the "VirtualLan" list counts; the getter returns null when
            // the list is empty.
            get 
            {
                Address vlanAddress = null;
                List<Address> vlans = WizardData.GetInvolvedElements<Address>("VirtualLan");
                if (vlans.Count > 0)
                {
                    vlanAddress = vlans[0];
                }
                
                return vlanAddress;
            }
            set 
            {
                // Clearing first means each set replaces any earlier address instead of adding to
                // it.
                WizardData.ClearInvolvedElementList("VirtualLan");
                WizardData.AddInvolvedElement("VirtualLan", value);
            }
        }
        #endregion
        #endregion

        #region overridden members
        /// <summary>
        /// The wizard's result is the created virtual LAN address, which is null until one has been
        /// set.
        /// </summary>
        public override Address ResultingAddress
        {
            get { return CreatedVirtualLan; }
        }
        #endregion
    }
}
