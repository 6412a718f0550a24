/*
 * Node and port page of the MAC ACL wizard, where the user picks a node in a combo box, ticks
 * which of its ports have the ACL enabled and edits the node's MAC address list. Each handler
 * wraps the current ItsGuiWizard.WizardData in a new MACACLDataHandler, changes it or steps it
 * through Statics.ItsIModel.WizardStep, and stores the result back, so the wizard data is the
 * state shared with the other pages. LoadPage fetches nodes and ports once per WizardDataFetched
 * flag, in either create or modify mode. Node changes, port ticks and page moves all pass through
 * CheckMacAddresses, which saves the MAC text and refreshes the allowed MAC count that IsValid
 * depends on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.MACACL;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.Gui.WizardAcl
{
    public class WizardSelectNodePageViewModel : WizardBasePageViewModel
    {
        #region local members

        /// <summary>
        /// Combo box of node address strings; its BaseRequestChange event drives switching to
        /// another node.
        /// </summary>
        private ComboBoxControlViewModel nodeComboBoxControlViewModel;
        private ListViewControlViewModel portListViewControlViewModel;
        /// <summary>
        /// MAC address text box of the selected node. Its ValidateResult decides IsValid and
        /// IsSuccess, and CheckMacAddresses sets its allowed count.
        /// </summary>
        private BaseXContentControl macControlViewModel;

        /// <summary>
        /// Node whose MAC list is in the text box. SetMacAddresses writes the text back under this
        /// address, so it must only change after the old text has been saved.
        /// </summary>
        private Address nodeSelected;
        private int selectedComboBoxItem;

        #endregion local members

        #region public members

        public string WizardLabelNodeSelect
        {
            get
            {
                return GuiTranslation.Translate("WizardLabelNodeSelect");
            }
        }

        public ComboBoxControlViewModel NodeComboBoxViewControlViewModel
        {
            get
            {
                return nodeComboBoxControlViewModel;
            }
        }

        public string WizardLabelPortSelect
        {
            get
            {
                return GuiTranslation.Translate("WizardLabelPortSelect");
            }
        }

        public ListViewControlViewModel PortListViewControlViewModel
        {
            get
            {
                return portListViewControlViewModel;
            }
        }

        public BaseXContentControl ItsMacControlViewModel
        {
            get
            {
                return macControlViewModel;
            }
        }

        public string WizardLabelMacList
        {
            get
            {
                return GuiTranslation.Translate("WizardLabelMacList");
            }
        }

        #endregion public members

        /// <summary>
        /// Set to false in modify mode, so IsPreviousPageValid then blocks going back.
        /// </summary>
        private bool previousPageValid = true;

        public WizardSelectNodePageViewModel(GuiWizard gWiz)
           : base(gWiz)
        {
        }

        protected override void OnDispose()
        {
            if (portListViewControlViewModel != null)
            {
                portListViewControlViewModel.Checked -= ListViewControlViewModelItemChecked;
                portListViewControlViewModel.UnChecked -= ListViewControlViewModelItemUnChecked;
            }

            if (nodeComboBoxControlViewModel != null)
            {
                nodeComboBoxControlViewModel.BaseRequestChange -= NodeComboBoxControlViewModelBaseRequestChange;
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardACLNodeSelectionPage"); }
        }

        /// <summary>
        /// Is current page ok to proceed
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // A null ValidateResult means the MAC text passed validation. While it fails, the node
            // combo box is disabled, so the user cannot switch node with an invalid list.
            bool status = ItsMacControlViewModel.BindingContent.ValidateResult == null;

            nodeComboBoxControlViewModel.ContentIsEnabled = status;

            return status;
        }

        public override bool IsPreviousPageValid()
        {
            return previousPageValid;
        }

        public override bool IsSuccess()
        {
            // Counts as success unless ValidateResult is exactly the empty string, so null, the
            // valid case, returns true.
            return ItsMacControlViewModel.BindingContent.ValidateResult != "";
        }

        /// <summary>
        /// Load, preload XML page
        /// </summary>
        public override void LoadPage()
        {
            MethodResult mr = new MethodResult(MethodResult.OK);

            // Controls and event subscriptions are made only while Loaded is false, and PageLoaded
            // sets it to true.
            if (!Loaded)
            {
                portListViewControlViewModel = new ListViewControlViewModel(true);
                macControlViewModel = new ContentSimpleVM(IPropertyImplementationGUI.EGuiType.MacTextbox);
                macControlViewModel.ItsContent.DoValidation = true;
                nodeComboBoxControlViewModel = new ComboBoxControlViewModel(true);

                nodeComboBoxControlViewModel.BaseRequestChange += NodeComboBoxControlViewModelBaseRequestChange;
                portListViewControlViewModel.Checked += ListViewControlViewModelItemChecked;
                portListViewControlViewModel.UnChecked += ListViewControlViewModelItemUnChecked;
            }

            // The fetch runs once per WizardDataFetched. The VLAN page clears this flag when a
            // VLAN is checked, so changing the VLAN makes this fetch run again.
            if (!ItsGuiWizard.WizardDataFetched)
            {
                if (!ItsGuiWizard.ModifyAction)
                {
                    // Create mode runs the GetNodesAndPorts step on the current wizard data.
                    MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

                    dataHandler.WizardStep = MACACLWizardStep.GetNodesAndPorts;

                    WCFWizardData newXmlData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr);

                    // On failure the error is logged and the page returns with WizardDataFetched
                    // still false, so the next LoadPage tries again. The combo box keeps whatever
                    // items it had.
                    if (!mr.Success)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, mr.ToString() + GuiTranslation.Translate(mr.ToString()));
                        return;
                    }

                    ItsGuiWizard.WizardData = newXmlData;

                    dataHandler.LoadWizardData(newXmlData);

                    var l = new List<string>();

                    // Fill node combo box
                    foreach (var node in dataHandler.MACACLNodes)
                    {
                        l.Add(node.Address.ToString());
                    }

                    // Addresses are sorted as text, not by number, so for example "10" comes
                    // before "9".
                    l.Sort();

                    nodeComboBoxControlViewModel.NewComboItems(l, -1);
                }
                else
                {
                    // Modify mode starts from a new handler named after MACACLWizard instead of
                    // the current data, and asks RetreiveAcl for the ACL at
                    // ItsGuiWizard.ElementAddress.
                    MACACLDataHandler dataHandler = new MACACLDataHandler(typeof(MACACLWizard).Name);

                    dataHandler.ModifyMode = true;
                    dataHandler.WizardStep = MACACLWizardStep.RetreiveAcl;

                    dataHandler.CreatedProtocol = ItsGuiWizard.ElementAddress;

                    WCFWizardData newXmlData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr);

                    if (!mr.Success)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, mr.ToString() + GuiTranslation.Translate(mr.ToString()));
                        return;
                    }

                    ItsGuiWizard.WizardData = newXmlData;

                    dataHandler.LoadWizardData(newXmlData);

                    var l = new List<string>();

                    // Fill node combo box
                    foreach (var node in dataHandler.MACACLNodes)
                    {
                        l.Add(node.Address.ToString());
                    }

                    l.Sort();

                    nodeComboBoxControlViewModel.NewComboItems(l, -1);

                    // Once an existing ACL has been loaded, going back is blocked.
                    previousPageValid = false;
                }

                ItsGuiWizard.WizardDataFetched = true;
            }

            // On every LoadPage with nodes present, the first node is selected and its MAC list is
            // loaded, even when coming back from a later page. The port list is not filled here.
            if (nodeComboBoxControlViewModel.ComboBoxItems.Count > 0)
            {
                MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

                nodeSelected = Address.FromString(nodeComboBoxControlViewModel.ComboBoxItems[0]);
                macControlViewModel.ItsContent.StringValue = dataHandler.GetMacAddressesForElement(nodeSelected, ref mr);

                nodeComboBoxControlViewModel.SelectedComboItem = 0;
                nodeComboBoxControlViewModel.IntValue = 0;
            }
        }

        /// <summary>
        /// Load, preload XML page complete
        /// </summary>
        public override void PageLoaded()
        {

            Mouse.OverrideCursor = null;
            Loaded = true;
        }

        /// <summary>
        /// Saves the MAC text and refreshes the allowed count before leaving; PrevPage does the
        /// same when going back.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            CheckMacAddresses();
        }

        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            CheckMacAddresses();
        }

        private void NodeComboBoxControlViewModelBaseRequestChange(object sender, EventArgs e)
        {
            var comboBoxControlViewModel = sender as ComboBoxControlViewModel;

            // Saves the MAC text under the node still held in nodeSelected before it is replaced.
            // Reversing these steps would store the old text under the new node.
            CheckMacAddresses();

            // If the current MAC list is invalid the switch is skipped, and nodeSelected keeps the
            // old node.
            if (IsValid())
            {
                selectedComboBoxItem = comboBoxControlViewModel.SelectedComboItem;
                MethodResult mr = new MethodResult(MethodResult.OK);
                MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

                nodeSelected = Address.FromString(comboBoxControlViewModel.ComboBoxItems[comboBoxControlViewModel.SelectedComboItem]);
                macControlViewModel.ItsContent.StringValue = dataHandler.GetMacAddressesForElement(nodeSelected, ref mr);

                // The port list is rebuilt for the new node. Each item starts ticked when its
                // port's MACACLEnabled is true, and ports with no configured Port in the model are
                // left out.
                portListViewControlViewModel.ClearListViewControl();

                foreach (var unitProperty in dataHandler.GetAclPortsForNode(nodeSelected))
                {
                    Port p = Statics.ItsIModel.ModelGetConfiguredElement<Port>(unitProperty.Key);

                    if (p == null)
                    {
                        continue;
                    }

                    new ElementListViewItemViewModel(p, portListViewControlViewModel)
                    {
                        IsSelected = unitProperty.Value.MACACLEnabled,
                    };
                }
            }
        }

        private void ListViewControlViewModelItemChecked(object sender, EventArgs e)
        {
            var listViewItemViewModel = sender as ListViewItemViewModel;

            if (listViewItemViewModel != null)
            {
                UpdateListViewChecks((ElementListViewItemViewModel)listViewItemViewModel, true);

                // After a port change the MAC limit step runs again, so the text box is
                // revalidated against the new count.
                CheckMacAddresses();
            }
        }

        private void ListViewControlViewModelItemUnChecked(object sender, EventArgs e)
        {
            var listViewItemViewModel = sender as ListViewItemViewModel;

            if(listViewItemViewModel != null)
            {
                UpdateListViewChecks((ElementListViewItemViewModel)listViewItemViewModel, false);

                CheckMacAddresses();
            }
        }

        private void UpdateListViewChecks(ElementListViewItemViewModel listViewItemViewModel, Boolean isChecked)
        {
            MethodResult mr = new MethodResult(MethodResult.OK);
            MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

            using (new OverrideCursor(Cursors.Wait))
            {
                Port port = listViewItemViewModel.Element as Port;

                if (port != null)
                {
                    bool previousStatus = dataHandler.GetPortAclEnabled(port.ElementAddress, ref mr);
                    // SetPortAclEnabled is called only when the stored flag differs from the tick,
                    // so a repeated event for the same state changes nothing.
                    if (previousStatus != isChecked)
                    {
                        dataHandler.SetPortAclEnabled(port.ElementAddress, isChecked, ref mr);
                    }
                }

                // The handler's data is stored back whether or not a port was changed.
                ItsGuiWizard.WizardData = dataHandler.WizardData;
            }
        }

        private void SetMacAddresses()
        {
            // Nothing is saved until a node has been selected.
            if(nodeSelected != null)
            {
                MethodResult mr = new MethodResult(MethodResult.OK);
                MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

                dataHandler.SetMacAddressesForElement(nodeSelected, macControlViewModel.ItsContent.StringValue, ref mr);

                ItsGuiWizard.WizardData = dataHandler.WizardData;
            }
        }

        private void CheckMacAddresses()
        {
            SetMacAddresses();

            MethodResult mr = new MethodResult(MethodResult.OK);
            MACACLDataHandler dataHandler = new MACACLDataHandler((MacAclWizardData)ItsGuiWizard.WizardData);

            // UpdateMaxNbrMACAddressesToUse runs on the data that now holds the saved MAC text. On
            // success, the allowed count for nodeSelected is read from the returned data.
            dataHandler.WizardStep = MACACLWizardStep.UpdateMaxNbrMACAddressesToUse;

            WCFWizardData newXmlData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out mr);

            if(mr.Success)
            {
                ItsGuiWizard.WizardData = newXmlData;
                dataHandler.LoadWizardData(newXmlData);

                int nrAllowed = dataHandler.GetNbrAllowedMacAddresses(nodeSelected);
                MacTextBoxControlViewModel contentSimpleVM = macControlViewModel.ItsContent as MacTextBoxControlViewModel;

                contentSimpleVM.MaxNrAllowedMacAddress = nrAllowed;
                // Revalidating with the new limit updates ValidateResult, which IsValid and
                // IsSuccess read. If the step fails, the old limit and result stay.
                contentSimpleVM.ValidateAgain();
            }
        }
    }
}
