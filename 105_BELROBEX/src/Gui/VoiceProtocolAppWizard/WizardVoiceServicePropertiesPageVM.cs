/*
 * Backs the wizard page that edits voice service properties: the DTMF transmit mode, picked from
 * localized labels, and the valid input pattern. Both bound properties write straight through to
 * DataHandler.ServiceProperties. Unless the page content is already marked loaded, LoadPage
 * fetches the properties and then copies them into the bound properties. It re-reads the existing
 * configuration when modifying, and runs a RetrieveVoiceServicePropertiesForService model step
 * otherwise. In modify mode the service selection page is hidden and Back skips two pages.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Grid;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;
using GalaSoft.MvvmLight.Command;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public class WizardVoiceServicePropertiesPageVM : WizardBasePageViewModel
    {
        /// <summary>
        /// IVoiceProtocolAppWizardDataHandler
        /// </summary>
        private IVoiceProtocolAppWizardDataHandler dataHandler;
        public IVoiceProtocolAppWizardDataHandler DataHandler
        {
            get
            {
                // Rebuilt when the wizard holds a different data object than the one wrapped, such
                // as after a model step replaces it.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new VoiceProtocolAppWizardDataHandler(ItsGuiWizard.WizardData as VoiceProtocolAppWizardData);
                }
                return dataHandler;
            }
        }

        /// <summary>
        /// Localized labels for every DTMF mode except Invalid and Off.
        /// </summary>
        public List<string> DtmfTransmitModes { get; private set; }
        private string selectedDtmfTransmitMode = string.Empty;
        /// <summary>
        /// Maps each label back to its mode; filled in the constructor.
        /// </summary>
        private readonly Dictionary<string, DtmfTransmitModes> dtmfTransmitModePerLabel = new Dictionary<string, DtmfTransmitModes>();
        public string SelectedDtmfTransmitMode
        {
            get { return selectedDtmfTransmitMode; }
            set
            {
                // Empty or whitespace input is ignored and keeps the current selection. This
                // includes the null label InitControl gets when no mode is stored.
                if(string.IsNullOrWhiteSpace(value)) return;

                selectedDtmfTransmitMode = value;
                // A label not in the map falls back to Sip, so ServiceProperties always receives a
                // concrete mode.
                DataHandler.ServiceProperties.DtmfTransmitMode = dtmfTransmitModePerLabel.ContainsKey(SelectedDtmfTransmitMode) 
                    ? dtmfTransmitModePerLabel[SelectedDtmfTransmitMode] : BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties.DtmfTransmitModes.Sip;
                OnPropertyChanged("SelectedDtmfTransmitMode");
            }
        }
        
        private bool isSuccess;
        private string validInputPattern;

        public string ValidInputPattern
        {
            get { return validInputPattern; }
            set
            {
                // Skips only a non-null value equal to the current one; null is always written and
                // announced.
                if (value != null && value.Equals(ValidInputPattern, StringComparison.Ordinal))
                    return;
                validInputPattern = value;
                // Written through to ServiceProperties, not only kept in the field.
                this.DataHandler.ServiceProperties.ValidInputPattern = ValidInputPattern;
                OnPropertyChanged("ValidInputPattern");
            }
        }

        public WizardVoiceServicePropertiesPageVM(GuiWizard gWiz)
            : base(gWiz)
        {
            // Invalid and Off are never offered. Dictionary.Add throws if two modes share a
            // localized label.
            foreach (DtmfTransmitModes value in Enum.GetValues(typeof(DtmfTransmitModes)))
            {
                if (value == BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties.DtmfTransmitModes.Invalid || value == BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties.DtmfTransmitModes.Off) continue;

                var localizedLabel = value.ToLocalizedLabel();
                dtmfTransmitModePerLabel.Add(localizedLabel, value);
            }

            DtmfTransmitModes = dtmfTransmitModePerLabel.Keys.ToList();
            if (DtmfTransmitModes.Count > 0)
            {
                // Preselects the first label through the field only, so nothing is written to
                // ServiceProperties before data is loaded.
                selectedDtmfTransmitMode = DtmfTransmitModes[0];
            }
        }

        protected override void OnDispose()
        {
        }

        public override int GetPrevPageDiff()
        {
            // In modify mode the service selection page is hidden (see GetPageChanges), so Back
            // jumps two pages instead of one.
            return ItsGuiWizard.ModifyAction ? 2 : 1;
        }

        public override string WizardPageSubTitle
        {
            get { return DataHandler.SelectedServiceMode.ToLocalizedLabel(); }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardXVoiceProtocolAppVoiceServicePropertiesPage", ModuleType.Wizard); }
        }

        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage()
        {
            // Once PageLoaded has marked this page, coming back to it keeps the user's edits
            // instead of fetching again.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
                return;

            if (ItsGuiWizard.ModifyAction) // called while modifying
            {
                WCFWizardData wizardData;
                // If RetrieveData returns false, the existing wizard data stays; isSuccess is
                // still set true in this branch.
                if (ItsGuiWizard.RetrieveData(out wizardData))
                {
                    ItsGuiWizard.WizardData = wizardData;
                }
                DataHandler.IsModifying = ItsGuiWizard.ModifyAction;
                isSuccess = true;
                PagesVisibilityChange();
            }
            else
            {
                // data retrieval
                DataHandler.WizardStep = VoiceProtocolAppWizardStep.RetrieveVoiceServicePropertiesForService;
                DataHandler.LoadBehavior = LoadBehavior.None;
                MethodResult retVal;
                var wizardData = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out retVal);
                if (retVal.Success)
                {
                    ItsGuiWizard.WizardData = wizardData;
                    isSuccess = true;
                }
                else
                {
                    isSuccess = false;
                    string caption = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                    DXMessageBox.Show(retVal.GetAggregatedLocalizedErrorMessages(4), caption, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }

            // Runs after either branch, including a failed retrieval, so the controls reflect
            // whatever ServiceProperties now holds.
            InitControl();
        }

        private void InitControl()
        {
           // A null stored mode gives a null label, which the setter ignores, so the preselected
           // first label stays shown. Any other label is written back to ServiceProperties through
           // the setter.
           SelectedDtmfTransmitMode = DataHandler.ServiceProperties.DtmfTransmitMode?.ToLocalizedLabel();
            ValidInputPattern = DataHandler.ServiceProperties.ValidInputPattern;
            // Raised because the service mode, and with it the pattern's visibility, can differ
            // after new wizard data is loaded.
            OnPropertyChanged("ValidInputPatternVisible");
        }

        public override void PageLoaded()
        {
            // Marking the content loaded here is what makes the next LoadPage return early.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);

            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // Shows a wait cursor for the move forward; the PageLoaded methods of these pages
            // reset it to null.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override Dictionary<int, PageVisibility> GetPageChanges()
        {
            var retVal = new Dictionary<int, PageVisibility>();
            int indexServicePage = ItsGuiWizard.GetWizardPageNumber(typeof(WizardSelectServicePageVM).Name);
            // Keyed by the select-service page's index: hidden while modifying, visible otherwise.
            retVal.Add(indexServicePage, ItsGuiWizard.ModifyAction ? PageVisibility.Hidden : PageVisibility.Visible);

            return retVal;
        }

        /// <summary>
        /// The pattern controls are hidden only in RemoteExtension mode.
        /// </summary>
        public bool ValidInputPatternVisible => DataHandler.SelectedServiceMode != Mode.RemoteExtension;

        private RelayCommand createValidInputPatternCommand;
        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        public RelayCommand CreateValidInputPatternCommand
            => createValidInputPatternCommand ?? (createValidInputPatternCommand = new RelayCommand(CreateValidInputPattern));

        private void CreateValidInputPattern()
        {
            // The dialog starts from the current mode and stored pattern. Its result is applied
            // only when the window returns true and the dialog model reports IsValid, so
            // cancelling leaves the pattern untouched.
            var createValidInputPatternVM = new CreateValidInputPatternVM(DataHandler.SelectedServiceMode, DataHandler.ServiceProperties.ValidInputPattern);
            var d = new ToolWindowViewModel(
                GuiTranslation.Translate("VoiceProtocolAppWizardCreateValidInputPatternTitle", ModuleType.Wizard), 
                createValidInputPatternVM, 
                Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            d.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            if (d.ShowWindow(Statics.MainWindow) && createValidInputPatternVM.IsValid)
            {
                ValidInputPattern = createValidInputPatternVM.ValidInputPattern;
            }
        }

        private RelayCommand resetValidInputPatternCommand;
        public RelayCommand ResetValidInputPatternCommand
            => resetValidInputPatternCommand ?? (resetValidInputPatternCommand = new RelayCommand(ResetValidInputPattern));
        private void ResetValidInputPattern()
        {
            // Goes through the setter, so the default is written back to ServiceProperties and
            // PropertyChanged fires.
            ValidInputPattern = DataHandler.ServiceProperties.DefaultValidInputPattern;
        }
    }
}
