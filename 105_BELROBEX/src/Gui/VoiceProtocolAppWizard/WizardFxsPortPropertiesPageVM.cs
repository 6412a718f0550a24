/*
 * Shows the FXS port properties page as a table of shelf rows, each followed by its port rows.
 * LoadPage asks the model for the port properties of the selected service, stores the returned
 * WizardData and builds the rows with FillTable and AddElementToTableX. NextPage sends the data
 * back for verification. A shared "content loaded" flag, set in PageLoaded and cleared by the
 * service selection page, stops LoadPage from fetching and rebuilding when the page is revisited.
 * isSuccess records whether the last server step succeeded.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.Gui.VoiceServiceWizard;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard;
using BELROBEX.NetworkConfigurator.VoiceProtocolAppWizard.Properties;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.Gui.VoiceProtocolAppWizard
{
    public class WizardFxsPortPropertiesPageVM : WizardBasePageViewModel
    {
        /// <summary>
        /// Maps each element to its row so a shelf or port is added only once per fill; FillTable
        /// clears it.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTag = new Dictionary<IElement, ElementRowTag>();

        public ObservableCollection<FxsPortPropertiesRowTag> PortElements { get; private set; } = new ObservableCollection<FxsPortPropertiesRowTag>();

        /// <summary>
        /// Groups the port rows by their card, creating a card's list when its first port row is
        /// added.
        /// </summary>
        private Dictionary<IElement, List<FxsPortPropertiesRowTag>> portRowTagsPerCard = new Dictionary<IElement, List<FxsPortPropertiesRowTag>>();

        private IVoiceProtocolAppWizardDataHandler dataHandler;

        public IVoiceProtocolAppWizardDataHandler DataHandler
        {
            get
            {
                // Builds a new handler whenever the wizard's WizardData differs from the one the
                // handler wraps, for example after a WizardStep result is stored in
                // ItsGuiWizard.WizardData.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new VoiceProtocolAppWizardDataHandler(ItsGuiWizard.WizardData as VoiceProtocolAppWizardData);
                }
                return dataHandler;
            }
        }

        public Mode SelectedServiceMode => DataHandler.SelectedServiceMode;

        public WizardFxsPortPropertiesPageVM(GuiWizard gWiz) : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
        }

        /// <summary>
        /// The subtitle shows the localized label of the selected service mode.
        /// </summary>
        public override string WizardPageSubTitle => SelectedServiceMode.ToLocalizedLabel();

        //Name of the page as seen as it is placed in the treeView.
        public override string DisplayName
        {
            get { return (GuiTranslation.Translate("TitleWizardXVoiceProtocolAppFxsPortPropertiesPage", ModuleType.Wizard)); }
        }

        public string SipServerIpAddressColumnHeader
        {
            get
            {
                // Remote extension mode uses its own column header key; every other mode uses the
                // default key.
                var label = SelectedServiceMode == Mode.RemoteExtension ? 
                    "VoiceProtocolAppWizardSipServerIpAddressRemoteExtensionModeColumnHeader" :
                    "VoiceProtocolAppWizardSipServerIpAddressColumnHeader";
                return GuiTranslation.Translate(label, ModuleType.Wizard);
            }
        }

        /// <summary>
        /// Set by LoadPage and NextPage from the result of their WizardStep call.
        /// </summary>
        private bool isSuccess;
        public override bool IsSuccess()
        {
            return isSuccess;
        }

        public override bool IsValid()
        {
            return true;                    // Always allow movement to next page
        }

        //Allow browsing to the previous page always
        public override bool IsPreviousPageValid()
        {
            return (true);                  // Always allow movement to previous page
        }

        public override void LoadPage()
        {
            // Returns at once if the page was already filled and its flag has not been cleared by
            // a new service selection, which keeps the current rows.
            if (ItsGuiWizard.IsPageContentLoaded((ItsGuiWizard.GetWizardPageNumber(this.GetType().Name))))
            {
                return;
            }

            // The step and load behavior are set on the wrapped data before it is sent to the
            // model.
            DataHandler.WizardStep = VoiceProtocolAppWizardStep.RetrieveFxsPortPropertiesForService;
            DataHandler.LoadBehavior = LoadBehavior.None;
            MethodResult mr;
            WCFWizardData data = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out mr);
            if (mr.Success)
            {
                // Replacing WizardData makes the next DataHandler access wrap the returned data,
                // so FillTable reads the new port dictionary.
                ItsGuiWizard.WizardData = data;
                isSuccess = true;
                FillTable();
            }
            else
            {
                // The table is not refilled on failure, so rows from an earlier fill stay visible.
                isSuccess = false;
                string message = GuiTranslation.Translate(ItsGuiWizard.WizardName, ModuleType.Wizard) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                DXMessageBox.Show(mr.GetAggregatedLocalizedErrorMessages(), message, MessageBoxButton.OK, MessageBoxImage.Error);        //text, title, button, icon
            }
        }

        private void FillTable()
        {
            PortElements.Clear();
            elementRowTag.Clear();

            // Each key is a port address. Example: two ports on one card give one shelf row
            // followed by two port rows, and the card's list holds both port rows.
            foreach (var kvp in DataHandler.FxsPortPropertiesDictionary)
            {
                var port = ((Port)(Statics.ItsIModel.ModelGetConfiguredElement<Port>(kvp.Key)));
                IElement card = port.Parent;
                IElement shelf = card.Parent;
                // The shelf row is added before its port rows. A later port on the same shelf
                // finds the shelf already in elementRowTag and adds nothing.
                AddElementToTableX(shelf);
                FxsPortPropertiesRowTag portRowTag = AddElementToTableX(port, shelf);
                // Null means the port was already listed, so it is not added to the card list
                // again.
                if (portRowTag != null)
                {
                    if (!portRowTagsPerCard.ContainsKey(card))
                    {
                        portRowTagsPerCard.Add(card, new List<FxsPortPropertiesRowTag>());
                    }
                    portRowTagsPerCard[card].Add(portRowTag);
                }
            }
        }

        private FxsPortPropertiesRowTag AddElementToTableX(IElement element, IElement parentElement = null)
        {
            FxsPortPropertiesRowTag retVal = null;

            // Only node and port addresses produce rows; any other address type returns null.
            switch (element.ElementAddress.AddressType)
            {
                case AddressType.NodeAddress:
                    if (!elementRowTag.ContainsKey(element))
                    {
                        retVal = new FxsPortPropertiesRowTag(element, parentElement);
                        PortElements.Add(retVal);
                        elementRowTag.Add(element, retVal);
                    }
                    break;

                case AddressType.PortAddress:
                    if (!elementRowTag.ContainsKey(element))
                    {
                        // The row reads its properties through this lambda, which looks up the
                        // port's address in the current DataHandler dictionary when called. Single
                        // throws if no entry or more than one entry matches.
                        retVal = new FxsPortPropertiesRowTag(element, parentElement, port => DataHandler.FxsPortPropertiesDictionary.Single(kvp => kvp.Key.Equals(port.ElementAddress)).Value);
                        PortElements.Add(retVal);
                        elementRowTag.Add(element, retVal);
                    }
                    break;

                default:
                    break;
            }
            return retVal;
        }

        public override void PageLoaded()
        {
            // Sets the flag that LoadPage checks, so later visits skip reloading.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // Sends the edited port properties for verification; on success the returned data
            // replaces WizardData.
            DataHandler.WizardStep = VoiceProtocolAppWizardStep.VerifyFxsPortPropertiesForService;
            DataHandler.LoadBehavior = LoadBehavior.None;
            MethodResult mr;
            WCFWizardData data = Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out mr);
            if (mr.Success)
            {
                ItsGuiWizard.WizardData = data;
                isSuccess = true;
            }
            else
            {
                isSuccess = false;
                string message = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " + GuiTranslation.Translate("TitleActionFailed") + " ";
                DXMessageBox.Show(mr.GetAggregatedLocalizedErrorMessages(), message, MessageBoxButton.OK, MessageBoxImage.Error);        //text, title, button, icon
            }
        }
    }
}
