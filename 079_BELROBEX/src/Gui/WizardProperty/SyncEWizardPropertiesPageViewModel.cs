/*
 * Shows and edits per-node SyncE clock settings for a wizard page, reading and writing every value
 * through SyncEWizardDataHandler instances built over the wizard data. LoadPage fills the grid
 * once: FillElements turns the stored numeric codes of each card's four clock rows into translated
 * combo texts and positions, choosing EEC1 or EEC2 quality-level lists per port. Two cached relay
 * commands are handed to every row and act on the selected row, one when its port changes and one
 * when another column changes, each writing the row straight back to the handler. The free-port
 * list of a node is rebuilt from the enabled ports, minus the ports its rows already hold, and
 * that one list is shared by all rows of the node.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Timers;
using System.Windows.Input;
using DevExpress.Xpf.Grid;
using BELROBEX.Common;
using BELROBEX.Gui;
using BELROBEX.NetworkConfigurator.SyncE;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using DevExpress.Xpf.Core;
using System.Xml.Linq;
using System.Windows;

namespace BELROBEX.Gui.WizardProperty
{
    /// <summary>
    /// State shared by the methods: AllElements and rowEntriesRowTag hold the grid rows,
    /// InvolvedSyncePorts the free ports per node, and synceRowPortAdrressDict the port each clock
    /// row holds. The wizard data behind the handler is the store; this class translates between
    /// stored codes and combo texts.
    /// </summary>
    public class SyncEWizardPropertiesPageViewModel : WizardPropertyBasePropertiesViewModel
    {
        /* Static Constants*/
        #region Static Constants

        // rowEntryDictionnary key
        // 1. each rowEntry is associated to 1 configured port
        // 2. some rows could have equal keys
        // 3. if a row is automatically added because of other row entries addition, more than 1 row entry could share same key
        // 4. when a row configuration is reset, one or several row entries have been deleted, the Key should be removed.
        
        // Default values of Syncsettings
        protected const int SLOTNUMBERMINVALUE = 0;
        /// <summary>
        /// These bounds reach the view through the matching MinValue and MaxValue getters, and the
        /// ErrorText getters quote them: slots 0 to 10, ports 0 to 4, clock priority 1 to 9, switch
        /// request 0 to 4.
        /// </summary>
        protected const int SLOTNUMBERMAXVALUE = 10;
        protected const int PORTNUMBERMINVALUE = 0;
        protected const int PORTNUMBERMAXVALUE = 4;
        protected const int CLOCKPRIORITYMINVALUE = 1;
        protected const int CLOCKPRIORITYMAXVALUE = 9;
        protected const int SWITCHREQUESTMINVALUE = 0;
        protected const int SWITCHREQUESTMAXVALUE = 4;

        #endregion

        /* Attributes*/
        #region Attributes

        //Table of all elements
        private readonly Dictionary<string, SyncEPropsRowTag> rowEntriesRowTag = new Dictionary<string, SyncEPropsRowTag>();
        private readonly List<PropertyControlViewModel> changedProperties = new List<PropertyControlViewModel>();
        private List<IElement> elementSelected = new List<IElement>();
        /// <summary>
        /// Both commands read this at the moment they run, so it must point at the edited row
        /// first; while it is null or not a port row they do nothing.
        /// </summary>
        private SyncEPropsRowTag syncERowSelected;
        private bool syncEenabled;
        private string eecModeString;
        /// <summary>
        /// IsPreviousPageValid returns this flag, and nothing in this class reassigns it.
        /// </summary>
        private bool isPreviousPageValid = true;

        // Communication Ports availability management attributes
        private Dictionary<Address, List<Address>> involvedSyncePorts = new Dictionary<Address, List<Address>>(); // Key: NodeAddress, Value: List of all communication ports address which AREN'T already used to transmit synce informations.
        /// <summary>
        /// Filled in FillElements only after all four rows of a card are built.
        /// RecomposeAvailabePorts does nothing for a node missing here and ApplyPortSelectionChange
        /// exits for it; a null slot means that row holds no port.
        /// </summary>
        private Dictionary<Address, Dictionary<int, Address>> synceRowPortAdrressDict = new Dictionary<Address, Dictionary<int, Address>>(); // Key: NodeAddress, Value: Dictionnary of the 4 Port Channel (Row number) address port
      
        /// <summary>
        /// Created lazily by the getters below and then reused, so every row receives the same two
        /// command instances.
        /// </summary>
        private System.Windows.Input.ICommand applyPortSelectionChangeCommand;
        private System.Windows.Input.ICommand applyPortPropertyChangeCommand;

        #endregion

        /// <summary>
        /// Hands out the live dictionary; SetselectedPorts clears and refills whatever dictionary
        /// this field holds at the time.
        /// </summary>
        public Dictionary<Address, List<Address>> InvolvedSyncePorts
        {
            get{ return involvedSyncePorts; }
            set{ involvedSyncePorts = value; }
        }

        public string EecModeString
        {
            get
            {
                return eecModeString;
            }
            // Acts only on a real change. It stores the position of the text in EecModeItems as
            // the EEC mode index (the third item gives 2; a text not in the list gives -1), raises
            // the change, resets every port row's quality-level list and then pushes the general
            // settings. The constructor also runs this path before AllElements exists, so the
            // reset step finds nothing to do there.
            set
            {
                if (eecModeString != value)
                {
                    eecModeString = value;
                    SyncEWizardDataHandler wizarddatahandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);
                    int indexOfEec = EecModeItems.IndexOf(value);
                    wizarddatahandler.SynceEecModeIndex = indexOfEec;
                    this.OnPropertyChanged("EecModeString");
                    // Must come after the index is stored, because GetCorrectQLItemsDict reads the
                    // mode back through a new handler.
                    this.ResetProvisionedQLForOtherEECMode();
                    this.ApplyGeneralSettings();
                }
            }
        }

        public bool SyncEenabled
        {
            get { return syncEenabled; }
            // Unlike EecModeString there is no equality check: every assignment, including the one
            // FillElements makes while loading, rewrites the handler flag and reapplies the
            // general settings.
            set
            {
                syncEenabled = value;

                SyncEWizardDataHandler wizarddatahandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);
                wizarddatahandler.SynceEnabled = value;

                this.OnPropertyChanged("SyncEenabled");
                this.ApplyGeneralSettings();
            }
        }

        public SyncEPropsRowTag SyncERowSelected
        {
            get { return syncERowSelected; }
            set { syncERowSelected = value; }
        }

        /// <summary>
        /// Maps a translated quality-level name to the numeric code the handler stores. Names are
        /// found by key, codes by value, and enumeration order gives the combo position.
        /// </summary>
        public Dictionary<string, int> ProvisionedQLEEC1ItemsDict { get; set; }

        public Dictionary<string, int> ProvisionedQLEEC2ItemsDict { get; set; }

        /// <summary>
        /// The same lists without AutoQL; GetCorrectQLItemsDict picks these for ports whose card is
        /// not an IEthernetCard.
        /// </summary>
        public Dictionary<string, int> ProvisionedQLEEC1ItemsDictWithoutAutoQL { get; set; }

        public Dictionary<string, int> ProvisionedQLEEC2ItemsDictWithoutAutoQL { get; set; }

        /// <summary>
        /// The position in this list is the stored lockout value: 0 is the false label, 1 the true
        /// label. SsmEnabledItems, UsesPduItems and ClearWTRItems keep the same position-as-value
        /// rule.
        /// </summary>
        public List<string> LockoutItems { get; set; }

        /// <summary>
        /// Switch request codes are not positions: Clear is 0, Force 2, Manual 3.
        /// </summary>
        public Dictionary<string, int> SwitchRequestItemsDict { get; set; }

        /// <summary>
        /// Builds a new list on each read, in the dictionary's enumeration order, which is the
        /// order the SwitchRequestIndex positions count in.
        /// </summary>
        public List<string> SwitchRequestItems
        {
            get { return new List<string>(SwitchRequestItemsDict.Keys); }
        }

        public List<string> EecModeItems { get; set; }

        public List<string> SsmEnabledItems { get; set; }

        public List<string> UsesPduItems { get; set; }

        public List<string> ClearWTRItems { get; set; }

        /// <summary>
        /// Joins translated parts with the bounds. For slots this is the out-of-range text, a
        /// comma, the min label with " = 0 / " and the max label with " = 10"; the port and
        /// clock-priority texts differ only in their bounds.
        /// </summary>
        public string SlotNumberErrorText
        {
            get { return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(SyncEWizardPropertiesPageViewModel.SLOTNUMBERMINVALUE) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(SyncEWizardPropertiesPageViewModel.SLOTNUMBERMAXVALUE); }
        }

        public string PortNumberErrorText
        {
            get { return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(SyncEWizardPropertiesPageViewModel.PORTNUMBERMINVALUE) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(SyncEWizardPropertiesPageViewModel.PORTNUMBERMAXVALUE); }
        }

        public string ClockPriorityErrorText
        {
            get { return GuiTranslation.Translate("ValueOutOfRange") + ", " + GuiTranslation.Translate("MinValue") + " = " + Convert.ToString(SyncEWizardPropertiesPageViewModel.CLOCKPRIORITYMINVALUE) + " / " + GuiTranslation.Translate("MaxValue") + " = " + Convert.ToString(SyncEWizardPropertiesPageViewModel.CLOCKPRIORITYMAXVALUE); }
        }

        public int SlotNumberMinValue
        {
            get { return SLOTNUMBERMINVALUE; }
        }

        public int SlotNumberMaxValue
        {
            get { return SLOTNUMBERMAXVALUE; }
        }

        public int PortNumberMinValue
        {
            get { return PORTNUMBERMINVALUE; }
        }

        public int PortNumberMaxValue
        {
            get { return PORTNUMBERMAXVALUE; }
        }

        public int ClockPriorityMinValue
        {
            get { return CLOCKPRIORITYMINVALUE; }
        }

        public int ClockPriorityMaxValue
        {
            get { return CLOCKPRIORITYMAXVALUE; }
        }

        public int SwitchRequestMinValue
        {
            get { return SWITCHREQUESTMINVALUE; }
        }

        public int SwitchRequestMaxValue
        {
            get { return SWITCHREQUESTMAXVALUE; }
        }

        /// <summary>
        /// Grid source holding node rows and their clock rows. FillTables recreates it, so it stays
        /// null until the page loads.
        /// </summary>
        public ObservableCollection<SyncEPropsRowTag> AllElements { get; set; }

        public ObservableCollection<SyncEPropsRowTag> SelectionElementsSelection { get; set; }

        /// <summary>
        /// Both commands set this on any edit; nothing in this class clears it.
        /// </summary>
        public bool PropertiesChanged { get; set; }

        public string SyncEenabledLabelString
        {
            get { return GuiTranslation.Translate("SyncEenabledLabelString", ModuleType.Wizard); }
        }

        public string SyncEecModeLabelString
        {
            get { return GuiTranslation.Translate("SyncEecModeLabelString", ModuleType.Wizard); }
        }

        /// <summary>
        /// Builds every combo list from translated labels in a fixed order, because positions and
        /// dictionary order carry meaning elsewhere. It then selects EEC1 as the first mode through
        /// the setter.
        /// </summary>
        public SyncEWizardPropertiesPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            PropertiesChanged = false;

            involvedSyncePorts.Clear();
            synceRowPortAdrressDict.Clear();

            LockoutItems = new List<string>();
            LockoutItems.Add(GuiTranslation.Translate("SyncEWizardLabelLockoutFalse", ModuleType.Wizard));
            LockoutItems.Add(GuiTranslation.Translate("SyncEWizardLabelLockoutTrue", ModuleType.Wizard));

            this.ProvisionedQLEEC1ItemsDict = new Dictionary<string, int>();
            // AutoQL maps to 11 in both EEC lists. The EEC1 names take codes 6 to 10 and the EEC2
            // names take 0 to 5 and 10, so DusQL has code 10 in both.
            this.ProvisionedQLEEC1ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.AutoQL.ToString(), ModuleType.Wizard), 11);
            this.ProvisionedQLEEC1ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.PrcQL.ToString(), ModuleType.Wizard), 6);
            this.ProvisionedQLEEC1ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.SsutQL.ToString(), ModuleType.Wizard), 7);
            this.ProvisionedQLEEC1ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.SsulQL.ToString(), ModuleType.Wizard), 8);
            this.ProvisionedQLEEC1ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.SecQL.ToString(), ModuleType.Wizard), 9);
            this.ProvisionedQLEEC1ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.DusQL.ToString(), ModuleType.Wizard), 10);
            
            this.ProvisionedQLEEC2ItemsDict = new Dictionary<string, int>();
            this.ProvisionedQLEEC2ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.AutoQL.ToString(), ModuleType.Wizard), 11);
            this.ProvisionedQLEEC2ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.PrsQL.ToString(), ModuleType.Wizard), 1);
            this.ProvisionedQLEEC2ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.StuQL.ToString(), ModuleType.Wizard), 0);
            this.ProvisionedQLEEC2ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.ST2QL.ToString(), ModuleType.Wizard), 2);
            this.ProvisionedQLEEC2ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.ST3QL.ToString(), ModuleType.Wizard), 3);
            this.ProvisionedQLEEC2ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.SicQL.ToString(), ModuleType.Wizard), 4);
            this.ProvisionedQLEEC2ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.DusQL.ToString(), ModuleType.Wizard), 10);
            this.ProvisionedQLEEC2ItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.ResQL.ToString(), ModuleType.Wizard), 5);


            // QL WITHOUT AUTO QL for ethernet boards that no support AUTOQL 
            this.ProvisionedQLEEC1ItemsDictWithoutAutoQL = new Dictionary<string, int>();
            this.ProvisionedQLEEC1ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.PrcQL.ToString(), ModuleType.Wizard), 6);
            this.ProvisionedQLEEC1ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.SsutQL.ToString(), ModuleType.Wizard), 7);
            this.ProvisionedQLEEC1ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.SsulQL.ToString(), ModuleType.Wizard), 8);
            this.ProvisionedQLEEC1ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.SecQL.ToString(), ModuleType.Wizard), 9);
            this.ProvisionedQLEEC1ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.DusQL.ToString(), ModuleType.Wizard), 10);

            this.ProvisionedQLEEC2ItemsDictWithoutAutoQL = new Dictionary<string, int>();
            this.ProvisionedQLEEC2ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.PrsQL.ToString(), ModuleType.Wizard), 1);
            this.ProvisionedQLEEC2ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.StuQL.ToString(), ModuleType.Wizard), 0);
            this.ProvisionedQLEEC2ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.ST2QL.ToString(), ModuleType.Wizard), 2);
            this.ProvisionedQLEEC2ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.ST3QL.ToString(), ModuleType.Wizard), 3);
            this.ProvisionedQLEEC2ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.SicQL.ToString(), ModuleType.Wizard), 4);
            this.ProvisionedQLEEC2ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.DusQL.ToString(), ModuleType.Wizard), 10);
            this.ProvisionedQLEEC2ItemsDictWithoutAutoQL.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.ResQL.ToString(), ModuleType.Wizard), 5);

            // Switch Request Enum
            this.SwitchRequestItemsDict = new Dictionary<string, int>();
            // Clear takes its label from the main application's translations, while Force and
            // Manual use the wizard's. ApplyPortSelectionChange resets a row with the same MainApp
            // lookup, so its text matches this key.
            this.SwitchRequestItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncESwitchRequestEnum.Clear.ToString(), ModuleType.MainApp), 0);
            this.SwitchRequestItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncESwitchRequestEnum.Force.ToString(), ModuleType.Wizard), 2);
            this.SwitchRequestItemsDict.Add(GuiTranslation.Translate(SyncEWizardDataHandler.SyncESwitchRequestEnum.Manual.ToString(), ModuleType.Wizard), 3);

            // Ssm List
            this.SsmEnabledItems = new List<string>();
            SsmEnabledItems.Add(GuiTranslation.Translate("SyncEWizardLabelSsmEnabledFalse", ModuleType.Wizard));
            SsmEnabledItems.Add(GuiTranslation.Translate("SyncEWizardLabelSsmEnabledTrue", ModuleType.Wizard));

            // UsePdu List
            this.UsesPduItems = new List<string>();
            UsesPduItems.Add(GuiTranslation.Translate("SyncEWizardLabelUsesPduFalse", ModuleType.Wizard));
            UsesPduItems.Add(GuiTranslation.Translate("SyncEWizardLabelUsesPduTrue", ModuleType.Wizard));

            // ClearWTR List
            this.ClearWTRItems = new List<string>();
            ClearWTRItems.Add(GuiTranslation.Translate("SyncEWizardLabelClearWTRFalse", ModuleType.Wizard));
            ClearWTRItems.Add(GuiTranslation.Translate("SyncEWizardLabelClearWTRTrue", ModuleType.Wizard));

            // EecMode Items
            this.EecModeItems = new List<string>();
            this.EecModeItems.Add(GuiTranslation.Translate((SyncEWizardDataHandler.SyncEEecModeEnum.DISABLED).ToString(), ModuleType.Wizard));
            this.EecModeItems.Add(GuiTranslation.Translate((SyncEWizardDataHandler.SyncEEecModeEnum.EEC1).ToString(), ModuleType.Wizard));
            this.EecModeItems.Add(GuiTranslation.Translate((SyncEWizardDataHandler.SyncEEecModeEnum.EEC2).ToString(), ModuleType.Wizard));

            // Assigning through the property rather than the field writes the EEC1 index into the
            // wizard data as soon as the page is built.
            this.EecModeString = this.EecModeItems[1];
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("SyncEWizardPropertiesDisplayName", ModuleType.Wizard); }
        }

        /// <summary>
        /// Fills the tables only the first time this page's content is loaded, starting a fresh
        /// list of changed elements on the wizard; later calls leave the rows alone. The cursor is
        /// cleared in every case, undoing the wait cursor that FillTables' handler sets for each
        /// row added.
        /// </summary>
        public override void LoadPage()
        {
            if (!ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                (ItsGuiWizard as GuiPropertyWizard).ChangedElements = new List<Address>();
                FillTables();
                Loaded = true;
                base.LoadPage();
            }
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override bool IsValid()
        {
            bool result = false;

            if (!this.syncEenabled || true)
            {
                result = true;
            }

            return result;
        }

        public override int GetPrevPageDiff()
        {
            return 1;
        }

        public override bool IsPreviousPageValid()
        {
            return this.isPreviousPageValid;
        }

        #region Fill Things Functions

        /// <summary>
        /// Adds one row to AllElements and indexes it in rowEntriesRowTag, skipping any key already
        /// present, so repeated calls for the same node or clock row add it once. A node row uses
        /// its address string as key and Id, with an empty parent id. A port-address row is keyed
        /// by address string plus row label (an address followed by "Clock2"), takes the label as
        /// Id and needs a non-null parentElement. Other address types add nothing.
        /// </summary>
        public void AddElementToTableX(IElement element, IElement parentElement = null, string row = "", SyncEData syncEData = null)
        {
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    SyncEPropsRowTag egroundelementtag = new SyncEPropsRowTag(element.ElementAddress.ToString(), string.Empty, element, null, syncEData);

                    if (!rowEntriesRowTag.ContainsKey((element.ElementAddress.ToString())))
                    {
                        this.AllElements.Add(egroundelementtag);
                        rowEntriesRowTag.Add(element.ElementAddress.ToString(), egroundelementtag);
                    }
                    break;
                case AddressType.PortAddress:
                    string parentrowkey = string.Empty;
                    // Looks the parent up by its plain address, the key node rows use. The parent
                    // must be added before its clock rows, or the parent id stays empty.
                    if (rowEntriesRowTag.ContainsKey(((parentElement as IElement).ElementAddress.ToString())))
                    {
                        parentrowkey = rowEntriesRowTag[(parentElement as IElement).ElementAddress.ToString()].Id;
                    }
                    SyncEPropsRowTag ponsrowtag = new SyncEPropsRowTag(row, parentrowkey, element, parentElement, syncEData);

                    if (!rowEntriesRowTag.ContainsKey((element.ElementAddress.ToString() + row)))
                    {
                        this.AllElements.Add(ponsrowtag);
                        rowEntriesRowTag.Add(element.ElementAddress.ToString() + row, ponsrowtag);

                    }

                    break;
            }
        }

        /// <summary>
        /// Replaces both collections and clears the row index before filling, so a reload starts
        /// from an empty table. The handler is attached to the new collection, so each row added
        /// afterwards sets the wait cursor until LoadPage resets it.
        /// </summary>
        private void FillTables()
        {
            this.AllElements = new ObservableCollection<SyncEPropsRowTag>();
            this.SelectionElementsSelection = new ObservableCollection<SyncEPropsRowTag>();

            rowEntriesRowTag.Clear();

            AllElements.CollectionChanged += delegate
            {
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            };

            // Etape 3
            this.FillElements();
        }

        /// <summary>
        /// Rebuilds InvolvedSyncePorts from scratch. Each port the handler marks enabled is grouped
        /// under its grandparent address (port, then its parent, then the node) without duplicates,
        /// and a list is re-sorted whenever a port joins an existing one. Ports that are not
        /// enabled never appear.
        /// </summary>
        private void SetselectedPorts()
        {
            this.InvolvedSyncePorts.Clear();

            SyncEWizardDataHandler synceHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

            foreach(KeyValuePair<Address, bool> kvp in synceHandler.PortEnabledSettings)
            {
                if (kvp.Value)
                {
                    if (involvedSyncePorts.ContainsKey(kvp.Key.ParentAddress.ParentAddress))
                    {
                        List<Address> ListAdressPort = InvolvedSyncePorts[kvp.Key.ParentAddress.ParentAddress];
                        if (!ListAdressPort.Contains(kvp.Key))
                        {
                            ListAdressPort.Add(kvp.Key);
                        }
                        ListAdressPort.Sort();
                        InvolvedSyncePorts[kvp.Key.ParentAddress.ParentAddress] = ListAdressPort; //SortedList
                    
                    }
                    else
                    {
                        List<Address> ListAdressPort = new List<Address>();
                        ListAdressPort.Add(kvp.Key);
                        InvolvedSyncePorts.Add(kvp.Key.ParentAddress.ParentAddress, ListAdressPort);
                    }
                }
            }
        }

        /// <summary>
        /// Returns a copy of one of the four quality-level dictionaries, so callers may keep or
        /// change it without touching the shared ones. It also reports whether the port's parent is
        /// an IEthernetCard; when no configured port matches the address the port counts as on an
        /// ethernet card. Ethernet cards get the list with AutoQL, others the list without it; for
        /// example EEC1 on a non-ethernet card gives PrcQL 6 through DusQL 10.
        /// </summary>
        private Dictionary<string,int> GetCorrectQLItemsDict(string portAddressString, out bool isEthernetCard)
        {
            Dictionary<string, int> correctQLItemsDict;
            SyncEWizardDataHandler synceHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

            Port p = Statics.ItsIModel.ModelGetConfiguredElement<Port>(Address.FromString(portAddressString));

            if (p != null)
            {
                isEthernetCard = (p.Parent is IEthernetCard);
            }
            else
            {
                isEthernetCard = true;
            }

            // The EEC2 lists are used only when the item at the stored mode index equals the EEC2
            // enum name; every other index, DISABLED included, gets the EEC1 lists.
            if (this.EecModeItems[synceHandler.SynceEecModeIndex] == SyncEWizardDataHandler.SyncEEecModeEnum.EEC2.ToString())
            {
                if (isEthernetCard)
                {
                    correctQLItemsDict = new Dictionary<string,int>(this.ProvisionedQLEEC2ItemsDict);
                }
                else
                {
                    correctQLItemsDict = new Dictionary<string, int>(this.ProvisionedQLEEC2ItemsDictWithoutAutoQL);
                }
            }
            else
            {
                if (isEthernetCard)
                {
                    correctQLItemsDict = new Dictionary<string, int>(this.ProvisionedQLEEC1ItemsDict);
                }
                else
                {
                    correctQLItemsDict = new Dictionary<string, int>(this.ProvisionedQLEEC1ItemsDictWithoutAutoQL);
                }
            }
            return correctQLItemsDict;
        }

        /// <summary>
        /// Loads the general flags, then walks each card that has slot numbers and turns its four
        /// stored clock rows into SyncEData rows under the card's parent node. For each card it
        /// resets the node's free ports, builds the rows and records each row's port in
        /// synceRowPortAdrressDict. It then recomputes the free ports so the rows see the enabled
        /// ports minus those they hold. A card or parent that cannot be found ends the whole
        /// method, not only that card.
        /// </summary>
        private void FillElements()
        {
            #region Etape 0 - Recuperation du Synceprop Handler
            SyncEWizardDataHandler synceHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

            // Etape 1 -  Affectation des variables globales du UIObject
            this.SyncEenabled = synceHandler.SynceEnabled;
            // Both assignments go through the setters, so they also write back to the handler and
            // apply the general settings; the EEC setter acts only when the text changes.
            this.EecModeString = this.EecModeItems[synceHandler.SynceEecModeIndex];

            #endregion

            #region Etape 2 - Remplissage du dictionnaire par noeud
            foreach (KeyValuePair<Address, Dictionary<int, int>> kvp1 in synceHandler.SyncESlotNumbers)
            {
                IElement element = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(kvp1.Key);

                if (element == null)
                {
                    return;
                }

                IElement parentelement = element.Parent;
                if (parentelement == null)
                {
                    return;
                }

                // Recomposition des ports disponibles
                RecomposeAvailabePorts(parentelement.ElementAddress);

                // Create a dictionnary containing port port channel for this synce supporting card
                Dictionary<int, Address> portChannelToPortAddress = new Dictionary<int, Address>();
                // One slot per clock row, all null at first. RecomposeAvailabePorts and the
                // one-port-per-IFM check read all four keys.
                portChannelToPortAddress.Add(0,null);
                portChannelToPortAddress.Add(1,null);
                portChannelToPortAddress.Add(2,null);
                portChannelToPortAddress.Add(3,null);

                // Create the appropriate amount of row entry for each value of slotnumbers to this node.
                try
                {

                    // Exactly four clock rows per card; the handler's per-card collections are
                    // indexed by row number 0 to 3.
                    for (int rownum = 0; rownum < 4; rownum++)
                    {
                        // Set PortAddress
                        string PortAddressString = string.Empty;
                        if (synceHandler.SyncEPortNumbers[kvp1.Key][rownum] != 0)
                        {
                            PortAddressString = string.Format("PORT://{0}/IFM-{1}/P{2}/", parentelement.ElementAddress.Id, kvp1.Value[rownum], synceHandler.SyncEPortNumbers[kvp1.Key][rownum]);
                        }

                        bool isEthernetCard = false;
                        // Set ProvisionnedQLItem depending on EEC MODE selected
                        Dictionary<string, int> correctQLItemsDict = GetCorrectQLItemsDict(PortAddressString, out isEthernetCard);

                        // Set switchrequestIndex
                        string switchrequest = string.Empty;
                        int switchrequestindex = 0;

                        // The index counts the keys passed before the match, so it is the item's
                        // position in enumeration order: a stored 2 gives "Force" at index 1. With
                        // no match the text stays empty and the index ends at the item count, 3.
                        foreach (KeyValuePair<string, int> x in SwitchRequestItemsDict)
                        {
                            if (x.Value == Convert.ToInt32(synceHandler.SyncESwitchRequests[kvp1.Key][rownum]))
                            {
                                switchrequest = (x.Key);
                                break;
                            }
                            else
                            {
                                switchrequestindex++;
                            }
                        }

                        // Set ProvisionedQLItem
                        string provisionnedql = string.Empty;
                        int provisionnedqlindex = 0;
                        // Same position search, in the list chosen for this port. With EEC1 on an
                        // ethernet card a stored 9 gives SecQL at index 4; in the list without
                        // AutoQL it gives index 3.
                        foreach (KeyValuePair<string, int> x in correctQLItemsDict)
                        {
                            if (x.Value == Convert.ToInt32(synceHandler.SyncEProvisionedQLs[kvp1.Key][rownum]))
                            {
                                provisionnedql = (x.Key);
                                break;
                            }
                            else
                            {
                                provisionnedqlindex++;
                            }
                        }

                        // Creation of the row data
                        SyncEData rowdata = new SyncEData(rownum
                            , kvp1.Value[rownum]
                            , synceHandler.SyncEPortNumbers[kvp1.Key][rownum]
                            , synceHandler.SyncEClockPriorities[kvp1.Key][rownum]
                            , provisionnedql
                            , provisionnedqlindex
                            , this.LockoutItems[Convert.ToInt32(synceHandler.SyncELockouts[kvp1.Key][rownum])]
                            , Convert.ToInt32(synceHandler.SyncELockouts[kvp1.Key][rownum])
                            , this.SsmEnabledItems[Convert.ToInt32(synceHandler.SyncESsmEnableds[kvp1.Key][rownum])]
                            , Convert.ToInt32(synceHandler.SyncESsmEnableds[kvp1.Key][rownum])
                            , this.UsesPduItems[Convert.ToInt32(synceHandler.SyncEUsesPdus[kvp1.Key][rownum])]
                            , Convert.ToInt32(synceHandler.SyncEUsesPdus[kvp1.Key][rownum])
                            , switchrequest
                            , switchrequestindex
                            , this.ClearWTRItems[Convert.ToInt32(synceHandler.SyncEClearWTRs[kvp1.Key][rownum])]
                            , Convert.ToInt32(synceHandler.SyncEClearWTRs[kvp1.Key][rownum])
                            , PortAddressString
                            , this.InvolvedSyncePorts[parentelement.ElementAddress]
                            , this.ApplyPortSelectionChangeCommand
                            , this.ApplyPortPropertyChangeCommand
                            , new List<string>(correctQLItemsDict.Keys)
                            , (kvp1.Value[rownum] == 0) ? 0 : 1
                            , true);

                        // Add the row entries to the table
                        this.AddElementToTableX(parentelement);
                        // The node row is added just before this so the clock row finds its parent
                        // id; repeating it for each row adds nothing, because duplicate keys are
                        // skipped. Row numbers 0 to 3 become the labels Clock1 to Clock4.
                        this.AddElementToTableX(element, parentelement, ("Clock" + (rownum + 1).ToString()), rowdata);

                        // Remembers the port each row holds, so later recomputations can take it
                        // out of the node's free list.
                        portChannelToPortAddress[rownum] = Address.FromString(PortAddressString);

                    }
                    // Registered only after all four rows are built; Add needs the node to have no
                    // entry yet.
                    synceRowPortAdrressDict.Add(parentelement.ElementAddress, portChannelToPortAddress);

                }
                catch (Exception)
                {
                }

                // Now that the node's row ports are recorded, this call removes them from the free
                // list and hands the result to the node's rows.
                RecomposeAvailabePorts(parentelement.ElementAddress);
            }
            #endregion
        }

        #endregion

        #region General Functions

        /// <summary>
        /// Has the handler push the general SyncE settings after the enable flag or the EEC mode
        /// changes.
        /// </summary>
        private void ApplyGeneralSettings()
        {
            SyncEWizardDataHandler synceHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);
            synceHandler.SetGenericSyncEProps();
        }

        /// <summary>
        /// After an EEC mode change, gives each port row the list for the new mode and its card
        /// kind and sets its selection to AutoQL on ethernet cards, PrcQL otherwise. This changes
        /// the row data and writes nothing to the handler.
        /// </summary>
        private void ResetProvisionedQLForOtherEECMode()
        {
            if (this.AllElements != null)
            {
                foreach (SyncEPropsRowTag rowtag in AllElements)
                {
                    if(rowtag.ItsElement.ElementAddress.AddressType == AddressType.PortAddress )
                    {
                        bool isEthernetCard = false;

                        Dictionary<string, int> correctQLItemsDict = GetCorrectQLItemsDict(rowtag.SyncEData.PortAddress, out isEthernetCard);

                        rowtag.SyncEData.ProvisionedQLItems = new List<string>(correctQLItemsDict.Keys);

                        if (isEthernetCard)
                        {
                            rowtag.SyncEData.ProvisionedQLString = GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.AutoQL.ToString(), ModuleType.Wizard);
                        }
                        else
                        {
                            rowtag.SyncEData.ProvisionedQLString = GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.PrcQL.ToString(), ModuleType.Wizard);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recomputes free ports for one node. It rebuilds every node's enabled-port list, then, if
        /// the node has registered rows, removes the ports they hold and gives the node's sorted
        /// list to each of its rows that has SyncEData and a port list. All those rows get the same
        /// list instance, so a later change to it shows in each row. SetselectedPorts creates new
        /// lists, so rows of other nodes keep the list objects they were given before.
        /// </summary>
        private void RecomposeAvailabePorts(Address nodeAddress)
        {
            //retribute port available
            this.SetselectedPorts();

            if(!synceRowPortAdrressDict.ContainsKey(nodeAddress))
            {
                return;
            }

            Dictionary<int, Address> pcportAddressPairs = synceRowPortAdrressDict[nodeAddress];
            // Remove the ports already used with synce from the list of selected ports   
            for (int rownum = 0; rownum < 4; rownum++)
            {
                // A null slot means the row holds no port; the lookup key is the port's
                // grandparent, its node.
                if ((pcportAddressPairs[rownum] != null) && (InvolvedSyncePorts.ContainsKey(pcportAddressPairs[rownum].ParentAddress.ParentAddress)))
                {
                    List<Address> ListAdressPort = InvolvedSyncePorts[pcportAddressPairs[rownum].ParentAddress.ParentAddress];
                    if (ListAdressPort.Contains(pcportAddressPairs[rownum]))
                    {
                        ListAdressPort.Remove(pcportAddressPairs[rownum]);
                    }
                    InvolvedSyncePorts[pcportAddressPairs[rownum].ParentAddress.ParentAddress] = ListAdressPort;
                }
            }

            //scroll over all elements to reset available ports
            foreach (SyncEPropsRowTag currentrow in this.AllElements)
            {
                // Rows are matched by their element's parent address. The lookup expects the node
                // to have at least one enabled port, since the dictionary indexer throws for a
                // missing key.
                if (currentrow.ItsElement.ElementAddress.ParentAddress.Equals(nodeAddress) && (currentrow.SyncEData != null) && (currentrow.SyncEData.AvailablePorts != null))
                {
                    InvolvedSyncePorts[currentrow.ItsElement.Parent.ElementAddress].Sort();
                    currentrow.SyncEData.AvailablePorts = InvolvedSyncePorts[currentrow.ItsElement.Parent.ElementAddress];
                }
            }
        }

        #endregion

        #region Port Availability Management

        /// <summary>
        /// Built once and cached; FillElements gives this instance to every row, and each run
        /// applies the port choice of the currently selected row.
        /// </summary>
        public System.Windows.Input.ICommand ApplyPortSelectionChangeCommand
        {
            get
            {
                return applyPortSelectionChangeCommand ?? (applyPortSelectionChangeCommand =
                new GalaSoft.MvvmLight.Command.RelayCommand(() => ApplyPortSelectionChange()));
            }
        }

        /// <summary>
        /// Handles a new port chosen in the selected clock row. It refreshes the row's
        /// quality-level list and default for that port, then clears the row when the address is
        /// empty or fills slot, port and priority from the matching enabled port. It then
        /// recomputes the node's free ports and writes the row to the handler. It does nothing for
        /// non-port rows or nodes without registered rows, and stops without writing when the
        /// one-port-per-IFM rule is broken.
        /// </summary>
        private void ApplyPortSelectionChange()
        {
            PropertiesChanged = true;

            bool isEthernetCard = false;

            SyncEWizardDataHandler synceHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

            if ((syncERowSelected != null) && (syncERowSelected.ItsElement.ElementAddress.AddressType == AddressType.PortAddress))
            {
                if (!synceRowPortAdrressDict.ContainsKey(syncERowSelected.ItsParentElement.ElementAddress))
                {
                    return;
                }

                // The list and default depend on the card of the newly chosen port, so they are
                // reset before the rest of the row is read.
                Dictionary<string,int> correctQLItemsDict = GetCorrectQLItemsDict(syncERowSelected.PortAddress, out isEthernetCard);

                syncERowSelected.SyncEData.ProvisionedQLItems = new List<string>(correctQLItemsDict.Keys);

                if (isEthernetCard)
                {
                    syncERowSelected.SyncEData.ProvisionedQLString = GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.AutoQL.ToString(), ModuleType.Wizard);
                }
                else
                {
                    syncERowSelected.SyncEData.ProvisionedQLString = GuiTranslation.Translate(SyncEWizardDataHandler.SyncEProvisionedQLEnum.PrcQL.ToString(), ModuleType.Wizard);
                }

                Dictionary<int, Address> pcportAddressPairs = synceRowPortAdrressDict[syncERowSelected.ItsParentElement.ElementAddress];

                if (string.IsNullOrEmpty(syncERowSelected.SyncEData.PortAddress))
                {
                    // User has selected the second entry of the combobox which is "Empty". This means that he want to reset the row.
                    synceRowPortAdrressDict[syncERowSelected.ItsParentElement.ElementAddress][syncERowSelected.SyncEData.RowNumber] = default(Address);
                    // With the slot freed the node gets the port back. The row's fields return to
                    // zeros, the Clear switch request and the literal "False" strings, with a
                    // clock priority minimum of 0.
                    syncERowSelected.SyncEData.SlotNumber	=  0;
                    syncERowSelected.SyncEData.PortNumber = 0;
                    syncERowSelected.SyncEData.ClockPriority = 0;
                    syncERowSelected.SyncEData.LockoutString = "False";
                    syncERowSelected.SyncEData.UsesPduString = "False";
                    syncERowSelected.SyncEData.SsmEnabledString = "False";
                    syncERowSelected.SyncEData.SwitchRequestString = GuiTranslation.Translate(SyncEWizardDataHandler.SyncESwitchRequestEnum.Clear.ToString(), ModuleType.MainApp);
                    syncERowSelected.SyncEData.ClearWTRString = "False";
                    syncERowSelected.SyncEData.ClockPriorityMinValue = 0;
                }
                else
                {
                    // Find in the list of selected ports the port matching the address in the combobox
                    Address info = null;
                    // Only an enabled port whose full address text equals the chosen text counts.
                    // With no match the row keeps its fields but is still recomputed and written
                    // below.
                    foreach(KeyValuePair<Address, bool> kvp1 in synceHandler.PortEnabledSettings)
                    {
                        if (kvp1.Value && kvp1.Key.ToString()==syncERowSelected.SyncEData.PortAddress)
                        {
                            info = kvp1.Key;
                            break;
                        }
                    }

                    // If info is not null, update the desired value that it wants to change
                    if (info != null)
                    {
                        // Checks all four rows of the node, the edited one included, for a port on
                        // the same IFM (same parent address). A match shows an error, empties the
                        // chosen address and returns before anything is recomputed or written.
                        foreach (Address portaddress in pcportAddressPairs.Values)
                        {
                            if (portaddress != null && portaddress.ParentAddress.Equals(info.ParentAddress))
                            {
                                DXMessageBox.Show(Application.Current.MainWindow,
                                                    GuiTranslation.Translate("SynceErrorOnly1PortPerIfm", ModuleType.Wizard),
                                                    GuiTranslation.Translate("Error"),
                                                    MessageBoxButton.OK,
                                                    MessageBoxImage.Error);
                                syncERowSelected.SyncEData.PortAddress = string.Empty;
                                return;
                            }
                        }
                        synceRowPortAdrressDict[syncERowSelected.ItsParentElement.ElementAddress][syncERowSelected.SyncEData.RowNumber] = info;
                        // The slot is the IFM's Id plus one, so an IFM with Id 2 gives slot 3. The
                        // port number is the port's own Id, and the priority starts at 1, matching
                        // CLOCKPRIORITYMINVALUE.
                        syncERowSelected.SyncEData.SlotNumber = info.ParentAddress.Id + 1;
                        syncERowSelected.SyncEData.PortNumber = info.Id;
                        syncERowSelected.SyncEData.ClockPriority = 1;
                        syncERowSelected.SyncEData.ClockPriorityMinValue = 1;
                    }
                }

                //Redo the whole job even for other rows on the node
                RecomposeAvailabePorts(syncERowSelected.ItsElement.ElementAddress.ParentAddress);

                // Each text is turned back into its stored value, and a text not found in its list
                // leaves 0. Quality level and switch request use dictionary codes; the others use
                // list positions.
                int provisionnedqlvalue = 0;
                if (correctQLItemsDict.ContainsKey(syncERowSelected.SyncEData.ProvisionedQLString))
                {
                    provisionnedqlvalue = correctQLItemsDict[syncERowSelected.SyncEData.ProvisionedQLString];
                }
                int lockoutvalue = 0;
                if (this.LockoutItems.Contains(syncERowSelected.SyncEData.LockoutString))
                {
                    lockoutvalue = this.LockoutItems.IndexOf(syncERowSelected.SyncEData.LockoutString);
                }
                int ssmvalue = 0;
                if (this.SsmEnabledItems.Contains(syncERowSelected.SyncEData.SsmEnabledString))
                {
                    ssmvalue = this.SsmEnabledItems.IndexOf(syncERowSelected.SyncEData.SsmEnabledString);
                }
                int usespdvalue = 0;
                if (this.UsesPduItems.Contains(syncERowSelected.SyncEData.UsesPduString))
                {
                    usespdvalue = this.UsesPduItems.IndexOf(syncERowSelected.SyncEData.UsesPduString);
                }
                int switchrequest = 0;
                if (this.SwitchRequestItemsDict.ContainsKey(syncERowSelected.SyncEData.SwitchRequestString))
                {
                    switchrequest = (this.SwitchRequestItemsDict[syncERowSelected.SyncEData.SwitchRequestString]);
                }

                int wtrvalue = 0;
                if (this.ClearWTRItems.Contains(syncERowSelected.SyncEData.ClearWTRString))
                {
                    wtrvalue = this.ClearWTRItems.IndexOf(syncERowSelected.SyncEData.ClearWTRString);
                }

                // The values written for SSM enabled and uses-PDU are 2. They are 1 only for an
                // ethernet card whose selection contains "AUTO" in its upper-cased text.
                ssmvalue = 2;
                usespdvalue = 2;

                if (isEthernetCard && syncERowSelected.SyncEData.ProvisionedQLString.ToUpper().Contains("AUTO"))
                {
                    ssmvalue = 1;
                    usespdvalue = 1;
                }

                // The handler entry is keyed by the row element's address and the row number;
                // RefreshView then redraws the row from its updated data.
                synceHandler.SetSyncEProps(syncERowSelected.ItsElement.ElementAddress
                    , syncERowSelected.SyncEData.RowNumber
                    , syncERowSelected.SyncEData.SlotNumber
                    , syncERowSelected.SyncEData.PortNumber
                    , syncERowSelected.SyncEData.ClockPriority
                    , provisionnedqlvalue
                    , lockoutvalue
                    , ssmvalue
                    , usespdvalue
                    , switchrequest
                    , wtrvalue
                    );
                syncERowSelected.RefreshView();
            }
        }

        /// <summary>
        /// Cached like the port-selection command and given to every row; each run applies the
        /// column edits of the currently selected row.
        /// </summary>
        public System.Windows.Input.ICommand ApplyPortPropertyChangeCommand
        {
            get
            {
                return applyPortPropertyChangeCommand ?? (applyPortPropertyChangeCommand =
                new GalaSoft.MvvmLight.Command.RelayCommand(() => ApplyPortPropertyChange()));
            }
        }

        /// <summary>
        /// Handles edits to the other columns of the selected clock row. It turns each combo
        /// position back into its text and stored value, updates the row texts and writes the row
        /// to the handler. Every position must lie within its list: the quality-level position is
        /// read against the list for the current EEC mode and the port's card kind, and ElementAt
        /// throws past the end. SSM enabled and uses-PDU follow the same 2-or-1 rule as a port
        /// change.
        /// </summary>
        private void ApplyPortPropertyChange()
        {
            int ssmvalue = 2;
            int usespdvalue = 2;

            PropertiesChanged = true;

            SyncEWizardDataHandler synceHandler = new SyncEWizardDataHandler(ItsGuiWizard.WizardData);

            if (syncERowSelected != null && syncERowSelected.ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
            {
                bool isEthernetCard = false;
                Dictionary<string, int> correctQLItemsDict = GetCorrectQLItemsDict(syncERowSelected.PortAddress, out isEthernetCard);

                // EEC1 on an ethernet card with position 0 gives AutoQL, so SSM and uses-PDU
                // become 1 and code 11 is stored.
                string provisionnedQLString = correctQLItemsDict.Keys.ElementAt(syncERowSelected.SyncEData.ProvisionedQLIdx);

                if (isEthernetCard && provisionnedQLString.ToUpper().Contains("AUTO"))
                {
                    ssmvalue = 1;
                    usespdvalue = 1;
                }

                int provisionnedqlvalue = correctQLItemsDict[provisionnedQLString];

                syncERowSelected.SyncEData.ProvisionedQLString = provisionnedQLString;
                syncERowSelected.SyncEData.LockoutString = LockoutItems[syncERowSelected.SyncEData.LockoutIndex];
                syncERowSelected.SyncEData.SsmEnabledString = SsmEnabledItems[syncERowSelected.SyncEData.SsmEnabledIndex];
                syncERowSelected.SyncEData.UsesPduString = UsesPduItems[syncERowSelected.SyncEData.UsesPduIndex];
                // Position, then text, then code: position 1 gives Force and code 2.
                string switchrequest = this.SwitchRequestItemsDict.Keys.ElementAt(syncERowSelected.SyncEData.SwitchRequestIndex);
                int switchrequestvalue = this.SwitchRequestItemsDict[switchrequest];
                syncERowSelected.SyncEData.SwitchRequestString = switchrequest;
                syncERowSelected.SyncEData.ClearWTRString = ClearWTRItems[syncERowSelected.SyncEData.ClearWTRIndex];


                // Lockout and clear-WTR are written as their positions, following the
                // position-as-value rule of their lists.
                synceHandler.SetSyncEProps(syncERowSelected.ItsElement.ElementAddress
                    , syncERowSelected.SyncEData.RowNumber
                    , syncERowSelected.SyncEData.SlotNumber
                    , syncERowSelected.SyncEData.PortNumber
                    , syncERowSelected.SyncEData.ClockPriority
                    , provisionnedqlvalue
                    , syncERowSelected.SyncEData.LockoutIndex
                    , ssmvalue
                    , usespdvalue
                    , switchrequestvalue
                    , syncERowSelected.SyncEData.ClearWTRIndex
                    );

                syncERowSelected.RefreshView();
            }
        }

        #endregion
    }
}
