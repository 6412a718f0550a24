/*
 * Drives the wizard page where the DHCP server is named and the card that will own it is chosen.
 * LoadPage does its work only while the page's loaded flag is clear. In modify mode it fetches the
 * existing server and validates its name; in create mode it asks the model for initial data. It
 * then builds a two-level table of parent elements and cards. Name edits go through
 * ValidateNameCommand, whose model check gates IsValid, and ticking a card through SelectCommand
 * stores it as LoadOwner and resets the loaded flags of the dependent pages.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using DevExpress.Xpf.Editors;
using DevExpress.XtraEditors.DXErrorProvider;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.DHCPServer;

namespace BELROBEX.Gui.WizardDHCPServer
{
    public class WizardSelectPageViewModel : WizardBasePageViewModel
    {
        #region Members

        /// <summary>
        /// Cached handler over the wizard data, read only through DataHandler, which replaces it
        /// when the wizard's data object changes.
        /// </summary>
        private DHCPServerDataHandler dataHandler;

        /// <summary>
        /// Result of the latest name check. It starts false, so IsValid blocks the page until a
        /// name has passed validation.
        /// </summary>
        private bool nameValid;
        private RelayCommand<ValidationEventArgs> validateNameCommand;


        #endregion Members

        #region ctor
        public WizardSelectPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            InitTables();
        }
        #endregion ctor


        #region Properties

        public string Name
        {
            get { return DataHandler.Name; }
            set
            {
                if (value != DataHandler.Name)
                {
                    DataHandler.Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        public DHCPServerDataHandler DataHandler
        {
            get
            {
                // Rebuilt whenever the wizard holds a different WizardData than the cached handler
                // wraps, such as after InitializeDHCPServer or RetrieveDHCPServer store a model
                // result. The cast yields null if the data is not DHCPServerWizardData.
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new DHCPServerDataHandler(ItsGuiWizard.WizardData as DHCPServerWizardData);
                }

                return dataHandler;
            }
        }

        public ObservableCollection<ElementRowTag> ElementRowTags { get; private set; }

        /// <summary>
        /// Maps each element already placed in the table to its row. A parent shared by several
        /// cards therefore gets a single row, and a card is never added twice.
        /// </summary>
        private readonly Dictionary<IElement, ElementRowTag> elementRowTagDict = new Dictionary<IElement, ElementRowTag>();

        #endregion Properties

        #region WizardPageBase implementation
        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardCreatePage");
            }
        }

        public override bool IsValid()
        {
            // Only the outcome of the latest name check decides whether the wizard may move on.
            return nameValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override void LoadPage()
        {
            // PageLoaded sets this page's loaded flag, so returning to the page keeps the existing
            // data and table instead of asking the model again.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                return;
            }

            if (ItsGuiWizard.ModifyAction)
            {
                RetrieveDHCPServer();
                MethodResult result;
                // The retrieved name is checked at once so that nameValid matches it. Without
                // this, IsValid would stay false until the user edited the name.
                CheckName(Name, out result);
            }
            else
            {
                InitializeDHCPServer();
            }

            FillTable();
        }

        public override void PageLoaded()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        #endregion WizardPageBase implementation
        #region Methods
        private void InitTables()
        {
            ElementRowTags = new ObservableCollection<ElementRowTag>();
        }
        private void InitializeDHCPServer()
        {
            {
                DataHandler.WizardStep = DHCPServerWizardStep.InitializeDHCPServer;
                MethodResult result;
                // Asks the model for the starting data of a new server. On failure the error is
                // logged and the wizard keeps its old data.
                var resultData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString());
                    return;
                }
                // The result replaces the shared wizard data before being loaded, so DataHandler
                // and the other pages work on the same object.
                ItsGuiWizard.WizardData = resultData;
                DataHandler.LoadWizardData(resultData);
            }
        }

        private void RetrieveDHCPServer()
        {
            {
                // Marks the handler as editing and points it at the element the wizard was opened
                // on, so the retrieve step knows which server to read back.
                DataHandler.IsModifying = true;
                DataHandler.CreatedProtocol = ItsGuiWizard.ElementAddress;
                DataHandler.WizardStep = DHCPServerWizardStep.RetrieveDHCPServer;

                MethodResult result;
                var resultData = Statics.ItsIModel.WizardStep(DataHandler.WizardData, out result);
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString());
                    return;
                }
                ItsGuiWizard.WizardData = resultData;

                DataHandler.LoadWizardData(resultData);
            }
        }

        private void FillTable()
        {
            // In modify mode the list holds at most the current load owner, so only that card is
            // offered. In create mode every available load owner is listed.
            List<Address> loadOwners = new List<Address>();
            if (ItsGuiWizard.ModifyAction)
            {
                if (DataHandler.LoadOwner != null)
                {
                    if (!loadOwners.Contains(DataHandler.LoadOwner))
                    {
                        loadOwners.Add(DataHandler.LoadOwner);
                    }
                }
            }
            else
            {
                loadOwners = DataHandler.AvailableLoadOwners;
            }

            // Only the visible rows are cleared. elementRowTagDict keeps its entries, so elements
            // recorded by an earlier fill are skipped below.
            ElementRowTags.Clear();


            //Fill LoadOwners
            foreach (Address addr in loadOwners)
            {
                ConfiguredCard configuredCard = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(addr);
                // Addresses that do not resolve to a configured card are skipped, as are cards
                // already in the dictionary.
                if (configuredCard == null || elementRowTagDict.ContainsKey(configuredCard))
                {
                    continue;
                }


                // make diagram row (2nd level)
                ElementRowTag cardRowTag;
                // Example: two cards under one parent give one parent row followed by both card
                // rows, because the second card finds its parent already in the dictionary.
                if (elementRowTagDict.ContainsKey(configuredCard.Parent))
                {
                    cardRowTag = elementRowTagDict[configuredCard.Parent];
                }
                else
                {
                    cardRowTag = new ElementRowTag(configuredCard.Parent, null, false, false, "", "");
                    ElementRowTags.Add(cardRowTag);
                    elementRowTagDict.Add(configuredCard.Parent, cardRowTag);
                }

                // Parent rows only group their cards and show no checkbox.
                cardRowTag.ElementSelectedVisible = false;


                ElementRowTag cardtag = new ElementRowTag(configuredCard, configuredCard.Parent, false, false, "", "")
                {
                    ElementSelected = false
                };

                // When modifying, the owner cannot be changed: every card checkbox is disabled,
                // and only the current owner's card starts ticked.
                if (ItsGuiWizard.ModifyAction)
                {
                    cardtag.ElementSelectedEnable = false;
                    if (addr.Equals(DataHandler.LoadOwner))
                    {
                        cardtag.ElementSelected = true;
                    }
                }

                cardtag.SelectCommand = SelectCommand;
                // Add network card rowtag as a child of network_element rowtag (diagram level)
                ElementRowTags.Add(cardtag);
                elementRowTagDict.Add(configuredCard, cardtag);


            }
        }


        #endregion Methods


        #region Command

        public RelayCommand<ValidationEventArgs> ValidateNameCommand
        {
            get
            {
                // Created on first use and reused afterwards.
                return validateNameCommand ?? (validateNameCommand = new RelayCommand<ValidationEventArgs>(CheckNameCommandExecute));
            }
        }

        private void CheckNameCommandExecute(ValidationEventArgs e)
        {
            // Empty input is not sent for checking, and nameValid is cleared.
            if (e.Value == null || string.IsNullOrEmpty(e.Value.ToString()))
            {
                nameValid = false;
                return;
            }
            MethodResult result;
            CheckName(e.Value.ToString(), out result);

            // Only the first error of a failed check is shown on the editor, as a critical error.
            if (!result.Success)
            {
                e.SetError(result.Errors[0].ErrorText, ErrorType.Critical);
            }
        }



        private void CheckName(string name, out MethodResult result)
        {
            // Works on its own handler over the wizard data, setting the ValidateName step and the
            // candidate name before calling the model.
            var DHCPServerDataHandler = new DHCPServerDataHandler(ItsGuiWizard.WizardData);
            DHCPServerDataHandler.WizardStep = DHCPServerWizardStep.ValidateName;
            DHCPServerDataHandler.Name = name;

            Statics.ItsIModel.WizardStep(DHCPServerDataHandler.WizardData, out result);

            // nameValid follows the model's answer, so IsValid changes with every check.
            if (!result.Success)
                nameValid = false;
            else
                nameValid = true;

            // Clears the summary page's loaded flag after each check.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }

        public ICommand SelectCommand
        {
            get
            {
                // Built once. CanSelectCommand is always true, so selection is never disabled.
                return selectCommand ?? (selectCommand = new RelayCommand<object>(param =>
                {
                    SelectCommandExecute(param);
                }, param => CanSelectCommand));
            }
        }

        private bool CanSelectCommand
        {
            get
            {
                return true;
            }
        }

        private ICommand selectCommand;

        private void SelectCommandExecute(object param)
        {
            ElementRowTag elementRowTag = param as ElementRowTag;

            if (elementRowTag?.ItsElement == null)
            {
                return;
            }

            // Unticks every other row, parent rows included, so at most one card stays selected.
            // The clicked row is matched by its element, not by the row object.
            foreach (ElementRowTag rowTag in ElementRowTags)
            {
                if (elementRowTag.ItsElement.Equals(rowTag.ItsElement))
                {
                    continue;
                }

                rowTag.ElementSelected = false;
            }

            DHCPServerDataHandler DHCPServerDataHandler = DataHandler;
            // A null ElementSelected counts as not selected and clears LoadOwner.
            if (elementRowTag.ElementSelected.HasValue && elementRowTag.ElementSelected.Value)
            {
                DHCPServerDataHandler.LoadOwner = elementRowTag.ItsElement.ElementAddress;
            }
            else
            {
                DHCPServerDataHandler.LoadOwner = null;
            }
            ReloadOtherPages();
        }

        /// <summary>
        /// The pool configuration, option and summary pages depend on the chosen owner, so their
        /// loaded flags are reset.
        /// </summary>
        private void ReloadOtherPages()
        {
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardPoolConfigPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardOptionPageViewModel).Name), false);
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(typeof(WizardSummaryPageViewModel).Name), false);
        }

        #endregion Command
    }
}
