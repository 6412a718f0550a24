/*
 * View models for the pages of a wizard that creates or modifies a spanning tree instance. The
 * first page collects a name, an instance ID and a set of VLANs. It writes each edit straight into
 * the shared ItsGuiWizard.WizardData through short-lived RstpWizardDataHandler wrappers. An info
 * page and a load page follow, and the summary page turns the bridge IDs, port priorities, link
 * costs, link types and portfast flags in that data into a decorated network graph. Backend work
 * goes through Statics.ItsIModel.WizardStep after an RstpWizardStep is set on the data, and
 * several steps replace ItsGuiWizard.WizardData with the returned data on success. NextPage and
 * PrevPage set the wait cursor, and PageLoaded or the end of graph setup clears it.
 */
namespace BELROBEX.Gui.WizardStp
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows.Input;
    using System.Windows.Media;
    using Common;
    using GUIModel;
    using EvveLia;
    using GuiRD;
    using NetworkConfigurator.STP;

    /// <summary>
    /// First wizard page, with the protocol name, the instance ID counter and a checkable list of
    /// VLANs. Its controls are built in LoadPage, filled from existing data in PageLoaded, and each
    /// edit event writes into the wizard data and then reruns CheckValid.
    /// </summary>
    public class WizardCreateRstpPage1ViewModel : WizardBasePageViewModel
    {
        public string WizardLabelStpName
        {
            get { return GuiTranslation.Translate("WizardLabelStpName"); }
        }

        public string WizardLabelStpInstanceId
        {
            get { return GuiTranslation.Translate("WizardLabelStpInstanceId"); }
        }

        public string WizardLabelLanSelect
        {
            get { return GuiTranslation.Translate("WizardLabelVlanSelect"); }
        }

        public ListViewControlViewModel ListViewControlViewModel
        {
            get { return listViewControlViewModel; }
        }

        public TextBoxControlViewModel StpName
        {
            get
            {
                return textBoxControlViewModel;
            }

            set
            {
                textBoxControlViewModel = value;
            }
        }

        public BaseContentControl StpInstanceId
        {
            // When the counter validates and has a validation wrapper, the view gets the wrapper,
            // so its error state is shown. Otherwise it gets the counter itself.
            get { return tbStpInstanceId.DoValidation && tbStpInstanceId.ValidationRef != null ? tbStpInstanceId.ValidationRef : (BaseContentControl)tbStpInstanceId; }
        }

        /// <summary>
        /// Only NextPage sets this, so IsSuccess reports false until NextPage has run.
        /// </summary>
        private bool success;
        /// <summary>
        /// Written by CheckValid, and by LoadPage for a modified instance with ID 0.
        /// </summary>
        private bool isValid;
        private ListViewControlViewModel listViewControlViewModel;
        private TextBoxControlViewModel textBoxControlViewModel;
        /// <summary>
        /// Created in LoadPage, so CheckValid and StpInstanceId need LoadPage to have run first.
        /// </summary>
        private NumericCounterControlViewModel tbStpInstanceId;
        private System.Collections.ObjectModel.ObservableCollection<string> lanTypes = new System.Collections.ObjectModel.ObservableCollection<string>();

        /// <summary>
        /// No controls are built here, because LoadPage creates them.
        /// </summary>
        public WizardCreateRstpPage1ViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        /// <summary>
        /// Detaches the handlers attached in LoadPage. The null checks cover a page disposed before
        /// LoadPage ran, and exceptions are logged instead of being rethrown.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                if (listViewControlViewModel != null)
                {
                    listViewControlViewModel.Checked -= ListViewControlViewModelItemChecked;
                    listViewControlViewModel.UnChecked -= ListViewControlViewModelItemUnChecked;
                }

                if (textBoxControlViewModel != null)
                {
                    textBoxControlViewModel.BaseRequestChange -= TextBoxControlViewModelRequestChange;
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        public override string DisplayName
        {
            get
            {
                // Only the title differs between modify and create mode.
                if (ItsGuiWizard.ModifyAction)
                {
                    return GuiTranslation.Translate("TitleWizardModifyPage");
                }

                return GuiTranslation.Translate("TitleWizardCreatePage");
            }
        }

        public override bool IsValid()
        {
            // The check is rerun here, so the answer reflects the current wizard data and not just
            // the last edit event.
            CheckValid();
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        public override void LoadPage()
        {
            // PageLoaded sets Loaded and UpdateListViewChecks clears it when the VLAN selection
            // changes. The controls are therefore rebuilt on the first visit and after a selection
            // change, and otherwise kept.
            if (Loaded)
            {
                return;
            }

            listViewControlViewModel = new ListViewControlViewModel(true);
            listViewControlViewModel.Checked += ListViewControlViewModelItemChecked;
            listViewControlViewModel.UnChecked += ListViewControlViewModelItemUnChecked;

            textBoxControlViewModel = new TextBoxControlViewModel(true);
            textBoxControlViewModel.BaseRequestChange += TextBoxControlViewModelRequestChange;

            MethodResult result;
            RstpWizardDataHandler createRst = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

            // Queries the free instance IDs using the current wizard data. The returned data is
            // only wrapped for reading and is not stored back into ItsGuiWizard.WizardData.
            createRst.RstpWizardStep = RstpWizardStep.getAvailableInstanceIDs;
            createRst = new RstpWizardDataHandler(Statics.ItsIModel.WizardStep(createRst.WizardData, out result));

            if (!ItsGuiWizard.ModifyAction)
            {
                // In create mode the counter is editable, offers the returned ID list, and reports
                // changes to StpInstanceId_BaseRequestChange.
                tbStpInstanceId = new NumericCounterControlViewModel(createRst.MstpInstanceId, createRst.AvailableInstanceIDs, true);
                tbStpInstanceId.BaseRequestChange += StpInstanceId_BaseRequestChange;
                tbStpInstanceId.ContentIsEnabled = true;
            }
            else
            {
                // In modify mode the counter holds the current ID, is disabled, and has no change
                // handler.
                tbStpInstanceId = new NumericCounterControlViewModel(createRst.MstpInstanceId);
                tbStpInstanceId.ContentIsEnabled = false;
            }

            // A separate handler named "RstpWizard" carries the queries below, so their step
            // values never reach the wizard data.
            RstpWizardDataHandler data = new RstpWizardDataHandler("RstpWizard");

            // This runs only on the first load of a modify session, because PageLoaded sets
            // WizardDataFetched after it has filled the fields.
            if (ItsGuiWizard.ModifyAction && !ItsGuiWizard.WizardDataFetched)
            {
                data.CreatedProtocol = ItsGuiWizard.ElementAddress;
                data.RstpWizardStep = RstpWizardStep.retrieveCurrentConfiguration;
                RstpWizardDataHandler retrieve = new RstpWizardDataHandler(Statics.ItsIModel.WizardStep(data.WizardData, out result));

                // For instance ID 0 the name box and VLAN list are disabled and the page is marked
                // valid. NextPage likewise skips the backend step when the ID is 0.
                if (retrieve.MstpInstanceId == 0)
                {
                    isValid = true;
                    textBoxControlViewModel.ContentIsEnabled = false;
                    listViewControlViewModel.ListViewEnabled = false;
                }
            }

            // The same query object is reused with only its step replaced.
            data.RstpWizardStep = RstpWizardStep.getAvailableVirtualLans;
            WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(data.WizardData, out result);

            // If the query fails, no VLAN items are added and the list stays empty.
            if (result.Success)
            {
                RstpWizardDataHandler vlanHandler = new RstpWizardDataHandler(newWizardData);
                List<Address> aList = vlanHandler.AvailableVirtualLans;
                // Sorting with Statics.ElementAddressCompare makes the list order follow address
                // order.
                aList.Sort(Statics.ElementAddressCompare);
                foreach (Address a in aList)
                {
                    // Addresses that do not resolve to a configured Vlan are skipped.
                    Vlan vlan = Statics.ItsIModel.ModelGetConfiguredElement<Vlan>(a);
                    if (vlan != null)
                    {
                        // The item is given the list view model and is not kept here. PageLoaded
                        // later reaches these items through ListViewElements.
                        new ElementListViewItemViewModel(vlan, listViewControlViewModel);
                    }
                }
            }
        }

        private void StpInstanceId_BaseRequestChange(object sender, System.EventArgs e)
        {
            // The wait cursor lasts only as long as the using block.
            using (new OverrideCursor(Cursors.Wait))
            {
                NumericCounterControlViewModel nCounterVM = sender as NumericCounterControlViewModel;
                if (nCounterVM == null)
                {
                    return;
                }

                // The wrapper is not stored. The ID reaches ItsGuiWizard.WizardData through it,
                // and NextPage and CheckValid later read it back from there.
                RstpWizardDataHandler core = new RstpWizardDataHandler(ItsGuiWizard.WizardData);
                core.MstpInstanceId = nCounterVM.IntTextValue;
                CheckValid();
            }
        }

        public override void PageLoaded()
        {
            // After this, LoadPage returns early until a VLAN selection change clears the flag.
            Loaded = true;
            MethodResult result = new MethodResult(MethodResult.OK);
            RstpWizardDataHandler dataHandler = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

            // When the wizard data already holds VLANs, as it does on returning to this page, the
            // name is restored and each item whose DisplayName equals an address string is ticked.
            if (dataHandler.VirtualLanList.Count > 0)
            {
                StpName.StringValue = dataHandler.Name;

                foreach (Address vlanaddress in dataHandler.VirtualLanList)
                {
                    foreach (ListViewItemViewModel vavm in ListViewControlViewModel.ListViewElements)
                    {
                        if (vavm.DisplayName == vlanaddress.ToString())
                        {
                            vavm.IsSelected = true;
                        }
                    }
                }
            }

            // On the first visit of a modify session, the current configuration is fetched and
            // replaces the wizard data, and the fields are filled from it.
            if (ItsGuiWizard.ModifyAction && !ItsGuiWizard.WizardDataFetched)
            {
                RstpWizardDataHandler data = new RstpWizardDataHandler("RstpWizard");
                data.CreatedProtocol = ItsGuiWizard.ElementAddress;
                data.RstpWizardStep = RstpWizardStep.retrieveCurrentConfiguration;
                WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(data.WizardData, out result);

                // On failure the result is logged and WizardDataFetched stays false, so the next
                // PageLoaded tries the retrieval again.
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));
                    return;
                }

                ItsGuiWizard.WizardData = newWizardData;
                RstpWizardDataHandler retrieveData = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

                StpName.StringValue = retrieveData.CreatedProtocol.Name;
                tbStpInstanceId.StringValue = retrieveData.MstpInstanceId.ToString();

                foreach (Address vlanaddress in retrieveData.VirtualLanList)
                {
                    // This loop matches on element address strings instead of DisplayName. The
                    // foreach casts every list element to ElementListViewItemViewModel and throws
                    // InvalidCastException if one is of another type.
                    foreach (ElementListViewItemViewModel vavm in ListViewControlViewModel.ListViewElements)
                    {
                        if (vavm.Element.ElementAddress.ToString() == vlanaddress.ToString())
                        {
                            vavm.IsSelected = true;
                        }
                    }
                }

                // This flag is what limits the retrieval to once per wizard.
                ItsGuiWizard.WizardDataFetched = true;
            }

            // Clears the wait cursor that a page's NextPage or PrevPage set.
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            MethodResult result = MethodResult.OK;
            RstpWizardDataHandler data = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

            // For instance ID 0 the page succeeds at once, with no backend call and the wizard
            // data unchanged.
            if (data.MstpInstanceId == 0)
            {
                success = true;
                return;
            }

            data.RstpWizardStep = RstpWizardStep.provideDefaultValues;

            // The default-values step runs only if at least one VLAN is selected. With none
            // selected, no step runs and success keeps its earlier value.
            if (data.VirtualLanList.Count > 0)
            {
                WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(data.WizardData, out result);

                // On success the returned data replaces ItsGuiWizard.WizardData, and the later
                // pages read their values from it.
                if (result.Success)
                {
                    data = new RstpWizardDataHandler(newWizardData);
                    ItsGuiWizard.WizardData = newWizardData;
                    success = true;
                }
                else
                {
                    // On failure, success is false and a message window shows the error code
                    // followed by the translated result text.
                    success = false;
                    string title = GuiTranslation.Translate("TitleActionFailed");
                    string message = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + result.SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ToString());
                    ToolWindowViewModel win = new ToolWindowViewModel(title, string.Empty, GuiTranslation.Translate("ButtonOK"), message, ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
                    win.ShowWindow(Statics.MainWindow);
                }
            }
        }

        /// <summary>
        /// Only the wait cursor is set here, and the page's state is left as it is.
        /// </summary>
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }

        /// <summary>
        /// Senders that are not ElementListViewItemViewModel are ignored.
        /// </summary>
        private void ListViewControlViewModelItemChecked(object sender, System.EventArgs e)
        {
            ElementListViewItemViewModel elemLvivm = sender as ElementListViewItemViewModel;

            if (elemLvivm == null)
            {
                return;
            }

            UpdateListViewChecks(elemLvivm, true);
            CheckValid();
        }

        /// <summary>
        /// Rebuilds the wizard data instead of removing a single entry. It snapshots the name, the
        /// instance ID, the created protocol and the VLAN list without the unchecked VLAN, then
        /// clears everything and writes the snapshot back.
        /// </summary>
        private void ListViewControlViewModelItemUnChecked(object sender, EventArgs e)
        {
            ElementListViewItemViewModel elemLvivm = sender as ElementListViewItemViewModel;
            if (elemLvivm == null)
            {
                return;
            }

            RstpWizardDataHandler cdh = new RstpWizardDataHandler(ItsGuiWizard.WizardData);
            List<Address> tmpVLANList = cdh.VirtualLanList;
            var tmpVLANName = cdh.Name;
            var tmpInstanceId = cdh.MstpInstanceId;
            Address createdProtocol = cdh.CreatedProtocol;

            // The cast to Vlan relies on the list being filled only from Vlan objects in LoadPage.
            Vlan tmpVlan = elemLvivm.Element as Vlan;
            // List.Remove drops only the first matching address.
            if (tmpVLANList.Contains(tmpVlan.ElementAddress))
            {
                tmpVLANList.Remove(tmpVlan.ElementAddress);
            }

            // After this only the name, the instance ID, the created protocol and the remaining
            // VLANs are written back. Every other wizard value is gone, including anything from
            // provideDefaultValues.
            ItsGuiWizard.WizardData.ClearAllData();

            // This runs on the already cleared data, before the snapshot is written back.
            UpdateListViewChecks(elemLvivm, false);

            // A new wrapper is created over the cleared data so the snapshot is written into it.
            cdh = new RstpWizardDataHandler(ItsGuiWizard.WizardData);
            cdh.Name = tmpVLANName;
            cdh.MstpInstanceId = tmpInstanceId;
            cdh.CreatedProtocol = createdProtocol;

            // The remaining VLANs are re-added in their original order.
            foreach (Address ad in tmpVLANList)
            {
                cdh.AddVirtualLan(ad);
            }

            CheckValid();
        }

        /// <summary>
        /// The name is written on every change, and an empty name makes CheckValid fail.
        /// </summary>
        private void TextBoxControlViewModelRequestChange(object sender, EventArgs e)
        {
            TextBoxControlViewModel textBoxVM = sender as TextBoxControlViewModel;
            if (textBoxVM == null)
            {
                return;
            }

            RstpWizardDataHandler nDataHandler = new RstpWizardDataHandler(ItsGuiWizard.WizardData);
            nDataHandler.Name = textBoxVM.TextValue;
            CheckValid();
        }

        /// <summary>
        /// Adds or removes one VLAN address in the wizard data, under a wait cursor.
        /// </summary>
        private void UpdateListViewChecks(ElementListViewItemViewModel listViewItemViewModel, bool isChecked)
        {
            using (new OverrideCursor(Cursors.Wait))
            {
                // The exact type test means only elements whose runtime type is Vlan itself are
                // handled, not subclasses.
                if (listViewItemViewModel.Element.GetType().Equals(typeof(Vlan)))
                {
                    Vlan vlan = listViewItemViewModel.Element as Vlan;
                    RstpWizardDataHandler cdh = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

                    if (isChecked)
                    {
                        if (!cdh.VirtualLanList.Contains(vlan.ElementAddress))
                        {
                            cdh.AddVirtualLan(vlan.ElementAddress);
                            // Loaded is cleared only when the list actually changes, so a repeated
                            // check of a VLAN that is already present does not force LoadPage to
                            // rebuild.
                            Loaded = false;
                        }
                    }
                    else
                    {
                        if (cdh.VirtualLanList.Contains(vlan.ElementAddress))
                        {
                            cdh.RemoveVirtualLan(vlan.ElementAddress);
                            Loaded = false;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Order of checks: a counter validation error fails the page, then an ID above 63 fails
        /// it, and only then are the name and VLAN count tested.
        /// </summary>
        private void CheckValid()
        {
            RstpWizardDataHandler cdh = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

            // ValidationRef is dereferenced whenever DoValidation is set, and a non-null
            // ValidateResult counts as an error.
            if (tbStpInstanceId.DoValidation && tbStpInstanceId.ValidationRef.ValidateResult != null)
            {
                isValid = false;
                return;
            }

            // For example, 64 fails here even if the backend listed it, while 63 passes on to the
            // name and VLAN test.
            if (tbStpInstanceId.IntTextValue > 63)
            {
                isValid = false;
                return;
            }

            // For example, the name "a" with no VLAN selected gives false, and the same name with
            // one VLAN gives true.
            isValid = StpName.TextValue != string.Empty && cdh.VirtualLanList.Count > 0;
        }
    }

    /// <summary>
    /// Info page with no state. It is always valid and successful and only manages the wait cursor.
    /// </summary>
    public class WizardInfoPageViewModel : WizardBasePageViewModel
    {
        public WizardInfoPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardInfoPage");
            }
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
        /// There is nothing to build, so a reload costs nothing.
        /// </summary>
        public override void LoadPage()
        {
        }

        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }

    /// <summary>
    /// The STP load page reuses the shared load page with its own title key.
    /// </summary>
    public class WizardStpLoadPageViewModel : WizardXtranLoadPageViewModel
    {
        public WizardStpLoadPageViewModel(GuiWizard gWiz)
            : base(gWiz, "TitleWizardLoadPage", false)
        {
        }
    }

    /// <summary>
    /// Last page, which commits the configuration and draws the affected nodes, ports and
    /// connections with STP labels, colors and icons. The graph is filled only when it raises
    /// RequestInit, and the page becomes valid only after that.
    /// </summary>
    public class WizardSummaryPageViewModel : WizardBasePageViewModel
    {
        /// <summary>
        /// Created once in the constructor and kept for the page's lifetime. NextPage on success
        /// and PrevPage remove its graph model.
        /// </summary>
        public IGraphControlVM NetworkControlViewModel { get; private set; }

        /// <summary>
        /// LoadPage fills this with the elements to show, and RequestInit reads them back.
        /// </summary>
        private IViewContent content = null;
        private bool success;
        /// <summary>
        /// True only after RequestInit has finished, and set back to false by a failed NextPage.
        /// </summary>
        private bool isValid;

        public WizardSummaryPageViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            // The graph takes the page title as its name. The same factory also supplies the
            // content holder.
            this.NetworkControlViewModel = gWiz.AppControlFactory.CreateGraph(GraphControlType.MainNetwork, DisplayName, 3);
            content = gWiz.AppControlFactory.CreateContent();
            this.NetworkControlViewModel.RequestInit += new EventHandler(this.NetworkControlViewModel_RequestInit);
        }

        /// <summary>
        /// Detaches the RequestInit handler attached in the constructor, and logs any exception
        /// instead of rethrowing it.
        /// </summary>
        protected override void OnDispose()
        {
            try
            {
                this.NetworkControlViewModel.RequestInit -= this.NetworkControlViewModel_RequestInit;
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "OnDispose {0}: {1}", GetType().Name, e.ToString());
            }
        }

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardSummaryPage");
            }
        }

        public override bool IsValid()
        {
            return isValid;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return success;
        }

        /// <summary>
        /// Collects the elements that the wizard data refers to. Only the dictionary keys are used
        /// here, and the values become labels in RequestInit.
        /// </summary>
        public override void LoadPage()
        {
            MethodResult result = new MethodResult(MethodResult.OK);
            RstpWizardDataHandler dataHandler = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

            // Clearing first keeps elements and legend entries from a previous visit out of the
            // new graph.
            NetworkControlViewModel.ClearLegend();
            content.ContentClear();

            // Addresses without a configured element of the expected type are skipped in each of
            // these loops.
            foreach (KeyValuePair<Address, int> brIDAddress in dataHandler.BridgeIds)
            {
                ConfiguredNode brIdNode = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(brIDAddress.Key);

                if (brIdNode != null)
                {
                    content.ContentAddElement(brIdNode);
                }
            }

            foreach (KeyValuePair<Address, int> portAddress in dataHandler.PortPriorities)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress.Key);
                if (port != null)
                {
                    content.ContentAddElement(port);
                }
            }

            foreach (KeyValuePair<Address, int> connAddress in dataHandler.LinkCosts)
            {
                Connection conn = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(connAddress.Key);
                if (conn != null)
                {
                    content.ContentAddElement(conn);
                }
            }

            // Ports that have a hello time are added as well, whether or not they have a priority.
            foreach(KeyValuePair<Address, int> portAddress in dataHandler.PortHelloTimes)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portAddress.Key);
                if(port != null)
                {
                    content.ContentAddElement(port);
                }
            }
        }

        /// <summary>
        /// Commits the configuration. Modify mode sends changeConfiguration and create mode sends
        /// enableConfiguration.
        /// </summary>
        public override void NextPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            MethodResult result;
            RstpWizardDataHandler dataHandler = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

            if (ItsGuiWizard.ModifyAction)
            {
                dataHandler.RstpWizardStep = RstpWizardStep.changeConfiguration;
            }
            else
            {
                dataHandler.RstpWizardStep = RstpWizardStep.enableConfiguration;
            }

            // LoadBehavior is set to None on the data before the commit is sent.
            dataHandler.LoadBehavior = LoadBehavior.None;
            WCFWizardData newWizardData = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out result);

            if (result.Success)
            {
                // On success the returned data replaces ItsGuiWizard.WizardData and the graph
                // model is removed.
                ItsGuiWizard.WizardData = newWizardData;
                success = true;
                NetworkControlViewModel.RemoveGraphModel();
            }
            else
            {
                // After a failure, IsValid reports false until RequestInit runs again, and the
                // message shows the wizard name, the action, the error code and the translated
                // result.
                isValid = false;
                success = false;
                string title = GuiTranslation.Translate(ItsGuiWizard.WizardName) + " " +
                GuiTranslation.Translate(ItsGuiWizard.ModifyAction ? "TitleActionModify" : "TitleActionCreate") + " " +
                GuiTranslation.Translate("TitleActionResultFailed");
                string message = GuiTranslation.Translate("ErrorCode", ModuleType.MainApp) + ": " + result.SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(result.ToString());
                ToolWindowViewModel win = new ToolWindowViewModel(title, string.Empty, GuiTranslation.Translate("ButtonOK"), message, ToolWindowViewModel.ToolWindowType.Message, Statics.Icon);
                win.ShowWindow(Statics.MainWindow);
            }
        }

        /// <summary>
        /// Removing the graph model here means the graph is built again on the next visit.
        /// </summary>
        public override void PrevPage()
        {
            Mouse.OverrideCursor = Cursors.Wait;
            this.NetworkControlViewModel.RemoveGraphModel();
        }

        /// <summary>
        /// Nothing runs here, because the cursor is cleared at the end of RequestInit.
        /// </summary>
        public override void PageLoaded()
        {
        }

        /// <summary>
        /// Fills the graph and decorates it from the current wizard data, and ends by clearing the
        /// cursor and marking the page valid.
        /// </summary>
        private void NetworkControlViewModel_RequestInit(object sender, EventArgs e)
        {
            // Nodes are added first, then each node's ports, then the elans, so ports are added
            // only after their node.
            this.NetworkControlViewModel.GraphAddElements(content.ContentGetNodes());

            foreach(IElement item in content.ContentGetNodes())
            {
                NetworkControlViewModel.GraphAddElements(item, content.ContentGetPorts(item));
            }

            this.NetworkControlViewModel.GraphAddElements(content.ContentGetElans());

            // Prepare presentation STP specific
            // ==================================

            // The Legend symbols
            Brush brAutoLegend = null;
            Brush brPointPointLegend = null;
            Brush brSharedLegend = null;
            Brush brPortPrioLegend = null;
            Brush brPortFastLegend = null;
            IconControlViewModel iconViewModel = null;
            Dictionary<string, IconControlViewModel> decPortNameOrNumber = new Dictionary<string, IconControlViewModel>();

            // Iterate over all given decoration items from config service
            RstpWizardDataHandler dataHandler = new RstpWizardDataHandler(ItsGuiWizard.WizardData);

            // Node: bridge priority
            GuiStpBridgeId brPrioLbl = new GuiStpBridgeId("0");
            // Each node gets a label of the form "<label> = <bridge ID>". The GuiStp objects above
            // and below are used only for their GuiLabel text.
            foreach (IElement node in content.ContentGetNodes())
            {
                NetworkControlViewModel.AddElementContent(node, new LabelControlViewModel(string.Concat(brPrioLbl.GuiLabel, " = ", dataHandler.GetBridgeId(node.ElementAddress))));
            }

            // Port: link cost
            GuiStpLinkCost linkCost = new GuiStpLinkCost("0");
            // Link cost labels go on the elans, looked up by the elan's address.
            foreach (IElement conn in content.ContentGetElans())
            {
                NetworkControlViewModel.AddElementContent(conn, new LabelControlViewModel(string.Concat(linkCost.GuiLabel, " = ", dataHandler.GetLinkCost(conn.ElementAddress))));
            }

            // The port list is sorted by element name.
            content.ContentGetPorts().Sort(Statics.ElementNameCompare);

            GuiStpPortFast portFast = new GuiStpPortFast(false);
            GuiStpPortPriority portPriority = new GuiStpPortPriority("0");

            // Port: link type
            foreach (KeyValuePair<Address, MStpLinkType> portLinkType in dataHandler.LinkTypes)
            {
                MStpLinkType linkType = portLinkType.Value;
                string linkTypeLocal = GuiTranslation.Translate(linkType.ToString());
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portLinkType.Key);
                if (port != null)
                {
                    switch (linkType)
                    {
                        case MStpLinkType.Auto:
                            {
                                // Each link-type legend entry is created lazily. For example,
                                // three Auto ports and one Shared port give two entries, and the
                                // three Auto ports share one brush. A link type outside these
                                // three cases leaves the port uncolored.
                                if (brAutoLegend == null)
                                {
                                    brAutoLegend = NetworkControlViewModel.AddLegend(linkTypeLocal);
                                }

                                NetworkControlViewModel.SetElementColor(port, brAutoLegend);
                                break;
                            }

                        case MStpLinkType.PointToPoint:
                            {
                                if (brPointPointLegend == null)
                                {
                                    brPointPointLegend = NetworkControlViewModel.AddLegend(linkTypeLocal);
                                }

                                NetworkControlViewModel.SetElementColor(port, brPointPointLegend);
                                break;
                            }

                        case MStpLinkType.Shared:
                            {
                                if (brSharedLegend == null)
                                {
                                    brSharedLegend = NetworkControlViewModel.AddLegend(linkTypeLocal);
                                }

                                NetworkControlViewModel.SetElementColor(port, brSharedLegend);
                                break;
                            }
                    }
                }
            }

            // Port: port priority
            Dictionary<Port, IconControlViewModel> prioPortMap = new Dictionary<Port, IconControlViewModel>();
            // All priorities share one legend entry, created at the first priority found.
            foreach (KeyValuePair<Address, int> portPrio in dataHandler.PortPriorities)
            {
                if (brPortPrioLegend == null)
                {
                    brPortPrioLegend = NetworkControlViewModel.AddLegend(portPriority.GuiLabel);
                }

                // Icons are cached by priority text. For example, two ports with priority 128
                // share a single icon.
                string prioKey = portPrio.Value.ToString();
                if (decPortNameOrNumber.ContainsKey(prioKey))
                {
                    // Take existing item
                    iconViewModel = decPortNameOrNumber[prioKey];
                }
                else
                {
                    // Create new item
                    iconViewModel = new IconControlViewModel(prioKey, brPortPrioLegend);

                    // Add for reuse
                    decPortNameOrNumber.Add(prioKey, iconViewModel);
                }

                // Map port to icon
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portPrio.Key);
                if (port != null)
                {
                    // Dictionary.Add throws ArgumentException if the same Port key occurs twice.
                    prioPortMap.Add(port, iconViewModel);
                }
            }

            // Add new port decoration items sorted by name
            var prioPortMapSorted = prioPortMap.Keys.ToList();
            // The icons are attached in port-name order, not in the order the dictionary was
            // filled.
            prioPortMapSorted.Sort(Statics.ElementNameCompare);
            foreach (Port port in prioPortMapSorted)
            {
                NetworkControlViewModel.AddElementContent(port, prioPortMap[port]);
            }

            // Cleanup
            prioPortMapSorted.Clear();
            // The map is emptied so it can be reused for portfast.
            prioPortMap.Clear();

            // Port: portfast
            foreach (KeyValuePair<Address, bool> portFastItem in dataHandler.PortFastValues)
            {
                // Only ports whose portfast flag is true get an icon.
                if (portFastItem.Value)
                {
                    // Map port to icon
                    Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>(portFastItem.Key);
                    if (port != null)
                    {
                        if (brPortFastLegend == null)
                        {
                            brPortFastLegend = NetworkControlViewModel.AddLegend(portFast.GuiLabel);
                            // The legend and the single portfast icon are created together at the
                            // first such port. Every later portfast port reuses that icon.
                            iconViewModel = new IconControlViewModel(string.Empty, brPortFastLegend, true);
                        }

                        prioPortMap.Add(port, iconViewModel);
                    }
                }
            }

            // Add new port decoration items sorted by name
            prioPortMapSorted = prioPortMap.Keys.ToList();
            // As with priorities, the portfast icons are attached sorted by port name.
            prioPortMapSorted.Sort(Statics.ElementNameCompare);
            foreach (Port port in prioPortMapSorted)
            {
                NetworkControlViewModel.AddElementContent(port, prioPortMap[port]);
            }

            // Cleanup
            prioPortMapSorted.Clear();
            prioPortMap.Clear();

            // ======================================
            // STOP Prepare presentation STP specific

            Mouse.OverrideCursor = null;
            // This is the only place that makes the summary page valid, so it becomes valid only
            // once the graph has been built.
            this.isValid = true;
        }
    }
}
