/*
 * Presents one measured card as a row in the download version tree by copying values from a
 * MeasuredCard into properties that raise change notifications. LinkProperties calls LinkProperty
 * for each property the card provides; LinkProperty attaches a handler to that property's
 * GuiBaseContent and records it in subscriptions. After all handlers are attached, LinkProperties
 * asks the measured card to read every linked identifier once. When a GuiBaseContent raises
 * PropertyChanged, the matching setter runs on the UI dispatcher. RefreshProperties requests the
 * same reads without attaching handlers, and UnlinkProperties detaches the recorded handlers.
 * DetermineConfigAction reads DetectedCardType and CurrentVersion, so it depends on those values
 * having arrived, and it fills the configuration selection list, the selected string and the
 * offset.
 */
using DevExpress.Xpf.Editors;
using BELROBEX.Common;
using BELROBEX.CommonDatabase;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.InventoryManager;
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows;

namespace BELROBEX.EvveLia.ViewModel.Download
{
    /// <summary>
    /// Tree leaf for one card identified by elementAddress; its Name is the address text, which is
    /// the same key NodeContainer builds from address.ToString() for lookups.
    /// </summary>
    public class Card : VersionTreeItem
    {
        #region class PropertySubscription
        /// <summary>
        /// Pairs a content object with the exact delegate attached to its PropertyChanged event, so
        /// UnlinkProperties can later remove that same delegate.
        /// </summary>
        private class PropertySubscription
        {
            public GuiBaseContent GuiBaseContent { get; set; }

            public EventHandler EventHandler { get; set; }
        }
        #endregion

        /// <summary>
        /// Shows "-" until a PLD version is read and stored through PldVersion.
        /// </summary>
        private string pldVersion = "-";
        
        /// <summary>
        /// LinkProperty adds one entry per attached handler; nothing in this class removes entries,
        /// and UnlinkProperties only detaches their handlers.
        /// </summary>
        private List<PropertySubscription> subscriptions = new List<PropertySubscription>();

        /// <summary>
        /// Starts empty and is replaced as a whole by DetermineConfigAction or by the
        /// ConfigSelectionList setter.
        /// </summary>
        private List<string> configSelectionList = new List<string>();

        /// <summary>
        /// Per-operation selection flags for the download view; each setter below raises a
        /// notification only when the value really changes.
        /// </summary>
        private bool selectedForUpgrade;
        private bool selectedForCommit;
        private bool selectedForAccept;
        private bool selectedForReset;
        private bool selectedForFallback;

        #region Element data
        private Address elementAddress;

        /// <summary>
        /// The setter discards its value; the name always comes from ElementAddress and is null
        /// while no address is set.
        /// </summary>
        public override String Name
        {
            get
            {
                return elementAddress?.ToString();
            }
            set
            {
            }
        }

        public override String DisplayName
        {
            get
            {
                // Looks the element up in the configuration on every read, so the text can change
                // once the configuration holds this element.
                var element = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(elementAddress);
                if (element != null)
                {
                    return element.ElementAddress.ToString();
                }

                // Fallback in case not yet retrievable from configuration
                return Name;
            }
        }

        public Address ElementAddress
        {
            get { return elementAddress; }
            set
            {
                // An equal address returns early and skips the rebuild; a new address rebuilds
                // NameSortString but raises no change notification here.
                if (elementAddress == value)
                {
                    return;
                }

                elementAddress = value;
                BuildNameSortString();
            }
        }
        #endregion

        #region observed properties
        private string currentVersion;

        public string CurrentVersion
        {
            get { return currentVersion; }
            set
            {
                if (currentVersion == value)
                {
                    return;
                }
                currentVersion = value;
                // Version reads CurrentVersion, so anything bound to Version must be told too.
                OnPropertyChanged("CurrentVersion");
                OnPropertyChanged("Version");
            }
        }

        public override string Version
        {
            get { return CurrentVersion; }
        }

        private int acceptTime;

