/*
 * Introductory page of the MAC ACL wizard. It is always valid and successful and always allows
 * going back. Its only work is in NextPage, which asks the model for the VLANs that the VLAN page
 * lists.
 */
using System.Windows.Input;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardAcl
{
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardInfoPage"); }
        }

        public override bool IsValid()
        {
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Load, preload XML page
        /// </summary>
        public override void LoadPage()
        {
        }

        /// <summary>
        /// Load, preload XML page complete
        /// </summary>
        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // The wait cursor stays until a later page's PageLoaded sets Mouse.OverrideCursor back
            // to null.
            Mouse.OverrideCursor = Cursors.Wait;

            MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

            dataHandler.WizardStep = MACACLWizardStep.GetAvailableVLANsStep;

            MethodResult mr;

            // Runs the GetAvailableVLANsStep step on the current wizard data. Only a successful
            // result replaces ItsGuiWizard.WizardData, so on failure the old data stays and
            // nothing is logged.
            WCFWizardData newXmlData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr);

            if (mr.Success)
            {
                ItsGuiWizard.WizardData = newXmlData;
            }
        }
    }
}
