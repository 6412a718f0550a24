/*
 * Builds and runs a grouped property editor for one model element. It looks up the element's
 * configured or measured copy in the shared model, makes one nav bar group per expander definition
 * in that order, and wraps each property in a PropertyControlViewModel keyed by name. Edits raised
 * by those view models are collected in changedProperties and set ShouldCommit, which enables the
 * Apply and Cancel commands. PropertyApply sends the collected values to the model in one call and
 * PropertyCancel reverts them; both, like edits and element switches, re-run CheckGroupBehavior to
 * push dependency results back into the view models. Model change subscriptions are held only
 * while PropVisible is true, and pending edits trigger an apply-or-revert prompt before the
 * element changes or the panel hides.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using GuiTranslation = BELROBEX.GuiRD.GuiTranslation;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// No Docking Application
    /// Main Model and Viewmodel for Properties
    /// </summary>
    public class PropertyNavBarVM : BaseControl, IViewModelUpdate
    {
        /// <summary>
        /// The processed element whose properties are shown. It stays null when the constructor
        /// could not resolve one, and NavBarGroups then stays null too.
        /// </summary>
        private IElement itsElement;
        /// <summary>
        /// Read by UrlElement only while itsElement is null; once an element is loaded, its address
        /// wins over this value.
        /// </summary>
        private string urlElement;

        private ICommand applyPropCommand;
        private ICommand cancelPropCommand;
        /// <summary>
        /// Holds every property view model built for the current element, keyed by property name,
        /// and is where CheckGroupBehavior finds its targets. A property name that reaches Add
        /// twice throws, for example when its expander id matches two groups.
        /// </summary>
        private readonly Dictionary<string, PropertyControlViewModel> propertiesVM = new Dictionary<string, PropertyControlViewModel>();
        /// <summary>
        /// Holds the edits not yet applied or reverted, one entry per property name. The same
        /// dictionary instance is handed to every group dependency in CheckGroupBehavior, so those
        /// dependencies see it change.
        /// </summary>
        private readonly Dictionary<string, PropertyControlViewModel> changedProperties = new Dictionary<string, PropertyControlViewModel>();
        private readonly IAppControlFactory mainFactory;
        private bool commit;
        /// <summary>
        /// Set once in the constructor; it decides whether ProcessElementProps fetches the
        /// configured or the measured copy of an element.
        /// </summary>
        private Selection showSelection;
        private bool propVisible;
        private ICommand updateGroupViewCommand;
        /// <summary>
        /// Returns the loaded element's address as text, or the last assigned value while no
        /// element is loaded. ChangeElement raises its change notification because the value
        /// follows itsElement.
        /// </summary>
        public string UrlElement
        {
            get
            {
                return itsElement == null ? urlElement : itsElement.ElementAddress.ToString();
            }
            set
            {
                urlElement = value;
            }
        }

        public IElement ItsElement => itsElement;

        /// <summary>
        /// Subscription to model property changes is tied to this flag. Setting true subscribes for
        /// itsElement; setting false first offers to commit pending edits, then unsubscribes. Both
        /// happen only on a real change, so repeated sets never subscribe twice.
        /// </summary>
        public bool PropVisible
        {
            get => propVisible;
            set
            {
                if (propVisible != value)
                {
                    propVisible = value;
                    OnPropertyChanged("PropVisible");
                    if (value)
                    {
                        // In the constructor this runs after itsElement is assigned, so the
                        // subscription targets the processed element.
                        Statics.ItsIModel.SubscribeAllPropertyChanges((IViewModelUpdate)this, itsElement);
                    }
                    else
                    {
                        // The prompt comes before unsubscribing, while the element is still the
                        // one being edited.
                        CheckShouldCommit();
                        Statics.ItsIModel.UnsubscribeAllPropertyChanges((IViewModelUpdate)this, itsElement);
                    }
                }
            }
        }

        /// <summary>
        /// Items are treated as APropertyNavBarGroup by OnDispose and by the constructor's property
        /// loop, so only that type should be added.
        /// </summary>
        public ObservableCollection<ANavBarGroup> NavBarGroups { get; set; }

        public string ApplyText => GuiTranslation.Translate("ButtonApply");
        public string CancelText => GuiTranslation.Translate("ButtonCancel");

        /// <summary>
        /// True while edits are pending. CanApply and CanCancel both read it, and setting it also
        /// raises CancelEnabled.
        /// </summary>
        public bool ShouldCommit
        {
            get { return commit; }
            set
            {
                commit = value;
                OnPropertyChanged("ShouldCommit");
                OnPropertyChanged("CancelEnabled");
            }
        }

        /// <summary>
        /// If ProcessElementProps returns null (no model, or no element at the address), the
        /// constructor returns early. This leaves itsElement and NavBarGroups null and creates no
        /// subscription. PropVisible also stays at its default, so the flag shown is false.
        /// </summary>
        public PropertyNavBarVM(IElement element, IAppControlFactory mainFactory, bool propVisible = true, Selection showSelection = Selection.Configured)
        {
            this.mainFactory = mainFactory;
            this.showSelection = showSelection;
            IElement processedElement = ProcessElementProps(element);
            if (processedElement == null)
            {
                return;
            }
            itsElement = processedElement;
            // Assigned through the property so that true subscribes at once. The backing field
            // starts false, so passing false changes nothing and subscribes nothing.
            PropVisible = propVisible;
            //To view the properties e.g. in the property navigation, a list is necessary
            NavBarGroups = new ObservableCollection<ANavBarGroup>();
            //Prepare the expanders in the right order
            List<PropertyGroup> groups = Statics.ItsIModel.GetExpanderDefinition(element.GetType());
            List<IProperty> properties = itsElement.GetProperties(null);
            // Groups are created before any property is placed, so display order follows the
            // expander definition rather than property order.
            foreach (PropertyGroup group in groups)
            {
                APropertyNavBarGroup newNavBarGroup = new APropertyNavBarGroup(group);
                NavBarGroups.Add(newNavBarGroup);
            }
            //Prepare the properties
            foreach (APropertyNavBarGroup group in NavBarGroups)
            {
                // A property is added to each group whose id equals its expander id. A property
                // whose expander matches no group gets no view model at all.
                foreach (IPropertyGui prop in properties)
                {
                    if (prop.GetGroupExpander().Equals(group.PropertyGroup.GroupId))
                    {
                        PropertyControlViewModel newPropertyControlViewModel = new PropertyControlViewModel(prop, this.mainFactory);
                        // Every property view shares the panel's command, so any of them can ask
                        // the panel to refresh group views.
                        newPropertyControlViewModel.UpdateGroupViewCommand = UpdateGroupViewCommand;
                        propertiesVM.Add(prop.Name, newPropertyControlViewModel);
                        // This handler feeds edits into changedProperties; OnDispose detaches it
                        // again.
                        newPropertyControlViewModel.BaseRequestChange += PropertyControlViewModelRequestChange;
                        group.Items.Add(newPropertyControlViewModel);
                    }
                }
            }
            // Applies the initial dependency state while changedProperties is still empty.
            CheckGroupBehavior();
        }

        /// <summary>
        /// The commit prompt and the clearing of bound collections run only on the application's
        /// dispatcher thread. Detaching handlers and disposing property view models happen on any
        /// thread.
        /// </summary>
        protected override void OnDispose()
        {
            if (Application.Current != null && Application.Current.Dispatcher.Thread == Thread.CurrentThread)
            {
                CheckShouldCommit();
            }
            if (NavBarGroups != null)
            {
                foreach (ANavBarGroup group in NavBarGroups)
                {
                    // The cast throws InvalidCastException for any group that is not an
                    // APropertyNavBarGroup.
                    foreach (PropertyControlViewModel property in ((APropertyNavBarGroup)group).Items)
                    {
                        property.BaseRequestChange -= PropertyControlViewModelRequestChange;
                        property.Dispose();
                    }
                }
                if (Application.Current != null && Application.Current.Dispatcher.Thread == Thread.CurrentThread)
                {
                    // Groups are gathered into a separate list first, because removing from
                    // NavBarGroups while enumerating it would throw.
                    List<ANavBarGroup> toRemove = new List<ANavBarGroup>();
                    foreach (APropertyNavBarGroup group in NavBarGroups)
                    {
                        group.Items.Clear();
                        toRemove.Add(group);
                    }
                    foreach (ANavBarGroup group in toRemove)
                    {
                        NavBarGroups.Remove(group);
                    }
                }
            }
            // Unsubscribes only when a subscription can exist (element loaded and PropVisible
            // true) and the model is still available.
            if (Application.Current != null && Application.Current.Dispatcher.Thread == Thread.CurrentThread && itsElement != null && PropVisible && !Statics.ItsIModelIsNull)
            {
                Statics.ItsIModel.UnsubscribeAllPropertyChanges((IViewModelUpdate)this, itsElement);
            }
        }

        /// <summary>
        /// Does nothing without pending edits. Otherwise it shows the apply-or-revert dialog and
        /// then always calls PropertyCancel. If the OK handler has already applied the edits,
        /// changedProperties is empty, so that call only refreshes group behavior and clears the
        /// flag. If not, it reverts every pending edit.
        /// </summary>
        public void CheckShouldCommit()
        {
            if (!ShouldCommit)
            {
                return;
            }
            LabelControlViewModel content = new LabelControlViewModel(GuiTranslation.Translate("QuestionApplyRevertProperties"));
            ToolWindowViewModel askWindow = new ToolWindowViewModel(GuiTranslation.Translate("TitleApplyRevertProperties") + " " + itsElement.ElementAddressName + "?", content, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            askWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonApply"), true, true, GuiTranslation.Translate("ButtonRevert"), true, true);
            askWindow.OKButtonEvent += QuestionApplyButtonEvent;
            askWindow.ShowWindow(null);
            PropertyCancel();
        }

        private void QuestionApplyButtonEvent(object o, EventArgs e)
        {
            PropertyApply();
        }

        /// <summary>
        /// Runs for each edit in a property view model. It re-evaluates the property's behavior and
        /// post condition with the new string value and records the view model under the property
        /// name. Later edits to the same property keep that single entry, since the view model
        /// itself carries the current value.
        /// </summary>
        private void PropertyControlViewModelRequestChange(object sender, EventArgs e)
        {
            PropertyControlViewModel propertyControlViewModel = sender as PropertyControlViewModel;
            if (propertyControlViewModel == null)
            {
                return;
            }
            //check Xaml behavior
            IPropertyGui prop = propertyControlViewModel.BaseContent.ParentProperty;
            prop.UpdateBehaviour(propertyControlViewModel.ItsContent.StringValue);
            //check vbBehavior in networkconfigurator
            prop.CheckPostPropertyCondition(propertyControlViewModel.ItsContent.StringValue);
            if (!changedProperties.ContainsKey(prop.Name))
            {
                changedProperties.Add(prop.Name, propertyControlViewModel);
            }
            // Group dependencies are re-run only for properties that take part in one, which keeps
            // ordinary edits cheap.
            if (prop.IsInGroupDependency)
            {
                CheckGroupBehavior();
            }
            ShouldCommit = true;
        }

        /// <summary>
        /// Returns the model's copy of the element at the given address, or null when no model
        /// exists or nothing is found. With app debugging off, the processed ids come from
        /// GetTreeViewPropertyIds; with it on, an empty id list is passed.
        /// </summary>
        private IElement ProcessElementProps(IElement element)
        {
            IElement foundElement;
            if (Statics.ItsIModelIsNull)
            {
                return null;
            }
            if (showSelection == Selection.Configured)
            {
                foundElement = Statics.ItsIModel.ModelGetConfiguredElement<IElement>(element.ElementAddress);
                if (foundElement == null)
                {
                    return null;
                }
            }
            else
            {
                foundElement = Statics.ItsIModel.ModelGetMeasuredElement<IElement>(element.ElementAddress);
                if (foundElement == null)
                {
                    return null;
                }
            }

            List<PropertyIdentifier> propertyIdentifiers = new List<PropertyIdentifier>();
            if (!Statics.ItsIModel.AppDebugEnabled)
            {
                propertyIdentifiers = foundElement.GetTreeViewPropertyIds();
            }
            // Configured values are used only for a configured element with Configured selection.
            // Measured selection, or an element that is not configured, always processes Measured
            // values, even when Configured was requested.
            if (foundElement.IsConfigured)
            {
                if (showSelection == Selection.Configured)
                {
                    Logging.Write(KnownTracer.GuiProperties, TracingLevel.Information, "PropertyNavBarVM: ProcessElementProps for element {0}, Configured Values", element.ElementAddress);
                    foundElement.ProcessElementProperties(propertyIdentifiers, Selection.Configured);
                }
                else
                {
                    Logging.Write(KnownTracer.GuiProperties, TracingLevel.Information, "PropertyNavBarVM: ProcessElementProps for element {0}, Measured Values", element.ElementAddress);
                    foundElement.ProcessElementProperties(propertyIdentifiers, Selection.Measured);
                }
            }
            else
            {
                Logging.Write(KnownTracer.GuiProperties, TracingLevel.Information, "PropertyNavBarVM: ProcessElementProps for element {0}, Measured Values", element.ElementAddress);
                foundElement.ProcessElementProperties(propertyIdentifiers, Selection.Measured);
            }

            return foundElement;
        }

        /// <summary>
        /// Order matters here: pending edits for the old element are settled first, then its
        /// subscription is dropped, then the new element is resolved. If resolution fails, the
        /// method restores the cursor and returns with itsElement unchanged.
        /// </summary>
        public void ChangeElement(IElement element)
        {
            CheckShouldCommit();

            // Wait cursor for the rebuild; it is reset on both exit paths.
            Mouse.OverrideCursor = Cursors.Wait;
            if (itsElement != null && PropVisible)
            {
                Statics.ItsIModel.UnsubscribeAllPropertyChanges((IViewModelUpdate)this, itsElement);
            }
            IElement processedElement = ProcessElementProps(element);
            if (processedElement == null)
            {
                Mouse.OverrideCursor = null;
                return;
            }
            List<IProperty> properties = processedElement.GetProperties(null);
            //PropertyNavBarVM gets reused more often with the same type, instead of creating a new view we just replace the content if the type is the same
            if (itsElement != null && processedElement.GetType() == itsElement.GetType())
            {
                foreach (IPropertyGui prop in properties)
                {
                    if (propertiesVM.ContainsKey(prop.Name))
                    {
                        propertiesVM[prop.Name].ReplaceBaseContent(prop);
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GuiProperties, TracingLevel.Information, "ReplaceBaseContent in PropertyControlViewModel not possible because property {0} doesn't exist", prop.GetNetworkDefinition());
                    }
                }
            }
            else
            {
                //Create a new view
                if (NavBarGroups == null)
                {
                    NavBarGroups = new ObservableCollection<ANavBarGroup>();
                    OnPropertyChanged("NavBarGroups");
                }
                NavBarGroups.Clear();
                propertiesVM.Clear();
                // The groups are built the same way as in the constructor; only the property set
                // and the expander definition of the new element type differ.
                List<PropertyGroup> groups = Statics.ItsIModel.GetExpanderDefinition(element.GetType());
                foreach (PropertyGroup group in groups)
                {
                    APropertyNavBarGroup newNavBarGroup = new APropertyNavBarGroup(group);
                    NavBarGroups.Add(newNavBarGroup);
                }

                foreach (APropertyNavBarGroup group in NavBarGroups)
                {
                    foreach (IPropertyGui prop in properties)
                    {
                        if (prop.GetGroupExpander().Equals(group.PropertyGroup.GroupId))
                        {
                            PropertyControlViewModel newPropertyControlViewModel = new PropertyControlViewModel(prop, mainFactory);
                            newPropertyControlViewModel.UpdateGroupViewCommand = UpdateGroupViewCommand;
                            propertiesVM.Add(prop.Name, newPropertyControlViewModel);
                            newPropertyControlViewModel.BaseRequestChange += PropertyControlViewModelRequestChange;
                            group.Items.Add(newPropertyControlViewModel);
                        }
                    }
                }
            }
            // itsElement is switched only after the views are built, so CheckGroupBehavior and the
            // new subscription both use the new element.
            itsElement = processedElement;
            CheckGroupBehavior();
            if (PropVisible)
            {
                Statics.ItsIModel.SubscribeAllPropertyChanges((IViewModelUpdate)this, itsElement);
            }
            OnPropertyChanged("UrlElement");
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Builds one property-to-string map from the pending edits. A changed main content takes
        /// precedence over changed extra content, and entries where neither changed are left out.
        /// changedProperties is still cleared afterwards. Example: a combo box shows view index 2
        /// and a dependency maps it to model index 3, so "3" is applied; if no dependency maps it
        /// differently, the content's StringValue is applied instead.
        /// </summary>
        public void PropertyApply(bool skipWarningCheck = false)
        {
            Dictionary<IPropertyGui, string> propertiesToApplyDict = new Dictionary<IPropertyGui, string>();
            List<string> propertyChangeWarnings = new List<string>();
            foreach (KeyValuePair<string, PropertyControlViewModel> keyValuePair in changedProperties)
            {
                IPropertyGui prop = keyValuePair.Value.BaseContent.ParentProperty;
                if (keyValuePair.Value.ItsContent.ValueChanged)
                {
                    if (CheckIndexTranslation(prop, keyValuePair.Value.ItsContent.IntValue, out int index))
                    {
                        propertiesToApplyDict.Add(prop, index.ToString());
                    }
                    else
                    {
                        propertiesToApplyDict.Add(prop, keyValuePair.Value.ItsContent.StringValue);
                    }
                }
                else if (keyValuePair.Value.ExtraPropertyContent.ValueChanged)
                {
                    propertiesToApplyDict.Add(prop, keyValuePair.Value.ExtraPropertyContent.StringValue);
                }
            }

            if (!skipWarningCheck && propertyChangeWarnings.Count != 0)
            {
                LabelControlViewModel content = new LabelControlViewModel(string.Join("\r\n", propertyChangeWarnings));
                ToolWindowViewModel askWindow = new ToolWindowViewModel(GuiTranslation.Translate("TitlePropertyChangeWarning") + " " + itsElement.ElementAddressName, content, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
                askWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonApply"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
                askWindow.OKButtonEvent += QuestionApplyAfterWarningButtonEvent;
                if (!askWindow.ShowWindow(null))
                {
                    PropertyCancel();
                    return;
                }
            }
            else
            {
                // All collected values go to the model in one call, then the tracking state is
                // reset, which disables Apply and Cancel.
                Statics.ItsIModel.ApplyProperties(propertiesToApplyDict);
                changedProperties.Clear();
                ShouldCommit = false;
            }
        }

        /// <summary>
        /// Handles the special case that the user interface shows a view that already is different to the model
        /// Relevant for msap rows
        /// </summary>
        /// <param name="propertyGui">Property that has to be checked</param>
        /// <param name="selectedIndexFromView">selected index from user interface</param>
        /// <param name="selectedIndexToModel">Returns the index that has to be applied to the model</param>
        /// <returns>Returns true if indices are different</returns>
        private bool CheckIndexTranslation(IPropertyGui propertyGui, int selectedIndexFromView,
            out int selectedIndexToModel)
        {
            // Only a NetworkElementGui that has group dependencies can translate. Dependencies are
            // tried in order and the first whose index differs wins. On false,
            // selectedIndexToModel holds whatever the last dependency returned, or the default,
            // and callers ignore it.
            selectedIndexToModel = default;
            if (!(itsElement is NetworkElementGui element) || element.GroupDependencies.Count == 0)
            {
                return false;
            }

            foreach (IPropertyGroupDependency propertyGroupDependency in element.GroupDependencies)
            {
                selectedIndexToModel = propertyGroupDependency.TranslateIndexFromViewToModel(propertyGui, selectedIndexFromView);
                if (selectedIndexToModel != selectedIndexFromView)
                {
                    return true;
                }
            }

            return false;
        }

        private void QuestionApplyAfterWarningButtonEvent(object sender, EventArgs e)
        {
            PropertyApply(true);
        }

        /// <summary>
        /// Each pending view model is refreshed with UpdateTarget(false), and its behavior is
        /// re-evaluated with the resulting string value.
        /// </summary>
        public void PropertyCancel()
        {
            //Get list of changed properties before updating the target, trigger properties may be changed in revert process
            foreach (PropertyControlViewModel propertyControlViewModel in changedProperties.Values.ToList())
            {
                IPropertyGui prop = propertyControlViewModel.BaseContent.ParentProperty;
                propertyControlViewModel.UpdateTarget(false);
                prop.UpdateBehaviour(propertyControlViewModel.ItsContent.StringValue);
            }
            changedProperties.Clear();
            // Runs after clearing, so the dependencies evaluate against an empty change set.
            CheckGroupBehavior();
            ShouldCommit = false;
        }

        #region Commands

        /// <summary>
        /// Applies an implicit property
        /// </summary>
        public ICommand ApplyPropCommand
        {
            get
            {
                // Created lazily once and then reused. It can execute only while ShouldCommit is
                // true.
                return applyPropCommand ?? (applyPropCommand = new RelayCommand<object>(
                           param =>
                           {
                               ApplyProps(param);
                           }, (param) => CanApply));
            }
        }

        private bool CanApply => ShouldCommit;

        private void ApplyProps(object param)
        {
            PropertyApply();
        }

        public ICommand CancelPropCommand
        {
            get
            {
                // Same pattern as ApplyPropCommand, gated on the same flag through CanCancel.
                return cancelPropCommand ?? (cancelPropCommand = new RelayCommand<object>(
                           param =>
                           {
                               CancelProps(param);
                           }, (param) => CanCancel));
            }
        }

        private bool CanCancel => ShouldCommit;

        private void CancelProps(object param)
        {
            PropertyCancel();
        }

        /// <summary>
        /// These IViewModelUpdate callbacks do nothing, so model notifications of these kinds leave
        /// the panel as it is.
        /// </summary>
        public void ElementUpdated(IElement element) { }

        public void ElementNameChanged(IElement element) { }

        public void ElementsAdded(IElement parentElement, IList<IElement> childElements) { }

        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements) { }

        public void Subscribe() { }

        public void UnSubscribe() { }

        public void AddLogLine(string time, string user, string address, string text) { }

        /// <summary>
        /// Has no can-execute condition, so it is always executable. Property view models receive
        /// it at creation and pass themselves as the parameter.
        /// </summary>
        public ICommand UpdateGroupViewCommand => updateGroupViewCommand ?? (updateGroupViewCommand = new RelayCommand<object>((param) =>
        {
            UpdateGroupView(param);
        }));

        /// <summary>
        /// Ignores any parameter that is not a PropertyControlViewModel with a parent property.
        /// </summary>
        private void UpdateGroupView(object param)
        {
            if (!(param is PropertyControlViewModel viewModel))
            {
                return;
            }
            IPropertyGui prop = viewModel.BaseContent.ParentProperty;
            if (prop == null)
            {
                return;
            }
            // to push changes on GUI, like the combobox for redundancy mode in PlanningElement, update behaviours
            CheckGroupBehavior();
            // check dependencies, which MUST NOT contain element currently changed, to do not interfere with its real update values
            NetworkElementGui networkelement = itsElement as NetworkElementGui;
            // The main content is redrawn only for an element that has dependencies, and only if
            // none of them lists this property in its combo box or string maps. The extra content
            // below is refreshed in every case that gets this far.
            if (networkelement != null && networkelement.GroupDependencies.Count > 0 &&
                !networkelement.GroupDependencies.Any(gd => gd.PropertiesComboBoxList.ContainsKey(prop.Name)) &&
                !networkelement.GroupDependencies.Any(gd => gd.PropertiesString.ContainsKey(prop.Name)))
            {
                viewModel.ItsContent.UpdateView(viewModel.BaseContent);
            }
            viewModel.ExtraPropertyContent.UpdateView(prop.PropertyImplementationGUI.GetExtraInfoValue(), prop.PropertyImplementationGUI.GetSelectedExtraItemsIndex());
        }

        #endregion Commands

        /// <summary>
        /// Returns at once for elements without group dependencies. For each dependency, in order,
        /// it shares the change set, calls CheckBehaviors, and then applies that dependency's
        /// results to the view models. Keys with no matching view model are ignored, and a later
        /// dependency overwrites an earlier one for the same key.
        /// </summary>
        private void CheckGroupBehavior()
        {
            NetworkElementGui networkelement = itsElement as NetworkElementGui;
            if (networkelement == null || networkelement.GroupDependencies.Count == 0)
            {
                return;
            }

            foreach (IPropertyGroupDependency propertyGroupDependency in networkelement.GroupDependencies)
            {
                // Assigned before CheckBehaviors so the dependency evaluates against the pending
                // edits.
                propertyGroupDependency.ChangedProperties = changedProperties;
                propertyGroupDependency.CheckBehaviors();
                foreach (KeyValuePair<string, List<string>> propertyComboBoxList in propertyGroupDependency.PropertiesComboBoxList)
                {
                    // A combo box list is rebuilt only when the dependency's active view differs
                    // from the view model's CustomView. Example: CustomView "A" and ActiveView "B"
                    // cause the items to be cleared, the selection reset to -1, the new items
                    // added, and CustomView set to "B". The next call with "B" skips the rebuild
                    // and keeps the selection.
                    if (propertiesVM.ContainsKey(propertyComboBoxList.Key) && ((BaseXContentControl)propertiesVM[propertyComboBoxList.Key]).ItsContent is ComboBoxControlViewModel viewModel)
                    {
                        if (propertyGroupDependency.ActiveView.ContainsKey(propertyComboBoxList.Key) &&
                            !string.Equals(viewModel.CustomView, propertyGroupDependency.ActiveView[propertyComboBoxList.Key]))
                        {
                            viewModel.ComboBoxItems.Clear();
                            viewModel.IntValue = -1;
                            foreach (string newComboBoxItem in propertyComboBoxList.Value)
                            {
                                viewModel.ComboBoxItems.Add(newComboBoxItem);
                            }
                            viewModel.CustomView = propertyGroupDependency.ActiveView[propertyComboBoxList.Key];
                        }
                    }
                }
                foreach (ANavBarGroup anavBarGroup in NavBarGroups)
                {
                    APropertyNavBarGroup propertyNavBarGroup = anavBarGroup as APropertyNavBarGroup;
                    // Only groups listed in PropertyGroupsGui get their visibility set; other
                    // groups keep theirs.
                    if (propertyNavBarGroup != null && propertyGroupDependency.PropertyGroupsGui.ContainsKey(propertyNavBarGroup.PropertyGroup.GroupId))
                    {
                        propertyNavBarGroup.IsGroupVisible = propertyGroupDependency.GetGroupVisibility(propertyNavBarGroup.PropertyGroup.GroupId, networkelement.ElementAddress);
                    }
                }
                foreach (KeyValuePair<PropertyGroup, string> group in propertyGroupDependency.PropertyGroupsHeaders)
                {
                    // Matches by GroupId; a header with no matching group is dropped.
                    APropertyNavBarGroup navBarGroup = NavBarGroups.OfType<APropertyNavBarGroup>().FirstOrDefault(x => x.PropertyGroup.GroupId == group.Key.GroupId);
                    if (navBarGroup != null)
                    {
                        navBarGroup.Header = group.Value;
                    }
                }
                // SetType is called on the view model of each property named for reload.
                foreach (string prop in propertyGroupDependency.PropertiesToReload)
                {
                    if (propertiesVM.ContainsKey(prop))
                    {
                        propertiesVM[prop].SetType();
                    }
                }
                foreach (KeyValuePair<string, bool> kvp in propertyGroupDependency.PropertiesEnable)
                {
                    if (propertiesVM.ContainsKey(kvp.Key))
                    {
                        propertiesVM[kvp.Key].PropertyEnabled = kvp.Value;
                    }
                }
                foreach (KeyValuePair<string, bool> kvp in propertyGroupDependency.PropertiesVisible)
                {
                    if (propertiesVM.ContainsKey(kvp.Key))
                    {
                        propertiesVM[kvp.Key].PropertyVisible = kvp.Value;
                    }
                }
                // Integer values are written before string values, so a property listed in both
                // maps ends with the string write applied last.
                foreach (KeyValuePair<string, int> kvp in propertyGroupDependency.PropertiesInt)
                {
                    if (propertiesVM.ContainsKey(kvp.Key))
                    {
                        ((BaseXContentControl)propertiesVM[kvp.Key]).ItsContent.IntValue = kvp.Value;
                    }
                }
                foreach (KeyValuePair<string, string> kvp in propertyGroupDependency.PropertiesString)
                {
                    if (propertiesVM.ContainsKey(kvp.Key))
                    {
                        ((BaseXContentControl)propertiesVM[kvp.Key]).ItsContent.StringValue = kvp.Value;
                    }
                }
                // Labels are written through a cast to ContentControlViewModel, which throws for
                // any other view model type.
                foreach (KeyValuePair<string, string> kvp in propertyGroupDependency.PropertiesLabel)
                {
                    if (propertiesVM.ContainsKey(kvp.Key))
                    {
                        ((ContentControlViewModel)propertiesVM[kvp.Key]).GuiLabel = kvp.Value;
                    }
                }
            }
        }
    }
}