        /// <summary>
        /// The setter stores the parsed number unchanged, and the getter divides it by 60 and
        /// rounds with Math.Round's default round-half-to-even. Examples: "150" reads back as "2"
        /// (2.5 rounds to 2), "90" reads as "2" (1.5 rounds to 2), and 0 reads as an empty string.
        /// Text that cannot be parsed, including null, stores 0.
        /// </summary>
        public string AcceptTime
        {
            get
            {
                if (acceptTime == 0)
                    return string.Empty;

                return ((int)Math.Round(acceptTime / 60.0, 0)).ToString();
            }
            set
            {
                if (!int.TryParse(value, out int time))
                    time = 0;

                if (acceptTime == time)
                {
                    return;
                }
                acceptTime = time;
                // The change event uses the property name AcceptTime.
                OnPropertyChanged("AcceptTime");
            }
        }

        private string spareVersion;

        public override String SpareVersion
        {
            get { return spareVersion; }
            set
            {
                if (spareVersion == value)
                {
                    return;
                }
                spareVersion = value;
                OnPropertyChanged("SpareVersion");
            }
        }
        /// <summary>
        /// Always true, whatever the card's state.
        /// </summary>
        public bool SelectVisible
        {
            get { return true; }
        }

        /// <summary>
        /// Only DetermineConfigAction assigns it, to 2, 1 or 0, matching the list it built; it
        /// stays 0 until that method reaches a measured value.
        /// </summary>
        public int ConfigSelectionListOffset
        {
            get
            {
                return configSelectionListOffset;
            }
        }

        /// <summary>
        /// True only when DetectedCardType is exactly "CSM"; this comparison is case-sensitive,
        /// while DetermineConfigAction upper-cases the type before comparing.
        /// </summary>
        public override Boolean ConfigVisible
        {
            get
            {
                if (DetectedCardType == null)
                {
                    return false;
                }

                return DetectedCardType == "CSM" ? true : false;
            }
        }

        public bool SelectedForUpgrade
        {
            get { return selectedForUpgrade; }
            set
            {
                if (selectedForUpgrade == value)
                {
                    return;
                }
                selectedForUpgrade = value;
                OnPropertyChanged("SelectedForUpgrade");
            }
        }

        public bool SelectedForCommit
        {
            get { return selectedForCommit; }
            set
            {
                if (selectedForCommit == value)
                {
                    return;
                }
                selectedForCommit = value;
                OnPropertyChanged("SelectedForCommit");
            }
        }

        public bool SelectedForAccept
        {
            get { return selectedForAccept; }
            set
            {
                if (selectedForAccept == value)
                {
                    return;
                }
                selectedForAccept = value;
                OnPropertyChanged("SelectedForAccept");
            }
        }
        public bool SelectedForReset
        {
            get { return selectedForReset; }
            set
            {
                if (selectedForReset == value)
                {
                    return;
                }
                selectedForReset = value;
                OnPropertyChanged("SelectedForReset");
            }
        }

        public bool SelectedForFallback
        {
            get { return selectedForFallback; }
            set
            {
                if (selectedForFallback == value)
                {
                    return;
                }
                selectedForFallback = value;
                OnPropertyChanged("SelectedForFallback");
            }
        }

        private string hardwareEdition;

        /// <summary>
        /// The notification names HardwareEditionString, the overriding property that reads this
        /// same field.
        /// </summary>
        public string HardwareEdition
        {
            get { return hardwareEdition; }
            set
            {
                if (hardwareEdition == value)
                {
                    return;
                }
                hardwareEdition = value;
                OnPropertyChanged("HardwareEditionString");
            }
        }

        public override string HardwareEditionString
        {
            get { return hardwareEdition; }
        }

        private string bootLoaderVersion;

        /// <summary>
        /// This setter, like those of PldVersion, DiCardName and SysVoltageMonitorSettingsVersion,
        /// raises no change notification; bindings see the new value only when they read again.
        /// </summary>
        public override string BootLoaderVersion
        {
            get { return bootLoaderVersion; }
            set
            {
                if (bootLoaderVersion == value)
                {
                    return;
                }
                bootLoaderVersion = value;
            }
        }

