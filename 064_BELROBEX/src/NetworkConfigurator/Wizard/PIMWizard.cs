/*
 * Defines the data the PIM wizard carries between steps and the wizard that hands each step to its
 * handler. PIMWizardData is a data contract whose collections and defaults are set by InitLists,
 * which runs in every constructor and in ClearAllData, so none of its lists or dictionaries starts
 * out null. The copy constructor takes over another PIMWizardData's members by reference, sharing
 * its collections. PIMWizard registers the PIM protocol type with the owner's protocol factory
 * when built, wraps incoming data in a PIMDataHandler, and in FindHandler picks a handler by the
 * step that handler reports, setting CommitChanges only for the create step.
 */
using System.Runtime.Serialization;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PIM;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    [DataContract(Namespace = "BELROBEX")]
    public class PIMWizardData : WCFWizardData
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PIMWizardData"/> class.
        /// </summary>
        public PIMWizardData(string wizardType)
            : base(wizardType)
        {
            InitLists();
        }

        public PIMWizardData()
            : base(typeof(PIMWizard).Name)
        {
            InitLists();
        }

        public PIMWizardData(WCFWizardData sourceData)
            : base(sourceData)
        {
            InitLists();
            // When sourceData is not a PIMWizardData the cast yields null and the new instance
            // keeps the InitLists defaults.
            PIMWizardData sourcePimData = sourceData as PIMWizardData;
            if (sourcePimData != null)
            {
                // These assignments copy references, so both instances share the same lists and
                // dictionaries and a change through one shows in the other.
                SelectedVRFs = sourcePimData.SelectedVRFs;
                SelectedLoadOwners = sourcePimData.SelectedLoadOwners;
                AvailableVRFs = sourcePimData.AvailableVRFs;
                NumberOfSelectableInterfacesPerVRF = sourcePimData.NumberOfSelectableInterfacesPerVRF;
                SelectedBootstraps = sourcePimData.SelectedBootstraps;
                SelectedRvPoints = sourcePimData.SelectedRvPoints;
                SelectedInterfaces = sourcePimData.SelectedInterfaces;
                AllowPorts = sourcePimData.AllowPorts;
                ModifyMode = sourcePimData.ModifyMode;
                Name = sourcePimData.Name;
                ComponentNumber = sourcePimData.ComponentNumber;
                HoldTime = sourcePimData.HoldTime;
                UsedComponentNumbers = sourcePimData.UsedComponentNumbers;
                AvailableComponentNumbers = sourcePimData.AvailableComponentNumbers;
                AmountOfMCRangesPerVRF = sourcePimData.AmountOfMCRangesPerVRF;

            }
        }

        /// <summary>
        /// Resets the base data, then puts every PIM member back to the values a new instance
        /// starts with.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();
            InitLists();
        }

        #region DataMembers, Properties, Indexers and Constants

        [DataMember]
        public List<Address> SelectedVRFs { get; set; }

        [DataMember]
        public List<Address> SelectedLoadOwners { get; set; }

        [DataMember]
        public List<VRFData> AvailableVRFs { get; set; }

        [DataMember]
        public Dictionary<Address, int> NumberOfSelectableInterfacesPerVRF { get; set; }

        /// <summary>
        /// Bootstraps, Rv-Points and interfaces are each keyed by ProtocolAndInterfaceAddressKey,
        /// so a key holds at most one entry of each kind.
        /// </summary>
        [DataMember]
        public Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap> SelectedBootstraps { get; set; }

        [DataMember]
        public Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint> SelectedRvPoints { get; set; }

        [DataMember]
        public Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface> SelectedInterfaces { get; set; }

        [DataMember]
        public bool AllowPorts { get; set; }

        [DataMember]
        public bool ModifyMode { get; set; }

        [DataMember]
        public string Name { get; set; }

        [DataMember]
        public int ComponentNumber { get; set; }

        [DataMember]
        public List<int> UsedComponentNumbers { get; set; }

        [DataMember]
        public List<int> AvailableComponentNumbers { get; set; }

        [DataMember]
        public int HoldTime { get; set; }

        [DataMember]
        public Dictionary<Address, int> AmountOfMCRangesPerVRF { get; set; }

        #endregion

        /// <summary>
        /// Gives every collection a new empty instance and the scalars their start values: ports
        /// allowed, not in modify mode, empty name, component number 2 and hold time 80.
        /// </summary>
        private void InitLists()
        {
            SelectedVRFs = new List<Address>();
            SelectedLoadOwners = new List<Address>();
            AvailableVRFs = new List<VRFData>();
            NumberOfSelectableInterfacesPerVRF = new Dictionary<Address, int>();
            SelectedBootstraps = new Dictionary<ProtocolAndInterfaceAddressKey, PIMBootstrap>();
            SelectedRvPoints = new Dictionary<ProtocolAndInterfaceAddressKey, PIMRvPoint>();
            SelectedInterfaces = new Dictionary<ProtocolAndInterfaceAddressKey, PIMInterface>();
            AllowPorts = true;
            ModifyMode = false;
            Name = string.Empty;
            ComponentNumber = 2;
            HoldTime = 80;
            UsedComponentNumbers = new List<int>();
            AvailableComponentNumbers = new List<int>();
            AmountOfMCRangesPerVRF = new Dictionary<Address, int>();
        }
    }

    /// <summary>
    /// Represents the behavior of the PIM wizard.
    /// </summary>
    public class PIMWizard : NCWizard<IPIMDataHandler, PIM.IPIM>
    {
        public PIMWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Runs on every construction; owner is cast to INetworkElementContainer, so an owner
            // not implementing it makes this constructor throw.
            owner.ProtocolFactory.RegisterProtocolType(PIM.PIM.ProtocolTypeName, typeof(PIM.PIM), new PIM.PIMType((INetworkElementContainer)owner));
        }

        /// <summary>
        /// The class name, which PIMWizardData's parameterless constructor also passes to its base
        /// and which WizardName returns.
        /// </summary>
        public static string WizardType
        {
            get { return typeof(PIMWizard).Name; }
        }

        /// <summary>
        /// CommitChanges starts false on each call, so only a lookup for CreatePIM leaves it true;
        /// a step outside the switch returns null with CommitChanges false.
        /// </summary>
        public override WizardStepHandler<IPIMDataHandler, PIM.IPIM> FindHandler(IPIMDataHandler wizardDataHandler)
        {
            // The default value shall be false, when the interface is completed no changes shall be committed.
            CommitChanges = false;

            switch (wizardDataHandler.WizardStep)
            {
                case PIMWizardStep.InitializePIM:
                    return new InitializePIMHandler(Owner);

                case PIMWizardStep.ValidateName:
                    return new ValidatePIMHandler(Owner);
                case PIMWizardStep.CreatePIM:
                    CommitChanges = true;
                    return new CreatePIMHandler(Owner);

                case PIMWizardStep.RetrievePIM:
                    return new RetrievePIMHandler(Owner);
            }
            return null;
        }

        public override IPIMDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // Each call wraps the given data in a new PIMDataHandler.
            return new PIMDataHandler(wizardData);
        }

        public override string WizardName
        {
            get { return WizardType; }
        }
    }
}
