/*
 * Drives the wizard page where the user names an external LAN, picks its trunking mode and checks
 * the physical ports it should span. LoadPage builds the tree, name box and trunking combo once.
 * In modify mode it also fetches the existing configuration and fills those controls from it. Each
 * change handler wraps ItsGuiWizard.WizardData in a new ExternalLanWizardDataHandler and sets the
 * matching value through it. IsValid reads the ports back the same way to decide whether the user
 * may go on.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.WizardExternalLan;
using static BELROBEX.NetworkConfigurator.Layer2.ExternalLan;

namespace BELROBEX.Gui.WizardExternalLan
{
    public class WizardCreateLanPageViewModel : WizardBasePageViewModel
    {
        #region form
        public String WizardLabelLanName => GuiRD.GuiTranslation.Translate("WizardLabelName");
        public String WizardLabelTrunking => GuiRD.GuiTranslation.Translate("WizardLabelTrunking");
        public String WizardLabelLanSelect => GuiRD.GuiTranslation.Translate("WizardLabelLanSelect");


        /// <summary>
        /// Tree of configured nodes whose port checkboxes choose the LAN's ports; it is editable
        /// only when the wizard's element address has subtype ELAN.
        /// </summary>
        public ElementTreeViewControlViewModel TreeViewControlViewModel { get; private set; }

        public TextBoxControlViewModel LanName { get; private set; }
        public ContentSimpleVM ItsComboBoxControlViewModel { get; private set; }
        public NumericTextBoxControlViewModel TrunkingTextBoxControlViewModel { get; private set; }

        #endregion form

        /// <summary>
        /// The controls stay null until the first LoadPage, so IsValid, which reads LanName,
        /// expects LoadPage to have run.
        /// </summary>
        public WizardCreateLanPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            TreeViewControlViewModel = null;
            LanName = null;
            TrunkingTextBoxControlViewModel = null;
            ItsComboBoxControlViewModel = null;
        }

        /// <summary>
        /// Unhooks handlers only from controls that were created; any exception is logged instead
        /// of being rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                if (TrunkingTextBoxControlViewModel != null)
                {
                    TrunkingTextBoxControlViewModel.BaseRequestChange -= TextBoxControlViewModelRequestChange;
                }

                if (TreeViewControlViewModel != null)
                {
                    TreeViewControlViewModel.CheckedChanged -= TreeViewControlViewModelCheckedChanged;
                }

            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, ex.ToString());
            }
        }

        /// <summary>
        /// Modify and create runs share this page, and ModifyAction picks which title key is
        /// translated.
        /// </summary>
        public override string DisplayName
        {
            get
            {
                return ItsGuiWizard.ModifyAction ?
                     GuiRD.GuiTranslation.Translate("TitleWizardModifyPage") : GuiRD.GuiTranslation.Translate("TitleWizardCreatePage");

            }
        }

        // This page counts no content, so it is OK to proceed from here.
        public override Boolean IsSuccess()
        {
            return true;
        }

        // Check whether a lan name is given and ports are selected
        public override Boolean IsValid()
        {
            // The port list comes from the current wizard data, which the tree's CheckedChanged
            // handler keeps updated.
            var handler = new ExternalLanWizardDataHandler(ItsGuiWizard.WizardData);
            
            // if no lan name is given, one cannot proceed to next page
            if (LanName.TextValue.Equals(String.Empty)) return false;

            // if no physical ports are selected, one cannot proceed to next page
            return (handler.InsertedPorts.Count != 0);
        }

        public override Boolean IsPreviousPageValid()
        {
            return true;
        }

        public override void LoadPage( )
        {
            // This handler is built from the wizard type's name rather than the current data.
            // Every load stores the wizard's element address as the created LAN.
            var handler = new ExternalLanWizardDataHandler(typeof(ExternalLanWizard).Name );
            var wizardData = handler.WizardData;
            handler.CreatedExternalLan = ItsGuiWizard.ElementAddress;

            // The Loaded guard builds the controls and subscribes the handlers once, so coming
            // back to this page keeps the earlier selections.
            if (!Loaded)
            {
                Loaded = true;
                TreeViewControlViewModel = new ElementTreeViewControlViewModel(false, null);
                TreeViewControlViewModel.TreeViewLoadChildrenHandler = new TreeViewHandler(ItsGuiWizard);
                // For an address subtype other than ELAN, the tree and the name box (see below)
                // are disabled.
                TreeViewControlViewModel.IsEnabled = (ItsGuiWizard.ElementAddress.AddressSubtype == AddressSubtypes.ELAN);
                TreeViewControlViewModel.AddElements<IElement>(GUIModel.Statics.ItsIModel.GetConfiguredNodes());
                TreeViewControlViewModel.SetCheckboxVisibility(true);
                TreeViewControlViewModel.CheckedChanged += TreeViewControlViewModelCheckedChanged;
                LanName = new TextBoxControlViewModel(true);
                LanName.ContentIsEnabled = (ItsGuiWizard.ElementAddress.AddressSubtype == AddressSubtypes.ELAN);
                LanName.BaseRequestChange += TextBoxControlViewModelRequestChange;
                // The combo starts from the handler's current AcceptableFrameTypes.
                ItsComboBoxControlViewModel = new ContentSimpleVM(new GuiExtLanTrunking(handler.AcceptableFrameTypes));
                ItsComboBoxControlViewModel.BaseRequestChange += ContentControlViewModelBaseRequestChange;
            }

            // The existing configuration is fetched once per wizard run. WizardDataFetched is set
            // only on success, so a failed fetch is retried on the next load.
            if (ItsGuiWizard.ModifyAction && (!ItsGuiWizard.WizardDataFetched))
            {
                // Selecting this step makes WizardStep return the stored configuration of the LAN.
                handler.ExternalLanWizardStepSelection = ExternalLanWizardDataHandler.ExternalLanWizardStep.getExternalLanConfiguration;

                MethodResult methodResult;
                var step3View = GUIModel.Statics.ItsIModel.WizardStep( handler.WizardData , out methodResult);
                // On failure the error code and its translation are logged, and the controls keep
                // their current values.
                if (!methodResult.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult.ToString() + GuiRD.GuiTranslation.Translate(methodResult.ToString()));
                }
                else
                {
                    // Replacing the wizard data means every later handler reads and writes the
                    // fetched configuration.
                    ItsGuiWizard.WizardData = step3View;
                    var step3Handler = new ExternalLanWizardDataHandler(ItsGuiWizard.WizardData);
                    // For each port already in the LAN, the top-level node whose ItemName equals
                    // the port's parent address text reloads its children. A port whose parent
                    // matches no node is skipped.
                    foreach (var address in step3Handler.InsertedPorts)
                    {
                        foreach (TreeViewItemViewModel node in TreeViewControlViewModel.TreeViewElements)
                        {
                            if (node.ItemName == address.ParentAddress.ToString())
                            {
                                node.RefreshChildren();
                            }
                        }
                    }
                    // The stored TrunkingMode is turned into the combo's item index, the reverse
                    // of the conversion in ContentControlViewModelBaseRequestChange.
                    ItsComboBoxControlViewModel.ItsContent.IntValue = ItsComboBoxControlViewModel.BaseContent.TranslateEnumValueToIndex((int)step3Handler.AcceptableFrameTypes);
                    LanName.StringValue = step3Handler.ExternalLanName;
                    ItsGuiWizard.WizardDataFetched = true;
                }
            }
        }

        public override void PageLoaded()
        {
            // Clears the wait cursor that NextPage or PrevPage set on the page before.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            // The wait cursor stays until the next page's PageLoaded clears it.
            Mouse.OverrideCursor = Cursors.Wait;
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }


        /// <summary>
        /// Every change of the name text is copied into the wizard data; senders of other types are
        /// ignored.
        /// </summary>
        private void TextBoxControlViewModelRequestChange(Object sender, EventArgs e)
        {
            var textBoxControlViewModel = sender as TextBoxControlViewModel;
            if (textBoxControlViewModel != null)
            {
                var handler = new ExternalLanWizardDataHandler(ItsGuiWizard.WizardData);
                handler.ExternalLanName = textBoxControlViewModel.TextValue;
            }
        }

        /// <summary>
        /// Turns the selected combo index back into a TrunkingMode and stores it, but only when the
        /// combo holds GuiExtLanTrunking content.
        /// </summary>
        private void ContentControlViewModelBaseRequestChange(Object sender, EventArgs e)
        {
            var contentControlViewModel= sender as ContentSimpleVM;
            if (contentControlViewModel != null)
            {
                var handler = new ExternalLanWizardDataHandler(ItsGuiWizard.WizardData);
                var guiBaseContent = contentControlViewModel.BaseContent;
                if (guiBaseContent.GetType() == typeof(GuiExtLanTrunking))
                {
                    var trunkingMode = guiBaseContent.TranslateEnumIndexToValue(contentControlViewModel.ItsContent.IntValue);
                    handler.AcceptableFrameTypes = (TrunkingMode)trunkingMode;
                }
            }
        }


        /// <summary>
        /// Keeps the inserted port list in step with the checkboxes, and only items whose element
        /// is a port count. A checked port is added only if absent and an unchecked one removed
        /// only if present, so repeated events add no duplicates. Any other checkbox state leaves
        /// the list unchanged.
        /// </summary>
        private void TreeViewControlViewModelCheckedChanged(Object sender, EventArgs e)
        {
            var tv = sender as ElementTreeViewItemViewModel;
            if (tv == null) return;

            var port = tv.Element as GUIModel.Port;
            if (port == null) return;

            var handler = new ExternalLanWizardDataHandler(ItsGuiWizard.WizardData);
            if (!handler.InsertedPorts.Contains(port.ElementAddress) && tv.CheckboxChecked == EnumCheckBox.Checked)
                handler.InsertPort(port.ElementAddress);
            if (handler.InsertedPorts.Contains(port.ElementAddress) && tv.CheckboxChecked == EnumCheckBox.NotChecked)
                handler.RemovePort(port.ElementAddress);
        }
    }
}
