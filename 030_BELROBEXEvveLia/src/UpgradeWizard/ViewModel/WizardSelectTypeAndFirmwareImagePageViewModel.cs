using BELROBEX.Common;
using BELROBEX.EvveLia.ViewModel.Download;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;

namespace BELROBEX.EvveLia.UpgradeWizard.ViewModel
{
    /// <summary>
    /// ViewModel for Select card type and firmware image page.
    /// </summary>
    public class WizardSelectTypeAndFirmwareImagePageViewModel : WizardUpgradeBasePageViewModel
    {
        #region fields
        private ReadOnlyCollection<string> firmwareVersions;
        private bool firmwareVersionsLoading;
        private bool firmwareVersionsLoaded;
        private bool firmwareVersionsLoadFailed;
        private bool noFirmWareLoadsVisible;
        private List<string> cardTypes = new List<string>();
        private List<KeyValuePair<string, string>> loadsAndCards = new List<KeyValuePair<string, string>>();
        #endregion

        #region constructor
        /// <summary>
        /// WizardSelectTypeAndFirmwareImagePageViewModel constructor
        /// </summary>
        public WizardSelectTypeAndFirmwareImagePageViewModel(GuiRD.GuiWizard guiWizard) : base(guiWizard)
        {
            // Collects each distinct (load name, detected card type) pair once; cards missing
            // either value are skipped, so they never appear as a selectable type.
            foreach (var item in this.Wizard.Model.Network.IterateAllItems)
            {
                Card card = item as Card;
                if (card != null && !string.IsNullOrEmpty(card.DetectedCardType) && !string.IsNullOrEmpty(card.DiCardName))
                {
                    // Contains on a list of KeyValuePair compares both key and value, so the same
                    // load on two card types gives two entries.
                    if (!loadsAndCards.Contains(new KeyValuePair<string, string>(card.DiCardName, card.DetectedCardType)))
                    {
                        loadsAndCards.Add(new KeyValuePair<string, string>(card.DiCardName, card.DetectedCardType));
                    }
                }
            }
        }
        #endregion