        public override string PldVersion
        {
            get { return pldVersion; }
            set
            {
                if (pldVersion == value)
                {
                    return;
                }
                pldVersion = value;
            }
        }

        private string detectedCardType;

        /// <summary>
        /// LinkProperties links this only for element types that do not contain "CSM"; for those
        /// that do, it is set to "CSM" after the properties are read.
        /// </summary>
        public override string DetectedCardType
        {
            get { return detectedCardType; }
            set
            {
                if (detectedCardType == value)
                {
                    return;
                }
                detectedCardType = value;
                OnPropertyChanged("DetectedCardType");
            }
        }

        /// <summary>
        /// Computed again on each read; the DetectedCardType setter does not announce this
        /// property.
        /// </summary>
        public string DetectedCardTypeDisplay => GuiTranslation.Translate(DetectedCardType);

        private string nameSortString;

        /// <summary>
        /// Built by BuildNameSortString and null until ElementAddress is first set to a non-null
        /// address.
        /// </summary>
        public override string NameSortString  
        {
            get { return nameSortString; }
        }

        private int autoFallback;

        public override int AutoFallback
        {
            get { return autoFallback; }
            set
            {
                if (autoFallback == value)
                {
                    return;
                }
                autoFallback = value;
                OnPropertyChanged("AutoFallback");
            }
        }

        private string upgradeStatus;

        public override string UpgradeStatus
        {
            get { return upgradeStatus; }
            set
            {
                if (upgradeStatus == value) return;
                upgradeStatus = value;
                OnPropertyChanged("UpgradeStatus");
            }
        }

        private int upgradeProgress;

        /// <summary>
        /// -1 is the value ConvertToInt returns for text it cannot parse. It resets progress to 0
        /// and switches DisplayMode to None, unless progress is already 0; then nothing changes.
        /// Any other new value switches DisplayMode to Value. Example: 40 sets Value mode, then
        /// "abc" (-1) gives 0 with None mode.
        /// </summary>
        public override int UpgradeProgress
        {
            get { return upgradeProgress; }
            set
            {
                if (upgradeProgress == value)
                    return;

                if(value == -1)
                {
                    if (upgradeProgress == 0)
                        return;
                    DisplayMode = ContentDisplayMode.None;
                    upgradeProgress = 0;
                    OnPropertyChanged("UpgradeProgress");
                    return;
                }
                DisplayMode = ContentDisplayMode.Value;
                upgradeProgress = value;
                OnPropertyChanged("UpgradeProgress");
            }
        }

        private bool configSelectionEnabled;

        public bool ConfigSelectionEnabled
        {
            get { return configSelectionEnabled; }
            set
            {
                if (configSelectionEnabled == value)
                {
                    return;
                }
                configSelectionEnabled = value;
                OnPropertyChanged("ConfigSelectionEnabled");
            }
        }

        /// <summary>
        /// The setter replaces the list without an equality check and always notifies; items added
        /// to the list in place raise no notification.
        /// </summary>
        public List<string> ConfigSelectionList
        {
            get
            {
                return configSelectionList;
            }
            set
            {
                configSelectionList = value;
                OnPropertyChanged("ConfigSelectionList");
            }
        }

        /// <summary>
        /// Position of ConfigSelectionString in the current list, or -1 when the string is absent,
        /// for instance after the list was replaced by one without it.
        /// </summary>
        public int ConfigSelectionIndex
        {
            get
            {
                return ConfigSelectionList.IndexOf(ConfigSelectionString);
            }
        }

        private string selectedConfigSelection;

        public string ConfigSelectionString
        {
            get { return selectedConfigSelection; }
            set
            {
                // ConfigSelectionIndex is derived from this string, so it is announced as well to
                // keep an index-bound editor in step.
                if (value != selectedConfigSelection)
                {
                    selectedConfigSelection = value;
                    OnPropertyChanged("ConfigSelectionString");
                    OnPropertyChanged("ConfigSelectionIndex");
                }
            }
        }

