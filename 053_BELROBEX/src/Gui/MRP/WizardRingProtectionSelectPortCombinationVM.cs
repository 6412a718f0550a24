/*
 * Drives a wizard page where the user names a ring protection protocol and picks one pair of ports
 * from the combinations the model offers. Derived classes supply the data handler through
 * CreateDataHandler and decide which other pages to refresh through ReloadOtherPages. LoadPage
 * fills the table once per page. In modify mode it restores the saved name and the stored two-port
 * pair; otherwise it asks the model for the available combinations. Picking a row writes both port
 * addresses into the handler and runs a server-side port check, while the name is checked
 * separately through ValidateCommand, and IsValid needs both checks plus a name and a chosen row.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.MRP
{
    public abstract class WizardRingProtectionSelectPortCombinationVM : WizardBasePageViewModel
    {
        /// <summary>
        /// Result of the last name check in CheckName; LoadPage sets it to true directly in modify
        /// mode.
        /// </summary>
        bool isValid = false;
        /// <summary>
        /// Result of the protocols-on-port check for the chosen pair; PageMessage shows pageMessage
        /// only while this is false.
        /// </summary>
        bool isValidPortCombination = false;
        string protocolName;
        /// <summary>
        /// Filled by CheckValid as the out argument of the wizard's validation step.
        /// </summary>
        string pageMessage;
        TwoPortsRowTag portsRowFollowMe;

        RelayCommand<ValidationEventArgs> validateCommand;

        public ObservableCollection<TwoPortsRowTag> PossiblePortCombinations { get; set; }
        public ObservableCollection<TwoPortsRowTag> SelectedPossiblePortCombinations { get; set; }

        public string ProtocolName
        {
            get
            {
                return protocolName;
            }
            set
            {
                // A null or empty name is kept only here, so the handler keeps whatever name it
                // had before.
                protocolName = value;

                if(!string.IsNullOrEmpty(protocolName))
                {
                    CreateDataHandler().Name = protocolName;
                }
            }
        }
        
        public TwoPortsRowTag PortsRowFollowMe
        {
            get
            {
                return portsRowFollowMe;
            }
            set
            {
                portsRowFollowMe = value;

                // In modify mode the pair is neither written back nor rechecked, and
                // ReloadOtherPages is not called.
                if(ItsGuiWizard.ModifyAction)
                {
                    // the portcombination was valid when it was entered
                    isValidPortCombination = true;
                    return;
                }

                if (value != null)
                {
                    var dataHandler = CreateDataHandler();

                    // The list is cleared before a new one replaces it; choosing ports A and B
                    // leaves InsertedPorts as [A, B] in that order.
                    dataHandler.InsertedPorts.Clear();

                    var list = new List<Address>() {PortsRowFollowMe.FirstPort, PortsRowFollowMe.SecondPort};
                    dataHandler.InsertedPorts = list;
                    // Runs only for a non-null row, so clearing the selection leaves
                    // isValidPortCombination at its previous value.
                    CheckValid();
                }
                // Dependent pages are refreshed even when the selection is cleared to null.
                ReloadOtherPages();
            }
        }

        protected abstract void ReloadOtherPages();

        public WizardRingProtectionSelectPortCombinationVM(GuiWizard gWiz)
            : base(gWiz)
        {
            PossiblePortCombinations = new ObservableCollection<TwoPortsRowTag>();
            SelectedPossiblePortCombinations = new ObservableCollection<TwoPortsRowTag>();
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardRingProtectionPortCombinationPage", ModuleType.Wizard); }
        }

        /// <summary>
        /// All four conditions must hold: the name check passed, the port check passed, a row is
        /// chosen and the name is non-empty.
        /// </summary>
        public override bool IsValid()
        {
            if (!isValid || !isValidPortCombination )
                return false;

            if (PortsRowFollowMe == null || string.IsNullOrEmpty(ProtocolName))
                return false;

            return true;
        }

        public override string PageMessage()
        {
            if (isValidPortCombination)
                return string.Empty;

            return pageMessage;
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
            // Returns early once PageLoaded has marked this page as loaded, so revisiting the page
            // does not add the rows a second time.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;

            var dataHandler = CreateDataHandler();
            if (ItsGuiWizard.ModifyAction)
            {
                WCFWizardData wizardData;
                // On failure the page stays empty and IsValid stays false.
                if (!ItsGuiWizard.RetrieveData(out wizardData))
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "RetrieveData step failure");
                    return;
                }
                ItsGuiWizard.WizardData = wizardData;
                dataHandler.LoadWizardData(wizardData);

                // Goes through the setter, which writes the name back into a handler.
                ProtocolName = dataHandler.Name;

                // The stored name was accepted when it was entered, so the name check counts as
                // passed without asking the server.
                isValid = true;

                // Only a stored pair of exactly two ports is restored; otherwise no row is chosen
                // and IsValid stays false.
                if (dataHandler.InsertedPorts.Count == 2)
                {
                    Port p1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(dataHandler.InsertedPorts[0]);
                    Port p2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(dataHandler.InsertedPorts[1]);
                    var portsRow = new TwoPortsRowTag(p1, p2);
                    // In modify mode the setter only marks the combination as valid.
                    PortsRowFollowMe = portsRow;
                    PossiblePortCombinations.Add(portsRow);
                }
            }
            else
            {
                FillTable(dataHandler);
            }
        }

        public override void PageLoaded()
        {
            // Rebuilt to hold just the current row, so the grid's selection matches
            // PortsRowFollowMe.
            SelectedPossiblePortCombinations.Clear();
            SelectedPossiblePortCombinations.Add(PortsRowFollowMe);

            // Marking the page as loaded makes later LoadPage calls return early; the wait cursor
            // set by NextPage or PrevPage is cleared here.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true);
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        public override void PrevPage()
        {
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        public RelayCommand<ValidationEventArgs> ValidateCommand
        {
            get
            {
                // The command is created on first access and the same instance is reused
                // afterwards.
                return validateCommand
                       ?? (validateCommand = new RelayCommand<ValidationEventArgs>(CheckName));
            }
        }

        /// <summary>
        /// Asks the model whether the typed name is already in use. The name goes into a handler,
        /// the step is set to VerifyName with no load behavior, and the wizard's current data is
        /// sent. Only a protocolAlreadyExists error from the network configuration domain marks the
        /// name invalid; any other error is ignored and the name counts as valid. Null or empty
        /// input returns without changing isValid.
        /// </summary>
        private void CheckName(ValidationEventArgs e)
        {
            if (e.Value == null)
                return;

            if (string.IsNullOrEmpty(e.Value.ToString()))
                return;

            var dataHandler = CreateDataHandler();

            dataHandler.Name = e.Value.ToString();

            dataHandler.WizardData.WizardStep = (int)RingProtectionWizardStep.VerifyName;
            dataHandler.LoadBehavior = LoadBehavior.None;

            MethodResult mr;
            Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out mr);

            foreach (var error in mr.ErrorCodes)
            {
                if(error.SimpleCode == (Int32)NCErrorCode.protocolAlreadyExists && error.Domain == ErrorCode.ErrorDomain.NetworkConfiguration)
                {
                    e.SetError(error.ErrorText, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);

                    isValid = false;
                    return;
                }
            }

            e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
            isValid = true;
        }

        /// <summary>
        /// Requests port combinations with a handler's wizard data, stores the returned data in the
        /// wizard and loads it into the given handler, then adds one row per pair with each address
        /// resolved to a configured port. If the step fails, the table stays unchanged and no
        /// message is set.
        /// </summary>
        void FillTable(IRingProtectionDataHandler dataHandler)
        {
            MethodResult mr;
            var dataHandle = CreateDataHandler();
            dataHandle.WizardStep = RingProtectionWizardStep.GetAvailablePortCombinations;
            var data = Statics.ItsIModel.WizardStep(dataHandle.WizardData, out mr);
            if (!mr.Success)
            {
                return;
            }
                
            ItsGuiWizard.WizardData = data;
            
            dataHandler.LoadWizardData(data);

            foreach (var portCombination in dataHandler.AvailablePortCombinations)
            {
                Port p1 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portCombination.Item1);
                Port p2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portCombination.Item2);
                var portsRow = new TwoPortsRowTag(p1, p2);
                PossiblePortCombinations.Add(portsRow);
            }
        }

        void CheckValid()
        {
            var gWiz = ItsGuiWizard as BELROBEX.MRP.Wizard.GuiRingProtectionWizard;
            // False when the wizard is not a ring protection wizard; otherwise the
            // VerifyProtocolsOnPort step decides, and its message goes to pageMessage.
            isValidPortCombination = gWiz != null && gWiz.DoValidStep(RingProtectionWizardStep.VerifyProtocolsOnPort, out pageMessage, false);
        }

        protected abstract IRingProtectionDataHandler CreateDataHandler();
    }
}