        #region properties
        /// <summary>
        /// Display name
        /// </summary>
        public override string DisplayName
        {
            get { return GuiRD.GuiTranslation.Translate("UpgradeWizardSelectTypeAndFirmwareImagDisplayName", GuiRD.ModuleType.Wizard); }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string TextSelectCardType
        {
            get { return GuiRD.GuiTranslation.Translate("UpgradeWizardSelectTypeAndFirmwareImagTextSelectCardType", GuiRD.ModuleType.Wizard); }
        }

        /// <summary>
        /// Text
        /// </summary>
        public string TextSelectFirmwareImage
        {
            get { return GuiRD.GuiTranslation.Translate("UpgradeWizardSelectTypeAndFirmwareImagTextSelectFirmwareImage", GuiRD.ModuleType.Wizard); }
        }

        /// <summary>
        /// Card types for combobox
        /// </summary>
        public List<string> CardTypes
        {
            get
            {
                // Built lazily on first read and then cached; if no cards qualified, the list
                // stays empty and is rebuilt on every read.
                if (this.cardTypes.Count == 0)
                {
                    List<string> ct = new List<string>();
                    // Keeps first-seen order and drops duplicate card types, e.g. pairs
                    // (A,X),(B,X),(C,Y) give [X,Y].
                    foreach (KeyValuePair<string, string> kvp in this.loadsAndCards)
                    {
                        if (!ct.Contains(kvp.Value))
                        {
                            ct.Add(kvp.Value);
                        }
                    }
                    this.cardTypes = ct;
                }
                return this.cardTypes;
            }
        }

        /// <summary>
        /// Selected card type
        /// </summary>
        public string CardType
        {
            get { return Wizard.Model.CardType; }
            set
            {
                // Only a real change of type starts a new fetch, so rebinding the same value does
                // not reload the versions.
                if (Wizard.Model.CardType != value)
                {
                    Wizard.Model.CardType = value;
                    LoadFirmwareVersions();
                }
            }
        }

        /// <summary>
        /// Indicates that a firmware version can be selected
        /// </summary>
        public bool FirmwareVersionCanBeSelected
        {
            // True only when a type is chosen and the last fetch returned at least one version.
            get { return (this.CardType != null && this.FirmwareVersionsLoaded && this.FirmwareVersions != null && this.FirmwareVersions.Count > 0); }
        }

        /// <summary>
        /// Firmware versions
        /// </summary>
        public ReadOnlyCollection<string> FirmwareVersions
        {
            get
            {
                return this.firmwareVersions;
            }
            private set
            {
                if (this.firmwareVersions != value)
                {
                    this.firmwareVersions = value;
                    OnPropertyChanged("FirmwareVersions");
                }
            }
        }

        /// <summary>
        /// Selected fw
        /// </summary>
        public string FirmwareVersion
        {
            get
            {
                return Wizard.Model.FirmwareVersion;
            }
            set
            {
                Wizard.Model.FirmwareVersion = value;
            }
        }

        /// <summary>
        /// Indicates that firmware versions is currently being loaded. In that case the field FirmwareVersions is not loaded.
        /// </summary>
        public bool FirmwareVersionsLoading
        {
            get
            {
                return this.firmwareVersionsLoading;
            }
            set
            {
                if (this.firmwareVersionsLoading != value)
                {
                    this.firmwareVersionsLoading = value;
                    OnPropertyChanged("FirmwareVersionsLoading");
                }
            }
        }

        /// <summary>
        /// Indicates that something failed when loading the FirmwareVersions
        /// </summary>
        public bool FirmwareVersionsLoadFailed
        {
            get
            {
                return this.firmwareVersionsLoadFailed;
            }
            set
            {
                if (this.firmwareVersionsLoadFailed != value)
                {
                    this.firmwareVersionsLoadFailed = value;
                    OnPropertyChanged("FirmwareVersionsLoadFailed");
                }
            }
        }

        /// <summary>
        /// Indicates that firmware versions is loaded
        /// </summary>
        public bool FirmwareVersionsLoaded
        {
            get
            {
                return this.firmwareVersionsLoaded;
            }
            set
            {
                if (this.firmwareVersionsLoaded != value)
                {
                    this.firmwareVersionsLoaded = value;
                    OnPropertyChanged("FirmwareVersionsLoaded");
                    OnPropertyChanged("FirmwareVersionCanBeSelected");
                }
            }
        }

        /// <summary>
        /// Indicates if warning text should be displayed 
        /// </summary>
        public bool NoFirmWareLoadsVisible
        {
            get
            {
                return this.noFirmWareLoadsVisible;
            }
            set
            {
                if (this.noFirmWareLoadsVisible != value)
                {
                    this.noFirmWareLoadsVisible = value;
                    OnPropertyChanged("NoFirmWareLoadsVisible");
                }
            }
        }
        #endregion

        #region methods
        /// <summary>
        /// Indicates if the selected information is valid and the next page can be displayed
        /// </summary>
        public override bool IsValid()
        {
            // Both a card type and a firmware version must be chosen before moving on.
            return !string.IsNullOrEmpty(this.FirmwareVersion) && !string.IsNullOrEmpty(this.CardType);
        }

        /// <summary>
        /// Called just before the next page is loaded 
        /// </summary>
        public override void NextPage()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name) + 1, false);
        }

        /// <summary>
        /// Loads available firmware versions
        /// </summary>
        private void LoadFirmwareVersions()
        {
            // Clears the loaded flag before the fetch so the version list cannot be picked while a
            // new one is on its way.
            FirmwareVersionsLoaded = false;
            FirmwareVersionsLoading = true;
            // The card type is read when the work item is queued, so each work item loads the type
            // that was selected when it was started.
            string cardType = Wizard.Model.CardType;
            ThreadPool.QueueUserWorkItem(o => this.LoadFirmwareVersionsBackThread(cardType));
        }

        /// <summary>
        /// Loads available firmware versions
        /// </summary>
        private void LoadFirmwareVersionsBackThread(string cardType)
        {
            bool ok = false;
            IList<string> versions = null;
            List<string> allLoads = new List<string>();
            List<string> sorted = new List<string>();
            try
            {
                // Build active load list
                foreach (var item in loadsAndCards)
                {
                    // Matching is case-insensitive, and each load name is sent once even if
                    // several cards carry it.
                    if (item.Value.ToUpper() == cardType.ToUpper() && !allLoads.Contains(item.Key))
                    {
                        allLoads.Add(item.Key);
                    }
                }

                MethodResult result;
                versions = Statics.ItsIModel.IWCF_IM.GetAvailableFirmwareVersions(allLoads, Statics.UserCookie, out result);
                // Sorting needs a non-null result; if the call returns null, the exception is
                // logged and an empty list goes to the UI.
                sorted = new List<string>(versions);
                sorted.Sort(Statics.VersionCompare);
                // Versions may be shown even when the result reports failure; the flag only drives
                // the failure indication.
                ok = result.Success;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LoadFirmwareVersionsBackThread - Exception: " + ex.ToString());
            }
            // Always posts back to the UI thread, also after an exception; a reply for a card type
            // that is no longer selected is dropped, and the newer request ends the loading state.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                if (cardType == Wizard.Model.CardType)
                {
                    LoadFirmwareVersionsDone(ok, sorted);
                }
            }));
        }

        /// <summary>
        /// Called when fw versions has been loaded
        /// </summary>
        private void LoadFirmwareVersionsDone(bool ok, IList<string> versions)
        {
            try
            {
                FirmwareVersions = new ReadOnlyCollection<string>(versions);

                // Ensure that the stored firmware version is still in the list
                if (!FirmwareVersions.Contains(FirmwareVersion))
                {
                    FirmwareVersion = null;
                }

                //Check if text should be displayed 
                if (FirmwareVersions.Count == 0)
                {
                    NoFirmWareLoadsVisible = true;
                }
                else
                {
                    NoFirmWareLoadsVisible = false;
                }

                // An empty list counts as not loaded, which keeps the version selector disabled.
                FirmwareVersionsLoaded = FirmwareVersions.Count > 0;
                FirmwareVersionsLoading = false;
                FirmwareVersionsLoadFailed = !ok;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "LoadFirmwareVersionsBackThread - Exception: " + ex.ToString());
            }
        }
        #endregion
    }
}
