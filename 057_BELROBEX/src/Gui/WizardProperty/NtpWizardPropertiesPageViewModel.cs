/*
 * Builds the NTP wizard's editing page: a grid with one row per card from the wizard data, each
 * under a row for its parent element, plus a single "multiple setting" row whose values can be
 * copied to many cards at once. LoadPage fetches fresh wizard data from the model on the first
 * visit only, then adds rows through AddElementToTableX. Each card row carries ApplyNtpTypeCommand
 * and ApplyNtpServerCommand, which write the user's mode or server addresses back to the wizard
 * data through NtpWizardDataHandler. IsValid lets the user go forward only when there is something
 * to save, and the back navigation skips the type selection page.
 */
namespace BELROBEX.Gui.WizardProperty
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Collections.Specialized;

    using Common;
    using GuiRD;

    using NetworkConfigurator.Ntp;
    using DevExpress.Xpf.Core;
    using DevExpress.Xpf.Grid;
    using System.Windows.Controls;
    using System.Windows;
    using System.Windows.Input;
    using System.ComponentModel;
    using System.Linq;
    using GUIModel;
    using GalaSoft.MvvmLight.Command;
    using EvveLia;


    #region NtpWizardPropertiesPageViewModel
    public class NtpWizardPropertiesPageViewModel : WizardPropertyBasePropertiesViewModel
    {
        private bool ntpServerIsEnabled;
        /// <summary>
        /// Bound flag; the setter always raises PropertyChanged, even when the value is unchanged.
        /// </summary>
        public bool NtpServerIsEnabled
        {
            get
            {
                return ntpServerIsEnabled;
            }
            set
            {
                ntpServerIsEnabled = value;
                OnPropertyChanged("NtpServerIsEnabled");
            }
        }

        /// <summary>
        /// Grid rows: each parent element's row followed by its card rows, filled once in
        /// FillTables.
        /// </summary>
        public ObservableCollection<NtpRowTag> AllElements { get; set; }

        /// <summary>
        /// Grid selection collection, created empty here and not filled by this class.
        /// </summary>
        public ObservableCollection<NtpRowTag> SelectionElementsSelection { get; set; }

        public string NtpServerErrorText
        {
            get { return GuiTranslation.Translate("ValidIpAddress"); }
        }

        /// <summary>
        /// Maps each element to its row so duplicates are skipped and the command handlers can find
        /// the row from NtpData.CsmElement.
        /// </summary>
        private readonly Dictionary<IElement, NtpRowTag> elementRowTag = new Dictionary<IElement, NtpRowTag>();
        /// <summary>
        /// Turns false when the wizard was opened for an element that has a row here, which stops
        /// going back from this page.
        /// </summary>
        private bool isPreviousPageValid = true;

        // used for multiple setting
        public ObservableCollection<NtpMultipleSelectionRowTag> MultipleSelectionTags { get; set; }
        /// <summary>
        /// Selection collection for the multiple-setting grid, created empty and not filled by this
        /// class.
        /// </summary>
        public ObservableCollection<NtpMultipleSelectionRowTag> SelectionMultipleSelectionTags { get; set; }
        /// <summary>
        /// The one multiple-setting row, created in FillTables; ApplyMultipleSetting does nothing
        /// while it is null.
        /// </summary>
        private NtpMultipleSelectionRowTag multipleSelectionRowTag;
        /// <summary>
        /// Cleared by ApplyMultipleSetting once the shared values have been copied.
        /// </summary>
        private bool multipleSettingMode;
        /// <summary>Property bound to the multiple setting row tag.</summary>
        public bool MultipleSettingMode
        {
            get
            {
                return multipleSettingMode;
            }
            set
            {
                multipleSettingMode = value;
                OnPropertyChanged("MultipleSettingMode");
            }
        }

        /// <summary>
        /// Every card listed in FillElements; handed to the multiple-setting row as the cards to
        /// choose from.
        /// </summary>
        List<IElement> multipleSelectionElements = new List<IElement>(); // used for populating multiple setting dialog
        /// <summary>
        /// The NtpType enum names; a row's selection index points into this list.
        /// </summary>
        List<string> ntpTypeItems;

        /// <summary>
        /// Initializes a new instance of the <see cref="NtpWizardPropertiesPageViewModel"/> class.
        /// </summary>
        /// <param name="guiWizard">The wizard.</param>
        public NtpWizardPropertiesPageViewModel(GuiWizard guiWizard)
            : base(guiWizard)
        {
            // Initialize all the tables
            InitTables();
        }

        /// <summary>
        /// Called when the wizard needs to be disposed
        /// </summary>
        protected override void OnDispose()
        {
        }

        /// <summary>
        /// Initialize all tables.
        /// </summary>
        private void InitTables()
        {
            AllElements = new ObservableCollection<NtpRowTag>();

            // for grid control of selections
            SelectionElementsSelection = new ObservableCollection<NtpRowTag>();
            // Each row added shows the wait cursor, which stays until LoadPage sets it back to
            // null after filling.
            AllElements.CollectionChanged += delegate(object s, NotifyCollectionChangedEventArgs e)
            {
                Mouse.OverrideCursor = Cursors.Wait;
            };

            // grid control of selections
            MultipleSelectionTags = new ObservableCollection<NtpMultipleSelectionRowTag>();
            SelectionMultipleSelectionTags = new ObservableCollection<NtpMultipleSelectionRowTag>();
            ntpTypeItems = new List<string>();
            foreach (var item in Enum.GetValues(typeof(NtpWizardDataHandler.NtpType)))
            {
                ntpTypeItems.Add(item.ToString());
            }
        }

        /// <summary>
        /// Gets the display name.
        /// </summary>
        public override string DisplayName
        {
            get { return GuiTranslation.Translate("NtpWizardPropertiesDisplayName", ModuleType.Wizard); }
        }

        /// <summary>
        /// Called when loading the page
        /// </summary>
        public override void LoadPage()
        {
            // The model fetch and table fill run only on the first visit, so edits made in the
            // rows survive going forward and coming back.
            if (!Loaded)
            {
                // Set the list of changed elements
                ((GuiPropertyWizard)ItsGuiWizard).ChangedElements = new List<Address>();

                // FillTables may return early after an error dialog, leaving the grid empty;
                // LoadPage then still marks the page loaded.
                FillTables();

                Loaded = true;
                base.LoadPage();

                // Compares the wizard's target element address against every row, card and parent
                // rows alike.
                if (((GuiPropertyWizard)ItsGuiWizard).ElementAddress != null)
                {
                    foreach (NtpRowTag rt in AllElements)
                    {
                        if (rt.ItsElement.ElementAddress.Equals(((GuiPropertyWizard)ItsGuiWizard).ElementAddress))
                        {
                            isPreviousPageValid = false;
                        }
                    }
                }
            }
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Determines whether page is valid.
        /// </summary>
        /// <returns>true, if the page is valid, otherwise false</returns>
        public override bool IsValid()
        {
            NtpWizardDataHandler DataHandler = new NtpWizardDataHandler(ItsGuiWizard.WizardData);

            // Any modified value is enough. Failing that, one card in Manual mode is enough. With
            // no changes and every card in NTP mode, the user cannot go on.
            bool valid = DataHandler.GetModifiedPropertyValues().Count != 0;
            if (!valid)
            {
                valid = DataHandler.NtpTypeSettings.Any(kvp => kvp.Value == NtpWizardDataHandler.NtpType.Manual);
            }
            return valid;
        }

        /// <summary>
        /// How many steps back the previous page is
        /// </summary>
        public override int GetPrevPageDiff()
        {
            // Going back skips two positions. In the XTran page order this page is 3, so Back goes
            // to page 1 and skips the type selection page.
            return 2;
        }

        /// <summary>
        /// Is the previous page still valid
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            return isPreviousPageValid;
        }

        #region Populate Tables
        /// <summary>
        /// Adds an element to table.
        /// </summary>
        /// <param name="element">The element.</param>
        /// <param name="parentElement">The parent element.</param>
        /// <param name="propTimeModeData">The time mode data.</param>
        /// <param name="propNtpServeripAddressData">The ntp server IP address1 data.</param>
        /// <param name="propNtpServeripAddressData2">The ntp server IP address 2 data.</param>
        public void AddElementToTableX(IElement element, IElement parentElement, string propTimeModeData, PropertyData propNtpServeripAddressData, PropertyData propNtpServeripAddressData2)
        {
            NtpRowTag addTag;
            // Node addresses get an empty parent row; card addresses get an editable row; any
            // other type is ignored.
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    // Then it is a non-existing element, so a new plug-in unit can be added
                    addTag = new NtpRowTag(element, parentElement, new NtpData());

                    if (!elementRowTag.ContainsKey(element))
                    {
                        AllElements.Add(addTag);
                        elementRowTag.Add(element, addTag);
                    }
                    break;
                case AddressType.CardAddress:
                    // The handler supplies the default server address used both for empty NTP
                    // addresses and for each row's NtpData.
                    NtpWizardDataHandler dh = new NtpWizardDataHandler(ItsGuiWizard.WizardData);
                    string ntpServerAddress1 = string.Empty, ntpServerAddress2 = string.Empty;
                    // A missing property leaves its address as an empty string rather than null.
                    var prop = element.GetProperty(propNtpServeripAddressData.TableName, propNtpServeripAddressData.RowIndex, propNtpServeripAddressData.PropertyName);
                    var prop2 = element.GetProperty(propNtpServeripAddressData2.TableName, propNtpServeripAddressData2.RowIndex, propNtpServeripAddressData2.PropertyName);

                    if (prop != null)
                    {
                        ntpServerAddress1 = (string)propNtpServeripAddressData.GetValue();
                    }

                    if (prop2 != null)
                    {
                        ntpServerAddress2 = (string)propNtpServeripAddressData2.GetValue();
                    }

                    if (ntpServerAddress1 == null)
                    {
                        if (propTimeModeData.ToUpper() == NtpWizardDataHandler.NtpType.Manual.ToString().ToUpper())
                        {
                            ntpServerAddress1 = "0.0.0.0"; // this becomes a default server when the user changes mode to NTP
                        }
                    }

                    if (propTimeModeData.ToUpper() == "NTP")
                    {
                        if (string.IsNullOrEmpty(ntpServerAddress1) || ntpServerAddress1 == "0.0.0.0")
                        {
                            ntpServerAddress1 = dh.DefaultIpAddress;
                            NtpWizardDataHandler dataHandler1 = new NtpWizardDataHandler(ItsGuiWizard.WizardData);
                            if (prop != null)
                            {
                                PropertyData tempPropData = UpdateProperty(prop,ntpServerAddress1);
                                dataHandler1.SetNtpServerIpAddressProperty(element.ElementAddress, tempPropData);
                            }
                        }
                        
                    }
                    // The row's NtpData holds the property descriptors and both commands, so edits
                    // in the row call ApplyNtpType or ApplyNtpServer with this NtpData. The index
                    // is -1 when the mode string is not an exact enum name.
                    NtpData d = new NtpData(ntpTypeItems.IndexOf(propTimeModeData)
                        , ntpTypeItems, ntpServerAddress1, ntpServerAddress2, dh.DefaultIpAddress, propNtpServeripAddressData, propNtpServeripAddressData2
                        , ApplyNtpTypeCommand, ApplyNtpServerCommand);

                    addTag = new NtpRowTag(element, parentElement, d);

                    // When the element already has a row, the new tag is dropped and the first row
                    // is kept.
                    if (!elementRowTag.ContainsKey(element))
                    {
                        AllElements.Add(addTag);
                        elementRowTag.Add(element, addTag);
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Updates the property.
        /// </summary>
        /// <param name="property">The property.</param>
        /// <param name="value">The value.</param>
        private PropertyData UpdateProperty(IPropertyGui property, string value)
        {
            SetTo SetTo;
            MethodResult methodResult = MethodResult.OK;
            PropertyData propertyData;
            // Converts the text value into PropertyData through the property; the SetTo output and
            // the method result are not checked, so the returned data is used whatever the
            // conversion reported.
            property.GetEmImPropData(value, out propertyData, out SetTo, out methodResult, "", "");

            return propertyData;
        }

        /// <summary>
        /// Fills the tables.
        /// </summary>
        private void FillTables()
        {
            MethodResult methodResult = new MethodResult(MethodResult.OK);
            NtpWizardDataHandler DataHandler = new NtpWizardDataHandler(ItsGuiWizard.WizardData);
            DataHandler.WizardData.WizardStep = 0; // Needed! Datahandler always calls with stepnumber 0!

            // Step 0 fetches the current settings from the model; on failure the translated errors
            // are shown one per line and no rows or multiple-setting row are built.
            WCFWizardData wData = GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                string header = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                string message = string.Empty;

                foreach (ErrorCode ec in methodResult.ErrorCodes)
                {
                    message = message + GuiTranslation.Translate(ec.ErrorText) + "\r\n";
                }

                DXMessageBox.Show(message, header, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The fetched data replaces the wizard's data before FillElements, whose handler reads
            // from ItsGuiWizard.WizardData.
            ItsGuiWizard.WizardData = wData;
            FillElements();

            // The handler used here was built over the data from before the fetch, so it is
            // reloaded from the fetched data before its DefaultIpAddress is read below.
            DataHandler.LoadWizardData(ItsGuiWizard.WizardData);
            

            // The multiple-setting row starts at index 1 of ntpTypeItems, with both servers and
            // the fallback set to the default address; it has no property descriptors or commands.
            NtpData ntpData = new NtpData(1, ntpTypeItems, DataHandler.DefaultIpAddress, DataHandler.DefaultIpAddress, DataHandler.DefaultIpAddress,null,null,null,null);
            multipleSelectionRowTag = new NtpMultipleSelectionRowTag(multipleSelectionElements, ntpData);

            // FillTables runs only on the first load, so the collection keeps one multiple-setting
            // row.
            MultipleSelectionTags.Add(multipleSelectionRowTag);
        }

        private void FillElements()
        {
            NtpWizardDataHandler DataHandler = new NtpWizardDataHandler(ItsGuiWizard.WizardData);

            // With no NTP type settings, no rows are added and the multiple-setting row lists no
            // cards.
            if (DataHandler.NtpTypeSettings != null && DataHandler.NtpTypeSettings.Count != 0)
            {
                foreach (var item in DataHandler.NtpTypeSettings)
                {
                    IElement e1 = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(item.Key);
                    IElement e2 = e1.Parent;
                    // The parent goes in first; its own parent is passed only as the row's parent
                    // reference. The card's entry is expected in both server address maps.
                    AddElementToTableX(e2, e2.Parent, null, null, null);
                    AddElementToTableX(e1, e2, item.Value.ToString(), DataHandler.NtpServerIpAddressProperties[item.Key], DataHandler.NtpServerIpAddressProperties2[item.Key]);
                    // Every card is added to the multiple-setting list, including any whose card
                    // row was skipped as a duplicate.
                    multipleSelectionElements.Add(e1);
                }
            }
        }

        #endregion

        #region NtpTypeCommand

        public ICommand ApplyNtpTypeCommand
        {
            get
            {
                // The command is created on first access and cached, so every row shares the same
                // instance.
                return applyNtpTypeCommand ?? (applyNtpTypeCommand = new RelayCommand<NtpData>(param => ApplyNtpType(param)));
            }
        }

        private void ApplyNtpType(NtpData ntpData)
        {
            // Rows for non-card elements and null arguments are ignored.
            if (ntpData != null)
                if (ntpData.CsmElement.ElementAddress.AddressType == AddressType.CardAddress)
                {
                    MethodResult methodResult = new MethodResult(MethodResult.OK);
                    NtpWizardDataHandler dh = new NtpWizardDataHandler(ItsGuiWizard.WizardData);
                    // The mode comes from the stored row's selection string, not from the passed
                    // NtpData. Enum.Parse is case-sensitive, so the string must exactly match an
                    // NtpType name.
                    var selectedType = (NtpWizardDataHandler.NtpType)Enum.Parse(typeof(NtpWizardDataHandler.NtpType), elementRowTag[ntpData.CsmElement].NtpData.NtpSelectionString);
                    dh.SetNtpTypeSetting(ntpData.CsmElement.ElementAddress, selectedType);
                    if (elementRowTag[ntpData.CsmElement].NtpData.NtpSelectionString.ToUpper() == "NTP" 
                        && elementRowTag[ntpData.CsmElement].NtpData.NtpServerString == "0.0.0.0")
                    {
                        elementRowTag[ntpData.CsmElement].NtpData.NtpServerString = elementRowTag[ntpData.CsmElement].NtpData.NtpDefaultServerString;
                    }
                }
        }
        #endregion

        #region NTPServerCommand

        public ICommand ApplyNtpServerCommand
        {
            get
            {
                // Cached like ApplyNtpTypeCommand and shared by all rows.
                return applyNtpServerCommand ?? (applyNtpServerCommand = new RelayCommand<NtpData>(param => ApplyNtpServer(param)));
            }
        }

        private void ApplyNtpServer(NtpData ntpData)
        {
            if (ntpData != null)
                if (ntpData.CsmElement.ElementAddress.AddressType == AddressType.CardAddress)
                {
                    MethodResult methodResult = new MethodResult(MethodResult.OK);
                    NtpWizardDataHandler dataHandler = new NtpWizardDataHandler(ItsGuiWizard.WizardData);
                    // The stored descriptor gives the table, row and property name needed to find
                    // the live property on the card.
                    PropertyData tempPropData = elementRowTag[ntpData.CsmElement].NtpData.PropDataNtpServeripAddress;
                    IPropertyGui prop = ntpData.CsmElement.GetProperty(tempPropData.TableName, tempPropData.RowIndex, tempPropData.PropertyName);
                    if (prop != null)
                    {
                        // The row's server text is converted through the card's property before it
                        // is stored, so the stored PropertyData is whatever UpdateProperty
                        // returns.
                        tempPropData = UpdateProperty(prop,elementRowTag[ntpData.CsmElement].NtpData.NtpServerString);
                        dataHandler.SetNtpServerIpAddressProperty(ntpData.CsmElement.ElementAddress, tempPropData);
                    }

                    // The second address is handled the same way but stored with
                    // SetNtpServerIpAddressProperty2; either address is skipped when its property
                    // is missing on the card.
                    tempPropData = elementRowTag[ntpData.CsmElement].NtpData.PropDataNtpServeripAddress2;
                    IPropertyGui prop2 = ntpData.CsmElement.GetProperty(tempPropData.TableName, tempPropData.RowIndex, tempPropData.PropertyName);
                    if (prop2 != null)
                    {
                        tempPropData = UpdateProperty(prop2, elementRowTag[ntpData.CsmElement].NtpData.NtpServerString2);
                        dataHandler.SetNtpServerIpAddressProperty2(ntpData.CsmElement.ElementAddress, tempPropData);
                    }
                }
        }
        #endregion

        #region MultipleSettingCommand

        /// <summary>Gets the apply multiple setting command.</summary>
        /// <value>The apply multiple setting command.</value>
        public ICommand ApplyMultipleSettingCommand
        {
            get
            {
                // The command parameter is ignored; the values always come from
                // multipleSelectionRowTag.
                return applyMultipleSettingCommand ?? (applyMultipleSettingCommand = new RelayCommand<object>(param => ApplyMultipleSetting()));
            }
        }

        private ICommand applyNtpTypeCommand;
        private ICommand applyNtpServerCommand;
        private ICommand applyMultipleSettingCommand;

        /// <summary>Applies the multiple setting.</summary>
        private void ApplyMultipleSetting()
        {
            if (multipleSelectionRowTag == null)
            {
                return;
            }

            // With no cards selected, a warning is shown and multiple-setting mode stays on.
            if (multipleSelectionRowTag.SelectedCards.Count == 0)
            {
                DXMessageBox.Show(GuiTranslation.Translate("NTPMulitpleSelectionNoElementsSelected",
                    ModuleType.Wizard),
                    GuiTranslation.Translate("Warning"),
                    MessageBoxButton.OK, MessageBoxImage.Warning);

                return;
            }

            foreach (ConfiguredCard cd in multipleSelectionRowTag.SelectedCards)
            {
                // Selected cards without a row in the grid are skipped.
                if (elementRowTag.ContainsKey(cd))
                {
                    // Only the row values change here; nothing is written to the wizard data
                    // directly.
                    elementRowTag[cd].NtpData.NtpSelectionIndex = multipleSelectionRowTag.NtpData.NtpSelectionIndex;
                    // The row's selection string is cleared after the index is copied.
                    elementRowTag[cd].NtpSelectionString = "";
                    elementRowTag[cd].NtpData.NtpServerString =  multipleSelectionRowTag.NtpData.NtpServerString;
                    elementRowTag[cd].NtpData.NtpServerString2 = multipleSelectionRowTag.NtpData.NtpServerString2;
                }
            }

            // Leaving multiple-setting mode happens only after the values have been copied to the
            // selected cards.
            MultipleSettingMode = false;
        }
        #endregion
    }
    #endregion
}
