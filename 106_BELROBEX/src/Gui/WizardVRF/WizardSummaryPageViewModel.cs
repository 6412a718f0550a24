/*
 * Lists the chosen VLANs and router ports of the VRF wizard with their settings and submits the
 * instance. LoadPage rebuilds L3EntriesElements from the inserted VLANs and router ports in the
 * wizard data and reads the instance name. NextPage runs the createVrfInstance or
 * modifyVrfInstance step, reports errors or warnings in a message box and saves the returned
 * wizard data when the step succeeds. IsValid and IsSuccess pass the outcome to the wizard.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.VRFWizard;

namespace BELROBEX.Gui.WizardVRF
{
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        #region Fields

         /// <summary>
         /// Set true on each LoadPage and cleared when the submit step fails, so after a failure
         /// the page stays invalid until it is loaded again.
         /// </summary>
         private bool isValid;
        private bool success;
       
        #endregion

        #region Properties

        /// <summary>
        /// Entries shown in the summary table
        /// </summary>
        public ObservableCollection<VrfRowTag> L3EntriesElements { get; private set; }

        public string VrfName { get; set; }

        #endregion

        #region Constructor

        /// <summary>Class constructor</summary>
        /// <param name="gWiz">the parent wizard</param>
        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            L3EntriesElements = new ObservableCollection<VrfRowTag>();
        }

        #endregion

        #region WizardBasePageViewModel Members

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardSummaryPage"); }
        }


        public override bool IsValid()
        {
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        /// <summary>
        /// Show if exit of wizard page was sucessfull.
        /// </summary>
        /// <returns></returns>
        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            isValid = true;
            // Cleared first so that loading the page again does not duplicate rows.
            L3EntriesElements.Clear();
          
            VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);

            foreach (Address address in wizardModel.InsertedVirtualLans)
            {
                GUIModel.Service service = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Service>(address);
                if (service != null)
                {
                    // Each VLAN row pairs the resolved service with its settings, looked up under
                    // the same address; addresses the model cannot resolve are left out.
                    VrfRowTag rowTag = new VrfRowTag(service,
                                                 wizardModel.VirtualLanSettings[address],
                                                 null);

                    L3EntriesElements.Add(rowTag);
                }
            }

            foreach (Address address in wizardModel.InsertedRouterPorts)
            {
                // Router ports are resolved as plain IElement, and their settings come from
                // RouterPortSettings under the same address.
                IElement routerPort = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(address);
                if (routerPort != null)
                {
                    VrfRowTag rowTag = new VrfRowTag(routerPort,
                                                wizardModel.RouterPortSettings[address],
                                                null);

                    L3EntriesElements.Add(rowTag);
                }
            }

            VrfName = wizardModel.InstanceName;
        }

        public override void NextPage()
        {
            // Mouse cursor
            using (new OverrideCursor(Cursors.Wait))
            {
                success = false;
                VrfDataHandler wizardModel = new VrfDataHandler(ItsGuiWizard.WizardData);

                // The wizard's ModifyAction flag picks the step: modifyVrfInstance for an existing
                // instance, createVrfInstance otherwise.
                wizardModel.WizardStep = (ItsGuiWizard.ModifyAction) ?
                    VrfDataHandler.VrfWizardStep.modifyVrfInstance : VrfDataHandler.VrfWizardStep.createVrfInstance;

                wizardModel.LoadBehavior = LoadBehavior.None;

                MethodResult methodResult;
                WCFWizardData divaWizardData = Statics.ItsIModel.WizardStep(wizardModel.WizardData, out methodResult);
                // The box also appears on warnings, yet a step with Success true still counts as
                // success below. Example: Success true with HasWarnings true shows the warning
                // texts, then saves the data and sets success.
                if (!methodResult.Success || methodResult.HasWarnings)
                {
                    // show an error message
                    DXMessageBox.Show(string.Join(Environment.NewLine, methodResult.ErrorCodes.Select(
                            e => GuiTranslation.Translate(e.ErrorText))),
                            String.Format("{0} {1} {2}", GuiTranslation.Translate(ItsGuiWizard.WizardName),
                                GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate"),
                                GuiTranslation.Translate("TitleActionResultFailed")), 
                                MessageBoxButton.OK, MessageBoxImage.Error);
                }

                if (methodResult.Success)
                {
                    // save Wizard data
                    ItsGuiWizard.WizardData = divaWizardData;
                    success = true;
                }
                else
                {
                    isValid = false;
                    success = false;
                }
            }
        }

        public override void PrevPage()
        {
            // PageLoaded resets the cursor once the target page is shown.
            Mouse.OverrideCursor = Cursors.Wait;  //wait cursor while switching pages
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;  //restoring cursor to normal
        }

        #endregion
    }
}
