/*
 * Backs the wizard page where the user ticks the VRFs to run IGMP on. LoadPage works only while
 * the wizard marks this page's content as not loaded. In modify mode it first fetches the existing
 * IGMP instance into the wizard data, then asks the model for the available VRFs. It builds one
 * checkable row for each VRF and pre-ticks the ones already selected. Each tick goes through
 * SelectVrfCommand, which adds the VRF to or removes it from the wizard data. The page is valid
 * whenever at least one VRF is selected.
 */
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Wizard;
using System.ComponentModel;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.Gui.WizardIgmp
{
    public class WizardSelectVrfsPageViewModel : WizardIgmpPageViewModel
    {
        private bool isValid = false;
 
        public ObservableCollection<IgmpVrfSelectRowTag> VrfElements { get; }

        public WizardSelectVrfsPageViewModel(GuiWizard gWiz) : base(gWiz)
        {
            VrfElements = new ObservableCollection<IgmpVrfSelectRowTag>();
        }

        protected override void OnDispose()
        {
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardIgmpSelectVrfPage");
            }
        }

        public override bool IsSuccess()
        {
            return true;
        }

        public override bool IsValid()
        {
            return isValid;
        }

        /// <summary>
        /// Going back is allowed only when creating an instance, not when modifying an existing
        /// one.
        /// </summary>
        public override bool IsPreviousPageValid()
        {
            return !ItsGuiWizard.ModifyAction;
        }

        public override void LoadPage()
        {
            // The loaded flag is stored per page number in the wizard. PageLoaded sets it and the
            // service page clears it, so choosing a different service makes this method run again.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name)))
            {
                return;
            }
  
            if (ItsGuiWizard.ModifyAction)
            {
                MethodResult startResult;
                // A fresh handler keyed by the IGMP wizard type name carries the modify request
                // for the element address being edited.
                IIgmpDataHandler handler = GetWizardDataHandler(typeof(IGMPWizard).Name);
                handler.ModifyMode = true;
                handler.WizardStep = IgmpWizardStep.RetreiveIgmp;
                handler.CreatedProtocol = ItsGuiWizard.ElementAddress;
                WCFWizardData modifyIgmpData = Statics.ItsIModel.WizardStep(handler.WizardData, out startResult);
                // On failure the error is logged and the method stops; the rows and isValid keep
                // their earlier values.
                if (!startResult.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, startResult.ToString() + GuiTranslation.Translate(startResult.ToString()));
                    return;
                }
                // after the wizard started in modify mode, we have to save returned data in ItsGuiWizard
                ItsGuiWizard.WizardData = modifyIgmpData;
            }

            // Works on the wizard data as it stands now, which in modify mode is the data just
            // retrieved.
            IIgmpDataHandler tempHandler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            tempHandler.WizardStep = IgmpWizardStep.RetrieveAvailableVrfs;

            MethodResult result;
            WCFWizardData data = Statics.ItsIModel.WizardStep(tempHandler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));
                return;
            }
            // The reply replaces the wizard's data, and the handler reloads it so that
            // AvailableVRFs and SelectedVRFs reflect the reply.
            ItsGuiWizard.WizardData = data;
            tempHandler.LoadWizardData(data);
            // Get retrieved available IGMP VRFs
            List<Address> availableVRFs = tempHandler.AvailableVRFs;
            // Sort VRFs by name
            availableVRFs.Sort(Statics.ElementAddressCompare);
            
            //Populate Grid
            VrfElements.Clear();
            foreach (var availableVrf in availableVRFs)
            {
                var element = Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Protocol>(availableVrf);
                // Rows are built from the protocol element the model returns for each address,
                // with no null check.
                var tag = new IgmpVrfSelectRowTag(element, null, true);

                // Pre-ticks rows whose address is already among the selected VRFs, for example
                // those of an instance being modified.
                tag.ElementSelected = tempHandler.SelectedVRFs.Contains(availableVrf);
                // All rows share the single lazily created command instance.
                tag.SelectCommand = SelectVrfCommand;
                tag.UpdateElementDisplayName();
                VrfElements.Add(tag);
            }

            // Validity follows the loaded selection, so with no selected VRF the page is invalid.
            isValid = tempHandler.SelectedVRFs.Count > 0;
        }

        public override void PageLoaded()
        {
            // Marks this page's content as loaded, so later calls to LoadPage return at once until
            // the service page clears the flag.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(this.GetType().Name), true);
            // wait cursor cleared
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // show wait cursor
            Mouse.OverrideCursor = Cursors.Wait;
        }

        private ICommand selectVrfCommand;

        public ICommand SelectVrfCommand
        {
            get
            {
                // Created on first access and reused afterwards.
                return selectVrfCommand ?? (selectVrfCommand = new RelayCommand<object>(param => this.SelectVrf(param)));
            }
        }

        private void SelectVrf(object param)
        {
            // Anything that is not an ElementRowTag with an element is ignored, and validity is
            // left unchanged.
            var tag = param as ElementRowTag;
            if (tag == null || tag.ItsElement == null)
            {
                return;
            }

            var handler = GetWizardDataHandler(ItsGuiWizard.WizardData);
            // The row's current ElementSelected value decides the action: true adds the address,
            // and false or any other value removes it.
            if (tag.ElementSelected == true)
            {
                handler.AddSelectedVRF(tag.ItsElement.ElementAddress);
            }
            else
            {
                handler.RemoveSelectedVRF(tag.ItsElement.ElementAddress);
            }
            // Validity is recomputed from the handler's list after every change.
            if (handler.SelectedVRFs.Count == 0)
            {
                isValid = false;
            }
            else isValid = true;
        }
    }
}
