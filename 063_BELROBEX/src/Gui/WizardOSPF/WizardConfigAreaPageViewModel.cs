/*
 * Drives the OSPF wizard page where the user names an area, enters its area number, picks
 * backbone, stub or totally stub, and sets RFC 1583 compatibility. LoadPage fills the fields once
 * per wizard run. In modify mode it asks the model to retrieve the existing OSPF data and locks
 * the type and number; otherwise it defaults to a backbone area numbered 0.0.0.0. Every setter
 * that affects validity reruns CheckValid, which caches the result that IsValid returns and shows
 * a translated error. NextPage copies the fields back into the wizard data through a fresh OSPF
 * data handler.
 */
using BELROBEX.NetworkConfigurator.OSPF;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardOSPF
{
    using GuiRD;
    using BELROBEX.Common;
    using System;
    using System.Windows;
    using System.Windows.Input;
    using GalaSoft.MvvmLight.Command;
    using BELROBEX.NetworkConfigurator;

    public class WizardConfigAreaPageViewModel : WizardOspfPageViewModel
    {
        private string areaName = string.Empty;
        private string areaNumber = String.Empty;
        private bool areaNumberEnabled = true;
        private bool areaCompRFC = true;
        /// <summary>
        /// Starts true, but the constructor sets it false, so no error shows until CheckValid
        /// reports one.
        /// </summary>
        private bool showError = true;
        private string errorText = string.Empty;
        private bool backBoneTypeChecked;
        private bool stubTypeChecked;
        private bool totallyStubTypeChecked;
        private bool modifyAction;
        /// <summary>
        /// Cached result of CheckValid, returned by IsValid. It stays false until a setter that
        /// calls CheckValid has run.
        /// </summary>
        private bool isValid;

        public bool AreaCompRFC
        {
            get
            {
                return areaCompRFC;
            }
            set
            {
                // Skipping unchanged values keeps PropertyChanged and CheckValid from firing when
                // a binding writes back the same value.
                if (value == areaCompRFC)
                {
                    return;
                }

                areaCompRFC = value;

                this.OnPropertyChanged("AreaCompRFC");
                CheckValid();
            }
        }

        public string ErrorText
        {
            get
            {
                return errorText;
            }
            set
            {
                if (value == errorText)
                {
                    return;
                }

                errorText = value;

                this.OnPropertyChanged("ErrorText");
            }
        }

        public bool ShowError
        {
            get
            {
                return showError;
            }
            set
            {
                if (value == showError)
                {
                    return;
                }

                showError = value;
                this.OnPropertyChanged("ShowError");
            }
        }
        public bool AreaNumberEnabled
        {
            get
            {
                return areaNumberEnabled;
            }
            set
            {
                if (value == areaNumberEnabled)
                {
                    return;
                }

                areaNumberEnabled = value;

                this.OnPropertyChanged("AreaNumberEnabled");
            }
        }

        public string AreaName
        {
            get
            {
                return areaName;
            }
            set
            {
                if (value == areaName)
                {
                    return;
                }

                areaName = value;

                this.OnPropertyChanged("AreaName");
                CheckValid();
            }
        }

        public string AreaNumber
        {
            get
            {
                return areaNumber;
            }
            set
            {
                if (value == areaNumber)
                {
                    return;
                }

                areaNumber = value;

                this.OnPropertyChanged("AreaNumber");
                CheckValid();
            }
        }

        public bool ModifyAction
        {
            get
            {
                return modifyAction;
            }
            set
            {
                if (value == modifyAction)
                {
                    return;
                }

                modifyAction = value;

                this.OnPropertyChanged("ModifyAction");
            }
        }

        public bool BackBoneTypeChecked
        {
            get
            {
                return backBoneTypeChecked;
            }
            set
            {
                if (value == backBoneTypeChecked)
                {
                    return;
                }

                if (value == true)
                {
                    UpdateSelection(AreaTypeSelection.eBackBone);
                }

                backBoneTypeChecked = value;

                this.OnPropertyChanged("BackBoneTypeChecked");
                CheckValid();
            }
        }

        public bool StubTypeChecked
        {
            get
            {
                return stubTypeChecked;
            }
            set
            {
                if (value == stubTypeChecked)
                {
                    return;
                }

                if (value == true)
                {
                    UpdateSelection(AreaTypeSelection.eStub);
                }

                stubTypeChecked = value;

                this.OnPropertyChanged("StubTypeChecked");
                CheckValid();
            }
        }

        public bool TotallyStubTypeChecked
        {
            get
            {
                return totallyStubTypeChecked;
            }
            set
            {
                if (value == totallyStubTypeChecked)
                {
                    return;
                }

                if (value == true)
                {
                    UpdateSelection(AreaTypeSelection.eTotallyStub);
                }

                totallyStubTypeChecked = value;

                this.OnPropertyChanged("TotallyStubTypeChecked");
                CheckValid();
            }
        }

        /// <summary>
        /// Set only in LoadPage, and they raise no PropertyChanged event.
        /// </summary>
        public bool BackBoneTypeEnabled { get; private set; }
        public bool StubTypeEnabled { get; private set; }
        public bool TotallyStubTypeEnabled { get; private set; }

        public WizardConfigAreaPageViewModel(GuiRD.GuiWizard gWiz)
            : base(gWiz)
        {
            // Hides the error area that the field initializer had turned on.
            ShowError = false;
            ErrorText = string.Empty;
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get
            {
                // The wizard-level modify flag chooses between the modify title and the
                // area-creation title.
                if (this.ItsGuiWizard.ModifyAction)
                {
                    return GuiRD.GuiTranslation.Translate("TitleWizardModifyPage");
                }
                return GuiRD.GuiTranslation.Translate("TitleOSPFWizardAreaConfigurationPage");
            }
        }

        /// <summary>
        /// This page has no result of its own to check, so it always reports success.
        /// </summary>
        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            return this.isValid;
        }

        /// <summary>
        /// Recomputes isValid from the current fields. An empty name or number fails without
        /// touching the error text, so an earlier message stays visible.
        /// </summary>
        private void CheckValid()
        {
            if (string.IsNullOrEmpty(AreaName))
            {
                this.isValid = false;
                return;
            }

            if (string.IsNullOrEmpty(AreaNumber))
            {
                this.isValid = false;
                return;
            }

            if ((!modifyAction) && (!BackBoneTypeChecked) && (AreaNumber == "0.0.0.0"))
            {
                SetError("AreaNumberNotAllowed");
                this.isValid = false;
                return;
            }

            // Creating a backbone fails when the current autonomous system is already listed in
            // AutonomousSystemsWithBackbone.
            if ((!modifyAction) && BackBoneTypeChecked && (AreaNumber == "0.0.0.0"))
            {
                BELROBEX.NetworkConfigurator.Wizard.IOSPFDataHandler wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
                if (wizardDataHandler.AutonomousSystemsWithBackbone.Contains(wizardDataHandler.AutonomousSystem))
                {
                    SetError("GuiErrorCodeOSPFAlreadyBackBoneInAS");
                    this.isValid = false;
                    return;
                }
            }
            else
            {
                // Every other case, including modify mode and a backbone with another number,
                // reaches this branch. The used-number check below applies only when creating.
                BELROBEX.NetworkConfigurator.Wizard.IOSPFDataHandler wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
                if ((!modifyAction) && wizardDataHandler.UsedAreaNumbers.ContainsKey(wizardDataHandler.AutonomousSystem) &&
                    wizardDataHandler.UsedAreaNumbers[wizardDataHandler.AutonomousSystem].Contains(AreaNumber))
                {
                    SetError("GuiErrorCodeOSPFAreaNumberAlreadyUsed");
                    this.isValid = false;
                    return;
                }
            }

            // Success hides the error and clears its text.
            SetError(string.Empty);
            this.isValid = true;
        }

        public override bool IsPreviousPageValid()
        {
            // In modify mode the wizard can't go back from this page.
            if (ItsGuiWizard.ModifyAction)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns early once PageLoaded has marked this page, so revisiting it keeps the user's
        /// edits instead of reloading defaults.
        /// </summary>
        public override void LoadPage()
        {
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }

            MethodResult result = new MethodResult(MethodResult.OK);

            BELROBEX.NetworkConfigurator.Wizard.IOSPFDataHandler wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            
            // ModifyAction is set before any other field, so the CheckValid calls made by the
            // setters below already know whether the create-only checks apply.
            ModifyAction = false;

            if (ItsGuiWizard.ModifyAction)
            {
                ModifyAction = true;
                // Before the model round trip, the handler is given the element address of the
                // protocol to fetch and the retrieval step.
                wizardDataHandler.CreatedProtocol = ItsGuiWizard.ElementAddress;
                wizardDataHandler.WizardStep = OSPFWizardStep.RetreiveOSPF;
                WCFWizardData wizardData = BELROBEX.GUIModel.Statics.ItsIModel.WizardStep(wizardDataHandler.WizardData, out result);
                // On failure the error is logged and the method returns, so the fields keep their
                // current values and AreaCompRFC isn't loaded.
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiRD.GuiTranslation.Translate(result.ToString()));
                    return;
                }
                // The model returns new wizard data, so the handler is rebuilt over it to read the
                // retrieved values.
                ItsGuiWizard.WizardData = wizardData;
                wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);

                AreaName = wizardDataHandler.Name;

                if (wizardDataHandler.AreaNo == "0.0.0.0")
                {
                    BackBoneTypeChecked = true;
                }
                else if (wizardDataHandler.AreaSummarize)
                {
                    StubTypeChecked = true;
                }
                else
                {
                    TotallyStubTypeChecked = true;
                }
                // Assigned after the type flag, because choosing stub or totally stub through
                // UpdateSelection empties AreaNumber.
                AreaNumber = wizardDataHandler.AreaNo;
                // In modify mode only the name and RFC compatibility stay editable.
                BackBoneTypeEnabled = false;
                StubTypeEnabled = false;
                TotallyStubTypeEnabled = false;
                AreaNumberEnabled = false;
            }
            else
            {
                BackBoneTypeEnabled = true;
                StubTypeEnabled = true;
                TotallyStubTypeEnabled = true;

                BackBoneTypeChecked = true;
                AreaName = string.Empty;
                AreaNumber = "0.0.0.0";
            }
            // Loaded in both modes; in modify mode it comes from the retrieved data.
            AreaCompRFC = wizardDataHandler.RFC1583Compatible;
        }

        public override void PageLoaded()
        {
            // Marking the page loaded makes later LoadPage calls return early. Resetting the
            // cursor ends the wait cursor that NextPage methods set.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            System.Windows.Input.Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            BELROBEX.NetworkConfigurator.Wizard.IOSPFDataHandler wizardDataHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);

            wizardDataHandler.Name = AreaName;
            wizardDataHandler.RFC1583Compatible = AreaCompRFC;
            wizardDataHandler.AreaNo = AreaNumber;
            // Only totally stub writes AreaSummarize false; backbone and stub both write true.
            if (TotallyStubTypeChecked)
            {
                wizardDataHandler.AreaSummarize = false;
            }
            else
            {
                wizardDataHandler.AreaSummarize = true;
            }
            // The wait cursor stays until the next page's PageLoaded resets it.
            System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
        }

        private void SetError(string error)
        {
            // An empty key hides the error, but the key is still passed through the error-code
            // translation.
            ShowError = !string.IsNullOrEmpty(error);
            ErrorText = GuiRD.GuiTranslation.Translate(error, ModuleType.ErrorCodes);
        }

        private void UpdateSelection(AreaTypeSelection selection)
        {
            switch (selection)
            {
                case AreaTypeSelection.eBackBone:
                {
                    AreaNumber = "0.0.0.0";
                    AreaNumberEnabled = false;
                    break;
                }
                case AreaTypeSelection.eStub:
                case AreaTypeSelection.eTotallyStub:
                {
                    AreaNumber = string.Empty;
                    AreaNumberEnabled = true;
                    break;
                }
                default:
                {
                    break;
                }
            }
        }
    }
}
