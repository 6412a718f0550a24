/*
 * VLAN/service page of the RGERP wizard, which adds a ring id to the shared ring-protection page.
 * Whenever the ring id is set, it is written to the wizard data through a new RGERPDataHandler. It
 * is validated through a command that asks the model to verify it, and the result is combined with
 * the base checks in IsValid. LoadPage runs its body once per load cycle, taking the stored ring
 * id on modify and 0 otherwise.
 */
using System;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Wizard;
using DevExpress.Xpf.Editors;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.MRP
{
    public class WizardRGERPSelectVLANServiceVM : WizardRingProtectionSelectVLANServiceVM
    {
        private int ringId;
        /// <summary>
        /// Set by ValidateRingId and reset to true in LoadPage; gates IsValid.
        /// </summary>
        private bool isRingIdValid;
        private string invalidRingIdResult;
        private RelayCommand<ValidationEventArgs> validateRingIdCommand;

        /// <summary>
        /// Published bounds 0 and 31; CheckRingId itself does not compare against them.
        /// </summary>
        public static int MinRingId
        {
            get { return 0;}
        }

        public static int MaxRingId
        {
            get { return 31;}
        }

        public int RingId
        {
            get { return ringId; }
            // Besides notifying, the setter writes the value into a new RGERPDataHandler over the
            // current wizard data. Nothing is written if the handler does not implement
            // IRGERPDataHandler.
            set
            {
                ringId = value;
                OnPropertyChanged("RingId");

                var dataHandler = CreateDataHandler() as IRGERPDataHandler;
                if (dataHandler != null)
                {
                    dataHandler.RingId = value;
                }
            }
        }

        public string InvalidRingIdResult
        {
            // While isRingIdValid is true, the getter returns the translated out-of-range tooltip;
            // otherwise it returns the text that CheckRingId stored from the model's error.
            get
            {
                if (isRingIdValid)
                    return GuiTranslation.Translate("RGERPRingIdOutOfRangeErrorTooltip", ModuleType.Wizard);

                return invalidRingIdResult;
            }
            set
            {
                invalidRingIdResult = value;
            }
        }

        public override string RingProtectionServiceRequirementsTooltip
        {
            get { return GuiTranslation.Translate("RGERPServiceRequirementToolTip", ModuleType.Wizard);}
        }

        public WizardRGERPSelectVLANServiceVM (GuiWizard gWiz)
            : base(gWiz)
        {
            // Setting through the property also writes 0 into the wizard data at construction.
            RingId = 0;
        }

        public override void LoadPage()
        {
            // Returns early when the page content is marked loaded, so revisiting keeps the
            // current ring id. The RGERP port page clears that mark to force a reload.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
                return;

            base.LoadPage();
            var dataHandler = CreateDataHandler() as IRGERPDataHandler;
            if (dataHandler != null && ItsGuiWizard.ModifyAction)
            {
                RingId = dataHandler.RingId;
            }
            else
            {
                RingId = 0;
            }

            // The loaded ring id is treated as valid until the editor validates it.
            isRingIdValid = true;
        }

        public override bool IsValid()
        {
            return base.IsValid() && isRingIdValid;
        }

        public RelayCommand<ValidationEventArgs> ValidateRingIdCommand
        {
            get
            {
                // Created on first access and cached for later reads.
                return validateRingIdCommand ?? (validateRingIdCommand = new RelayCommand<ValidationEventArgs>(ValidateRingId));
            }
        }

        private void ValidateRingId(ValidationEventArgs e)
        {
            // Null values, and validation on a page that is not current, leave the error state and
            // isRingIdValid unchanged.
            if (e.Value == null || !IsCurrentPage) { return; }

            // Convert.ToInt32 accepts the editor value in any convertible form; for example, the
            // string "5" becomes 5.
            var ringId = Convert.ToInt32(e.Value);
            isRingIdValid = CheckRingId(ringId);

            if (isRingIdValid)
            {
                e.SetError(String.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
            }
            else
            {
                e.SetError(InvalidRingIdResult, DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);
            }
        }

        /// <summary>
        /// Writes the candidate id and the VerifyRingId step into the wizard data, then runs that
        /// step in the model. The first error in the NetworkConfiguration domain becomes
        /// InvalidRingIdResult and fails the check. Errors from other domains are ignored; with
        /// none, the message is cleared and the id is accepted. The wizard data returned by the
        /// step is not kept.
        /// </summary>
        private bool CheckRingId(int ringId)
        {
            var dataHandler = CreateDataHandler() as IRGERPDataHandler;
            // Without an RGERP handler, the id is rejected.
            if (dataHandler == null)
            {
                return false;
            }

            dataHandler.RingId = ringId;
            dataHandler.WizardStep = RingProtectionWizardStep.VerifyRingId;

            MethodResult iModelResult;
            Statics.ItsIModel.WizardStep(dataHandler.WizardData, out iModelResult);

            foreach (var errorCode in iModelResult.ErrorCodes)
            {
                if(errorCode.Domain != ErrorCode.ErrorDomain.NetworkConfiguration)
                    continue;
       
                InvalidRingIdResult = errorCode.ErrorText;
                return false;
            }

            InvalidRingIdResult = string.Empty;
            return true;
        }

        protected override IRingProtectionDataHandler CreateDataHandler ()
        {
            return new RGERPDataHandler (ItsGuiWizard.WizardData);
        }
    }
}