        private ContentDisplayMode displayMode;

        /// <summary>
        /// Notifies on every assignment, even of the same value; UpgradeProgress sets it whenever
        /// progress changes.
        /// </summary>
        public ContentDisplayMode DisplayMode
        {
            get { return displayMode; }
            set
            {
                displayMode = value;
                OnPropertyChanged("DisplayMode");
            }
        }

        private string upgradeVersion;

        public override string UpgradeVersion
        {
            get { return upgradeVersion; }
            set
            {
                if (upgradeVersion == value)
                {
                    return;
                }
                upgradeVersion = value;
                OnPropertyChanged("UpgradeVersion");
            }
        }

        private string diCardName;

        public override string DiCardName
        {
            get { return diCardName; }
            set
            {
                if (diCardName == value)
                {
                    return;
                }
                diCardName = value;
            }
        }

        private string sysVoltageMonitorSettingsVersion;

        public string SysVoltageMonitorSettingsVersion
        {
            get { return sysVoltageMonitorSettingsVersion; }
            set
            {
                if (sysVoltageMonitorSettingsVersion == value)
                {
                    return;
                }
                sysVoltageMonitorSettingsVersion = value;
            }
        }

        /// <summary>
        /// Returns null when no value is stored. Otherwise it title-cases the stored value in the
        /// current thread's culture and translates it. If the translation matches the stored value
        /// ignoring case (compared via ToUpper), the stored value is shown with its original
        /// casing. Example: "standard" becomes "Standard"; if the translation is "Standard",
        /// "standard" is returned.
        /// </summary>
        public override string SysVoltageMonitorSettingsVersionDisplay
        {
            get
            {
                if (SysVoltageMonitorSettingsVersion == null)
                {
                    return null;
                }

                var translation = GuiTranslation.Translate(
                    Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(SysVoltageMonitorSettingsVersion));
                return translation.ToUpper().Equals(SysVoltageMonitorSettingsVersion.ToUpper())
                    ? SysVoltageMonitorSettingsVersion 
                    : translation;
            }
        }

        private string nmsCommand;

        public string NmsCommand
        {
            get { return nmsCommand; }
            set
            {
                if (nmsCommand == value) return;
                nmsCommand = value;
                OnPropertyChanged("NmsCommand");
            }
        }

        /// <summary>
        /// The measured card for which this Card is displayed.
        /// </summary>
        public MeasuredCard MeasuredCard { get; set; }
        #endregion

        /// <summary>
        /// Builds a new translated list on each read, one entry per CcConfigurationAction.Values
        /// member in enum order; this is the same list DetermineConfigAction builds in its final
        /// branch.
        /// </summary>
        public static List<string> DefaultConfigSelectionList
        {
            get
            {
                var list = new List<string>();
                foreach (var value in Enum.GetValues(typeof(CcConfigurationAction.Values)))
                {
                    list.Add(GuiTranslation.Translate(value.ToString(), ModuleType.Download));
                }

                return list;
            }
        }

        public static IDictionary<int, String> RegisteredTypeIds { get; set; }

        /// <summary>
        /// PropertiesVisible is a base-class flag, set for every card.
        /// </summary>
        public Card()
        {
            PropertiesVisible = true;
        }

        /// <summary>
        /// Detaches every handler that LinkProperty recorded. The subscriptions list keeps its
        /// entries, so a later LinkProperties call adds to it.
        /// </summary>
        public void UnlinkProperties ()
        {
            foreach (var item in subscriptions)
            {
                item.GuiBaseContent.PropertyChanged -= item.EventHandler;
            }
        }

        private int configSelectionListOffset;

        /// <summary>
        /// Stores the measured card even when it is null, so null clears MeasuredCard and
        /// subscribes nothing. Handlers from an earlier call stay attached unless UnlinkProperties
        /// ran first. LinkProperty skips identifiers the card does not provide, so only available
        /// properties end up in successfulLinked.
        /// </summary>
        public void LinkProperties(MeasuredCard measuredCard)
        {
            this.MeasuredCard = measuredCard;

            if (measuredCard == null)
            {
                return;
            }

            var successfulLinked = new List<PropertyIdentifier>();
            // detect properties which should be displayed
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierCurrentVersion,
                v => CurrentVersion = v,
                successfulLinked);
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierAcceptTime,
                v => AcceptTime = v,
                successfulLinked);
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierSpareVersion,
                v => SpareVersion = v,
                successfulLinked);
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierHardwareEdition,
                v => HardwareEdition = v,
                successfulLinked);
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierBootLoaderVersion,
                v => BootLoaderVersion = v,
                successfulLinked);
            this.LinkProperty(
               measuredCard,
               measuredCard.PropertyIdentifierPldVersion,
               v => PldVersion = v,
               successfulLinked);
            // For element types containing "CSM" in any case, the detected-type link is skipped
            // and the value is fixed to "CSM" at the end of this method. Passing a MeasuredCard
            // whose ElementType is null throws here.
            if (!measuredCard.ElementType.ToUpper().Contains("CSM"))
            {
                this.LinkProperty(
                    measuredCard,
                    measuredCard.PropertyIdentifierIfcMgrDetectedCardType,
                    v => DetectedCardType = v,
                    successfulLinked);
            }
            // The state text is parsed as an integer and cast; text that cannot be parsed becomes
            // (VersionState)-1.
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierVersionState,
                v => VersionState = ConvertToVersionState(v),
                successfulLinked);
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierUpgradeStatus,
                v => UpgradeStatus = v,
                successfulLinked);
            // Progress text that cannot be parsed becomes -1, which UpgradeProgress treats as a
            // reset to 0.
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierUpgradeProgress,
                v => UpgradeProgress = ConvertToInt(v),
                successfulLinked);
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierUpgradeVersion,
                v => UpgradeVersion = v,
                successfulLinked);
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierDiCardName,
                v => DiCardName = v,
                successfulLinked);
            this.LinkProperty(
                measuredCard,
                measuredCard.PropertyIdentifierVoltageMonitorSettingsVersion,
                v => SysVoltageMonitorSettingsVersion = v,
                successfulLinked);

            // read explicitly properties which are subscribed
            if (successfulLinked.Count > 0)
            {
                // Issued only once, after every handler has been attached, and skipped when the
                // card provides none of the properties.
                measuredCard.ProcessElementProperties(successfulLinked, Selection.Measured);
            }

            // Runs after the read, so "CSM" is the value left for such element types.
            if (measuredCard.ElementType.ToUpper().Contains("CSM"))
            {
                DetectedCardType = "CSM";
            }
        }

        /// <summary>
        /// Collects the same identifiers as LinkProperties, plus AutoFallback and the detected card
        /// type for every element type, and requests one read of them without attaching any
        /// handler. On this card it sets only DetectedCardType, and only for CSM element types.
        /// </summary>
        public void RefreshProperties(MeasuredCard measuredCard)
        {
            if (measuredCard == null)
            {
                return;
            }

            var successfulLinked = new List<PropertyIdentifier>();
            // detect properties which should be displayed
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierCurrentVersion,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierAcceptTime,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierSpareVersion,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierHardwareEdition,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierIfcMgrDetectedCardType,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierVersionState,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierAutoFallback,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierUpgradeStatus,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierUpgradeProgress,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierUpgradeVersion,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierDiCardName,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierBootLoaderVersion,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierVoltageMonitorSettingsVersion,
                successfulLinked);
            this.AddRefreshProperty(
                measuredCard,
                measuredCard.PropertyIdentifierPldVersion,
                successfulLinked);

            // read explicitly properties which should be refreshed
            if (successfulLinked.Count > 0)
            {
                measuredCard.ProcessElementProperties(successfulLinked, Selection.Measured);
            }

            // Applied after the read, so CSM element types keep "CSM" as their type.
            if (measuredCard.ElementType.ToUpper().Contains("CSM"))
            {
                DetectedCardType = "CSM";
            }
        }

        /// <summary>
        /// Walks from elementAddress up through ParentAddress and prepends each level, so the root
        /// ends up first. Each level contributes its name prefix followed by its Id as seven
        /// digits. Example: "Shelf1" with Id 3 under "Node" with Id 12 gives
        /// "Node0000012Shelf0000003". A null address yields an empty string.
        /// </summary>
        private void BuildNameSortString()
        {
            var sortStringBuilder = new System.Text.StringBuilder();

            for (var actAddress = elementAddress; actAddress != null; actAddress = actAddress.ParentAddress)
            {
                // Zero padding to seven digits makes string order follow numeric order for Ids of
                // up to seven digits: 0000009 sorts before 0000012.
                sortStringBuilder.Insert(0, actAddress.Id.ToString("0000000"));

                if (!String.IsNullOrEmpty(actAddress.Name))
                {
                    // Keeps only the part before the first digit or listed delimiter. A name that
                    // starts with one of them (index 0) or contains none (index -1) is kept whole.
                    int firstDigitOrDelimiter = actAddress.Name.IndexOfAny("0123456789-/\\:".ToCharArray());
                    var text = firstDigitOrDelimiter > 0
                            ? actAddress.Name.Substring(0, firstDigitOrDelimiter)
                            : actAddress.Name;
                    sortStringBuilder.Insert(0, text);
                }
            }

            nameSortString = sortStringBuilder.ToString();
        }

        /// <summary>
        /// Returns -1 for null or non-numeric text; UpgradeProgress reads -1 as a reset, and
        /// ConvertToVersionState casts it as it is.
        /// </summary>
        private Int32 ConvertToInt(String s)
        {
            if (!Int32.TryParse(s, out Int32 buf))
            {
                return -1;
            }

            return buf;
        }

        private VersionState ConvertToVersionState(String s)
        {
            return (VersionState)ConvertToInt(s);
        }

        /// <summary>
        /// Returns false, and subscribes nothing, when the identifier is null, the lookup fails,
        /// the property is not an IPropertyGui, or it has no GuiBaseContent. On success it records
        /// the subscription, attaches the handler and appends the identifier to successfulLinked.
        /// </summary>
        private bool LinkProperty(MeasuredCard measuredCard, PropertyIdentifier propertyIdentifier, Action<string> propertySetter, List<PropertyIdentifier> successfulLinked)
        {
            if (propertyIdentifier == null)
            {
                // not required property
                return false;
            }

            var method = new MethodResult();
            var property = measuredCard.GetProperty(propertyIdentifier, ref method);
            if (!method.Success)
            {
                return false;
            }

            var guiBasedProperty = property as IPropertyGui;
            if (guiBasedProperty == null)
            {
                return false; // Type is not defined
            }

            var guiBaseContent = guiBasedProperty.GuiBaseContent;
            if (guiBaseContent == null)
            {
                return false; // Type is not defined
            }

            // Senders that are not GuiBaseContent are ignored; the setter is posted to the
            // application dispatcher, and the handler does not wait for it.
            EventHandler eventHandler = (sender, args) =>
                {
                    var guiBaseContentSender = sender as GuiBaseContent;
                    if (guiBaseContentSender == null)
                    {
                        return;
                    }

                    Action setter = new Action(() =>
                        {
                            // VisibleInfoValue is read when the posted action runs, not when the
                            // event fired, so each action sees the value current at that moment.
                            propertySetter(guiBaseContentSender.VisibleInfoValue);
                        });

                    // @note: ensure that the property is changed in the right thread
                    // some of the properties are changed in an asynchronous thread
                    Application.Current.Dispatcher.BeginInvoke(setter);
                };
            var subscription =
                new PropertySubscription
                {
                    GuiBaseContent = guiBaseContent,
                    EventHandler = eventHandler,
                };
            // Keeping this delegate instance is what lets UnlinkProperties remove it; removing a
            // newly created lambda would not match the attached one.
            subscriptions.Add(subscription);
            guiBaseContent.PropertyChanged += eventHandler;

            // add to the list of property subscriptions
            if (successfulLinked != null)
            {
                successfulLinked.Add(propertyIdentifier); //update also after linking
            }

            return true;
        }

        /// <summary>
        /// Runs the same checks as LinkProperty but only collects the identifier for a later read;
        /// it attaches no handler and records no subscription.
        /// </summary>
        private bool AddRefreshProperty(MeasuredCard measuredCard, PropertyIdentifier propertyIdentifier, List<PropertyIdentifier> successfulLinked)
        {
            if (propertyIdentifier == null)
            {
                // not required property
                return false;
            }

            var method = new MethodResult();
            var property = measuredCard.GetProperty(propertyIdentifier, ref method);
            if (!method.Success)
            {
                return false;
            }

            var guiBasedProperty = property as IPropertyGui;
            if (guiBasedProperty == null)
            {
                return false; // Type is not defined
            }

            var guiBaseContent = guiBasedProperty.GuiBaseContent;
            if (guiBaseContent == null)
            {
                return false; // Type is not defined
            }

            // add to the list of properties to be refreshed
            if (successfulLinked != null)
            {
                successfulLinked.Add(propertyIdentifier); //update also after linking
            }

            return true;
        }

        /// <summary>
        /// Fills the configuration selection for CSM cards from CurrentVersion, and for major
        /// version 4 and above also from the measured configuration action. Any other card type, or
        /// a null type, only disables the selection. It uses ElementAddress for the service read
        /// and MeasuredCard for the identifier.
        /// </summary>
        public void DetermineConfigAction()
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DetermineConfigAction Begin {0}", ElementAddress?.ToString());
         
            if (detectedCardType == null)
            {
                ConfigSelectionEnabled = false;
                return;
            }

            if (detectedCardType?.ToUpper() != "CSM")
            {
                ConfigSelectionEnabled = false;
                return;
            }

            // CurrentVersion alone decides the branch below: "3.2.1" has Major 3 and gets a fixed
            // Keepconfig, and "2.0" gets a fixed Clearconfig.
            var sourceVersion = new CustomVersion(CurrentVersion, '.');
            var toVersion = new CustomVersion(UpgradeVersion, '.');

            // Disabled by default. Only the Major >= 4 path with a measured value other than
            // Resetconfig leaves the selection enabled.
            ConfigSelectionEnabled = false;
            // CC R3
            if (sourceVersion.Major < 3)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DetermineConfigAction fromVersion.Major < 3");
                ConfigSelectionEnabled = false;
                ConfigSelectionString = GuiTranslation.Translate(CcConfigurationAction.Values.Clearconfig.ToString(), ModuleType.Download);
            }
            // CC R4
            else if (sourceVersion.Major < 4)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DetermineConfigAction fromVersion.Major < 4");
                ConfigSelectionEnabled = false;
                ConfigSelectionString = GuiTranslation.Translate(CcConfigurationAction.Values.Keepconfig.ToString(), ModuleType.Download);
            }
            else if (sourceVersion.Major >= 4)//includes equal and higher than R5
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DetermineConfigAction fromVersion.Major >= 4");
                //measured configuration action
                var result = new MethodResult();
                List<PropertyData> successfullyReadProperties, failedProperties;
                //read property
                var propertyIds = new List<PropertyIdentifier>();
                propertyIds.Add(MeasuredCard.PropertyIdentifierConfigurationAction);
                ConfigSelectionEnabled = true;
                // Reads the measured configuration action for this element; the results come back
                // through the out parameters.
                Statics.ItsIModel.IWCF_IM.GetBothPropertyValues(ElementAddress, Selection.Measured, propertyIds, out successfullyReadProperties, out failedProperties, Statics.UserCookie, out result);
                // The measured action is taken from the first entry of failedProperties, which
                // receives the measured values, and the code casts it to an integer property.
                if (failedProperties != null)
                {
                    var configSelectionValue = ((GenericPropertyData<int>)failedProperties[0]).Value;
                    ConfigSelectionList = new List<string>();
                    string configOptionString = string.Empty;
                    // A measured Resetconfig offers only itself and locks the selection.
                    if (configSelectionValue == (int)CcConfigurationAction.Values.Resetconfig)
                    {
                        ConfigSelectionList.Add(GuiTranslation.Translate(CcConfigurationAction.Values.Resetconfig.ToString(), ModuleType.Download));
                        configOptionString = CcConfigurationAction.Values.Resetconfig.ToString();
                        ConfigSelectionString = GuiTranslation.Translate(configOptionString, ModuleType.Download);
                        ConfigSelectionEnabled = false;
                        configSelectionListOffset = 2;
                    }
                    else if (configSelectionValue == (int)CcConfigurationAction.Values.Clearconfig)
                    {
                        // A measured Clearconfig offers Clearconfig and Resetconfig and leaves the
                        // selection enabled.
                        ConfigSelectionList.Add(GuiTranslation.Translate(CcConfigurationAction.Values.Clearconfig.ToString(), ModuleType.Download));
                        ConfigSelectionList.Add(GuiTranslation.Translate(CcConfigurationAction.Values.Resetconfig.ToString(), ModuleType.Download));
                        configOptionString = CcConfigurationAction.Values.Clearconfig.ToString();
                        ConfigSelectionString = GuiTranslation.Translate(configOptionString, ModuleType.Download);
                        configSelectionListOffset = 1;
                    }
                    else
                    {
                        // Any other measured value offers every enum member in enum order and
                        // preselects the measured one.
                        foreach (var value in Enum.GetValues(typeof(CcConfigurationAction.Values)))
                        {
                            ConfigSelectionList.Add(GuiTranslation.Translate(value.ToString(), ModuleType.Download));
                        }
                        // For a number with no matching member, the enum ToString yields the
                        // digits as text, and that text is what gets translated.
                        configOptionString = ((CcConfigurationAction.Values)configSelectionValue).ToString();
                        ConfigSelectionString = GuiTranslation.Translate(configOptionString, ModuleType.Download);
                        configSelectionListOffset = 0;
                    }
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DetermineConfigAction GetBothPropertyValues, measured {0}, {1}, {2}, {3} ", configSelectionValue, configOptionString, ConfigSelectionString, ConfigSelectionIndex);
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DetermineConfigAction GetBothPropertyValues, {0}, {1}", ConfigSelectionString, ConfigSelectionIndex);
                    // default
                    ConfigSelectionString = GuiTranslation.Translate(CcConfigurationAction.Values.Keepconfig.ToString(), ModuleType.Download);
                    ConfigSelectionEnabled = false;
                }
            }
            Logging.Write(KnownTracer.GUI, TracingLevel.Information, "DetermineConfigAction End {0}", ElementAddress);
        }

        /// <summary>
        /// Always true for cards.
        /// </summary>
        public override bool CellEnabled
        {
            get
            {
                return true;
            }
        }
        /// <summary>
        /// Yields nine label and value rows in a fixed order. A value is null where its property
        /// was never read, and "Active Version" comes from Version, which is CurrentVersion.
        /// </summary>
        public override IEnumerable<ExportProperty> IteratePropertyValuesForExport
        {
            get
            {
                yield return new ExportProperty("Type", "Module");
                yield return new ExportProperty("Module type", DetectedCardType);
                yield return new ExportProperty("Active Version", Version);
                yield return new ExportProperty("Backup version", SpareVersion);
                yield return new ExportProperty("Hardware edition", HardwareEdition);
                yield return new ExportProperty("Load Name", DiCardName);
                yield return new ExportProperty("Boot Loader Version", BootLoaderVersion);
                yield return new ExportProperty("Power File Version", SysVoltageMonitorSettingsVersion);
                yield return new ExportProperty("Pld Version", PldVersion);
            }
        }
    }
}
