/*
 * Builds a two-level list of protocol categories and protocol types from the model, keeps row tags
 * for every protocol of those types, and tracks a selection chain from category to type to
 * protocol. Init clears everything and adds each model protocol type that has a wizard with an
 * Xtran usage, passes AddProtocolType's checks and supports the current Mode. The three
 * dictionaries map model elements to their row tags, which blocks duplicates and lets selection
 * and update calls find rows. Selecting a row in ProtocolTypes derives the category and type,
 * refills FilteredProtocols and may install a wizard-supplied custom protocol control; each
 * selection change raises its own event. Model notifications arrive through the IViewModelUpdate
 * methods, which requeue themselves onto the dispatcher thread when called from another thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using DevExpress.Xpf.CodeView;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Exposes protocol categories, types and protocols as bindable row collections and reports
    /// selection changes through three events.
    /// </summary>
    public class ProtocolListVM : BaseControl, IViewModelUpdate
    {
        public event EventHandler<ProtocolCategorySelectedEventArgs> ProtocolCategorySelected;
        /// <summary>
        /// Copies the delegate to a local before invoking, so a subscriber removing itself on
        /// another thread between the null check and the call cannot cause a null reference.
        /// </summary>
        protected virtual void OnProtocolCategorySelected(ProtocolCategorySelectedEventArgs protocolCategorySelectedEventArgs)
        {
            var handler = ProtocolCategorySelected;
            handler?.Invoke(this, protocolCategorySelectedEventArgs);
        }

        public event EventHandler<ProtocolTypeSelectedEventArgs> ProtocolTypeSelected;
        protected virtual void OnProtocolTypeSelected(ProtocolTypeSelectedEventArgs protocolTypeSelectedEventArgs)
        {
            var handler = ProtocolTypeSelected;
            handler?.Invoke(this, protocolTypeSelectedEventArgs);
        }

        public event EventHandler<ProtocolSelectedEventArgs> ProtocolSelected;
        protected virtual void OnProtocolSelected(ProtocolSelectedEventArgs protocolSelectedEventArgs)
        {
            var handler = ProtocolSelected;
            handler?.Invoke(this, protocolSelectedEventArgs);
        }

        /// <summary>
        /// The list mode; AddProtocolType drops types that do not support it, so changing it
        /// rebuilds the lists.
        /// </summary>
        ProtocolListMode mode;
        ProtocolCategory? selectedProtocolCategory;
        ProtocolType selectedProtocolType;
        Protocol selectedProtocol;
        RowTag selectedProtocolTypeRowTag;
        ProtocolRowTag selectedProtocolRowTag;
        ICommand loadCommand;
        ICommand configProtocolTypeCommand;
        ICommand createProtocolCommand;
        ICommand modifyProtocolCommand;
        ICommand deleteProtocolCommand;
        ICommand showTypeGraphCommand;

        /// <summary>
        /// Keyed by model element; used both to skip duplicates and to look up the row to select,
        /// update or remove.
        /// </summary>
        readonly Dictionary<ProtocolCategory, ProtocolCategoryRowTag> rowTagPerProtocolCategory = new Dictionary<ProtocolCategory, ProtocolCategoryRowTag>();
        readonly Dictionary<ProtocolType, ProtocolTypeRowTag> rowTagPerProtocolType = new Dictionary<ProtocolType, ProtocolTypeRowTag>();
        readonly Dictionary<Protocol, ProtocolRowTag> rowTagPerProtocol = new Dictionary<Protocol, ProtocolRowTag>();
        /// <summary>
        /// True only after CheckProtocolListCustom has installed and wired a custom protocol
        /// control.
        /// </summary>
        bool protocolListCustomized;
        ICustomProtocolControl customProtocolListVM;

        public ProtocolListMode Mode
        {
            get { return mode; }
            // Init clears the selection fields directly, so after a mode change nothing is
            // selected and no selection events are raised for that reset.
            set
            {
                if (mode == value)
                    return;
                mode = value;
                Init();
                OnPropertyChanged("Mode");
            }
        }

        public ProtocolCategory? SelectedProtocolCategory
        {
            get { return selectedProtocolCategory; }
            // Refilters before raising the event; FilteredProtocols depends only on the type, so a
            // category alone leaves it empty.
            private set
            {
                if (selectedProtocolCategory == value)
                    return;
                selectedProtocolCategory = value;
                UpdateFilteredProtocols();
                OnProtocolCategorySelected(new ProtocolCategorySelectedEventArgs(SelectedProtocolCategory));
                OnPropertyChanged("SelectedProtocolCategory");
            }
        }

        public ProtocolType SelectedProtocolType
        {
            get { return selectedProtocolType; }
            // CheckProtocolListCustom runs before UpdateFilteredProtocols so a newly installed
            // custom control receives the filtered rows of the new type, and a removed one
            // receives none.
            private set
            {
                if (selectedProtocolType == value)
                    return;
                selectedProtocolType = value;
                CheckProtocolListCustom(selectedProtocolType);
                UpdateFilteredProtocols();
                OnProtocolTypeSelected(new ProtocolTypeSelectedEventArgs(SelectedProtocolType));
                OnPropertyChanged("SelectedProtocolType");
            }
        }

        /// <summary>
        /// Replaces any installed custom control with the one offered by the wizard named after the
        /// type's element name plus "wizard"; returns true only when such a control was installed
        /// and wired. Any step that finds nothing returns false with the list left uncustomized.
        /// </summary>
        private bool CheckProtocolListCustom(ProtocolType selectedProtocolType)
        {
            if (CustomProtocolListVM != null)
            {
                // Detaches the previous control before dropping it, so it stops reacting to graph
                // events.
                CustomProtocolListVM.RemoveGraphEvents();
            }
            CustomProtocolListVM = null;
            ProtocolListCustomized = false;
            // A command whose CanExecute is always false disables the configure action until a
            // wizard supplies its own.
            ConfigProtocolTypeCommand = new RelayCommand(() => { }, () => { return false; });

            if (selectedProtocolType == null)
            {
                return false;
            }

            GuiWizard formWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(selectedProtocolType.GetElementName() + "wizard");
            if (formWizard == null)
            {
                return false;
            }

            ResourceDictionary res = System.Windows.Application.Current.Resources;
            // The Contains check merges the wizard's resources only once, however often the same
            // type is selected again.
            if (!res.MergedDictionaries.Contains(formWizard.WizardXamlResourceDict))
            {
                res.MergedDictionaries.Add(formWizard.WizardXamlResourceDict);
            }

            IProtocolWizardToMiniAppInfo protocolWizard = formWizard.GetWizardInfo() as IProtocolWizardToMiniAppInfo;
            if (protocolWizard == null)
            {
                return false;
            }
            // This is set before the custom control check, so a wizard without a custom control
            // still enables its configure command.
            ConfigProtocolTypeCommand = protocolWizard.ConfigProtocolTypeCommand;
            protocolWizard.SelectedProtocolType = selectedProtocolType;
           
            ICustomProtocolControl customProtocolListControl = protocolWizard.CustomProtocolControlVM() as ICustomProtocolControl;
            if (customProtocolListControl == null)
            {
                return false;
            }

            CustomProtocolListVM = customProtocolListControl;
            // Shares this view model's selection and create, modify, delete and graph commands, so
            // the custom control's buttons act on the same state; the references are copied at
            // this moment.
            CustomProtocolListVM.SelectedProtocolRowTagCommand = SelectedProtocolRowTagCommand;
            CustomProtocolListVM.CreateCommand = CreateProtocolCommand;
            CustomProtocolListVM.ModifyCommand = ModifyProtocolCommand;
            CustomProtocolListVM.DeleteCommand = DeleteProtocolCommand;
            CustomProtocolListVM.ShowTypeGraphCommand = ShowTypeGraphCommand;
            CustomProtocolListVM.Mode = Mode;
            ProtocolListCustomized = true;
            // The wizard info is disposed once its command and control have been taken from it.
            IDisposable dis = protocolWizard as System.IDisposable;
            if (dis != null)
                dis.Dispose();
            return true;
        }

        public Protocol SelectedProtocol
        {
            get { return selectedProtocol; }
            // No equality check: every assignment, including null or the same protocol, raises
            // ProtocolSelected.
            private set
            {
                selectedProtocol = value;
                OnProtocolSelected(new ProtocolSelectedEventArgs(SelectedProtocol));
                OnPropertyChanged("SelectedProtocol");
            }
        }

        /// <summary>
        /// Holds category rows and type rows in insertion order; because types are added in sorted
        /// order, a category row appears just before the first type of that category.
        /// </summary>
        public ObservableCollection<RowTag> ProtocolTypes { get; } = new ObservableCollection<RowTag>();

        /// <summary>
        /// Rows for every protocol of every listed type; FilteredProtocols is the subset for
        /// SelectedProtocolType and is rebuilt from this list.
        /// </summary>
        public ObservableCollection<ProtocolRowTag> AllProtocols { get; } = new ObservableCollection<ProtocolRowTag>();

        public ObservableCollection<ProtocolRowTag> FilteredProtocols { get; } = new ObservableCollection<ProtocolRowTag>();

        /// <summary>
        /// Cleared on every change of SelectedProtocolRowTag.
        /// </summary>
        public ObservableCollection<ProtocolRowTag> ProtocolsSelection { get; set; } = new ObservableCollection<ProtocolRowTag>();

        /// <summary>
        /// Builds a new dictionary on each read, so callers get a snapshot that later adds or
        /// removes do not change.
        /// </summary>
        public Dictionary<IElement, ElementRowTag> ProtocolRowTags { get { return rowTagPerProtocol.ToDictionary(kvp => (IElement)kvp.Key, kvp => (ElementRowTag)kvp.Value); } }

        /// <summary>
        /// Moves the highlight to the new row, then derives category and type from the row's kind;
        /// for example, a type row sets the category to that type's category and the type to
        /// itself, while a category row sets the category and clears the type.
        /// </summary>
        public RowTag SelectedProtocolTypeRowTag
        {
            get { return selectedProtocolTypeRowTag; }
            set
            {
                if (selectedProtocolTypeRowTag == value)
                    return;
                if (SelectedProtocolTypeRowTag != null)
                    SelectedProtocolTypeRowTag.RowHighlighted = false;
                selectedProtocolTypeRowTag = value;
                if (SelectedProtocolTypeRowTag != null)
                    SelectedProtocolTypeRowTag.RowHighlighted = true;

                ProtocolCategoryRowTag protocolCategoryRowTag = SelectedProtocolTypeRowTag as ProtocolCategoryRowTag;
                ProtocolTypeRowTag protocolTypeRowTag = SelectedProtocolTypeRowTag as ProtocolTypeRowTag;
                if (protocolCategoryRowTag != null)
                {
                    // Category is assigned before type, so listeners see ProtocolCategorySelected
                    // first; each setter refilters, so UpdateFilteredProtocols may run twice here.
                    SelectedProtocolCategory = protocolCategoryRowTag.ProtocolCategory;
                    SelectedProtocolType = null;
                    // If the type was already null its setter returns early and
                    // CheckProtocolListCustom does not run, so the configure command is disabled
                    // explicitly.
                    ResetButtons();
                }
                else if (protocolTypeRowTag != null)
                {
                    SelectedProtocolCategory = protocolTypeRowTag.ProtocolType.ProtocolCategory;
                    SelectedProtocolType = protocolTypeRowTag.ProtocolType;
                }
                else
                {
                    SelectedProtocolCategory = null;
                    SelectedProtocolType = null;
                    ResetButtons();
                }

                // Any protocol selection is dropped, because the selected protocol may not belong
                // to the newly selected type.
                SelectedProtocolRowTag = null;
                OnPropertyChanged("SelectedProtocolTypeRowTag");
            }
        }

        /// <summary>
        /// Assigning the row that is already selected deselects it: clicking row R selects R,
        /// clicking R again sets null and raises ProtocolSelected with null.
        /// </summary>
        public ProtocolRowTag SelectedProtocolRowTag
        {
            get { return selectedProtocolRowTag; }
            set
            {
                if (selectedProtocolRowTag == value)
                    value = null;
                if (SelectedProtocolRowTag != null)
                    SelectedProtocolRowTag.RowHighlighted = false;
                selectedProtocolRowTag = value;
                ProtocolsSelection.Clear();
                if (SelectedProtocolRowTag != null)
                    SelectedProtocolRowTag.RowHighlighted = true;

                // Keeps SelectedProtocol in step with the row, which raises ProtocolSelected on
                // every assignment.
                SelectedProtocol = SelectedProtocolRowTag?.Protocol;
                OnPropertyChanged("SelectedProtocolRowTag");
            }
        }

        public ICommand LoadCommand
        {
            get { return loadCommand; }
            set
            {
                loadCommand = value;
                OnPropertyChanged("LoadCommand");
            }
        }

        public ICommand ConfigProtocolTypeCommand
        {
            get { return configProtocolTypeCommand; }
            set
            {
                configProtocolTypeCommand = value;
                OnPropertyChanged("ConfigProtocolTypeCommand");
            }
        }

        /// <summary>
        /// CheckProtocolListCustom copies this into the custom control when a type is selected, so
        /// assigning a new command afterwards does not reach an already installed control; the same
        /// holds for the modify, delete and graph commands.
        /// </summary>
        public ICommand CreateProtocolCommand
        {
            get { return createProtocolCommand; }
            set
            {
                createProtocolCommand = value;
                OnPropertyChanged("CreateProtocolCommand");
            }
        }

        public ICommand ModifyProtocolCommand
        {
            get { return modifyProtocolCommand; }
            set
            {
                modifyProtocolCommand = value;
                OnPropertyChanged("ModifyProtocolCommand");
            }
        }

        public ICommand DeleteProtocolCommand
        {
            get { return deleteProtocolCommand; }
            set
            {
                deleteProtocolCommand = value;
                OnPropertyChanged("DeleteProtocolCommand");
            }
        }

        public ICommand ShowTypeGraphCommand
        {
            get { return showTypeGraphCommand; }
            set
            {
                showTypeGraphCommand = value;
                OnPropertyChanged("ShowTypeGraphCommand");
            }
        }

        public bool ProtocolListCustomized
        {
            get { return protocolListCustomized; }
            set
            {
                protocolListCustomized = value;
                OnPropertyChanged("ProtocolListCustomized");
            }
        }

        /// <summary>
        /// Set to a wired control by CheckProtocolListCustom and back to null at the start of every
        /// type change.
        /// </summary>
        public ICustomProtocolControl CustomProtocolListVM
        {
            get { return customProtocolListVM; }
            set
            {
                customProtocolListVM = value;
                OnPropertyChanged("CustomProtocolListVM");
            }
        }

        ICommand selectedProtocolRowTagCommand;
        public ICommand SelectedProtocolRowTagCommand
        {
            // Created on first read and then reused, so the custom control and any bindings share
            // one instance.
            get { return selectedProtocolRowTagCommand ?? (selectedProtocolRowTagCommand = new RelayCommand<object>(SelectProtocolRowTag)); }
        }

        /// <summary>
        /// Ignores parameters that are not ProtocolRowTag; a valid row goes through the setter, so
        /// passing the selected row again deselects it.
        /// </summary>
        private void SelectProtocolRowTag(object param)
        {
            ProtocolRowTag protocolRowTag = param as ProtocolRowTag;
            if (protocolRowTag == null)
                return;
            SelectedProtocolRowTag = protocolRowTag;
        }

        /// <summary>
        /// Subscribes to model notifications, builds the lists for the default mode, then disables
        /// the configure command.
        /// </summary>
        public ProtocolListVM()
        {
            Subscribe();
            Init();
            ResetButtons();
        }

        protected override void Dispose(bool disposing)
        {
            // The IsDisposed guard makes repeated calls do nothing; in the disposing path,
            // subscribers are dropped before the lists are cleared.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    ProtocolCategorySelected = null;
                    ProtocolTypeSelected = null;
                    ProtocolSelected = null;

                    Clear();
                }
                base.Dispose(disposing);
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Writes the backing fields directly, so no events or property notifications fire and old
        /// rows keep their highlight flags. FilteredProtocols is not cleared here; Init rebuilds it
        /// through UpdateFilteredProtocols.
        /// </summary>
        protected virtual void Clear()
        {
            selectedProtocolTypeRowTag = null;
            selectedProtocolRowTag = null;
            selectedProtocolCategory = null;
            selectedProtocolType = null;
            selectedProtocol = null;

            ProtocolTypes.Clear();
            AllProtocols.Clear();
            rowTagPerProtocolCategory.Clear();
            rowTagPerProtocolType.Clear();
            rowTagPerProtocol.Clear();
        }

        /// <summary>
        /// Rebuilds rows for the current Mode; types without a wizard, or whose wizard usage is
        /// neither Xtran value, are left out.
        /// </summary>
        private void Init()
        {
            Clear();

            var protocolTypes = Statics.ItsIModel.GetProtocolTypes();
            var protocolTypeComparer = new ProtocolTypeComparer();
            // Sorts the list returned by the model in place, which fixes the order of rows in
            // ProtocolTypes.
            protocolTypes.Sort(protocolTypeComparer);

            foreach (var pt in protocolTypes)
            {
                GuiWizard formWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(pt.GetElementName() + "wizard");
                if (formWizard == null)
                {
                    continue;
                }

                if (formWizard.WizardUsage == GuiWizard.EnumWizardUsage.UsedInXtran || formWizard.WizardUsage == GuiWizard.EnumWizardUsage.UsedInBothFemAndXtran)
                {
                    // Add only protocol types that can have an wizard with the right wizard usage
                    AddProtocolType(pt);
                }
            }

            UpdateFilteredProtocols();
        }

        void ResetButtons()
        {
            ConfigProtocolTypeCommand = new RelayCommand(() => { }, () => { return false; });
        }

        /// <summary>
        /// Skips null, Hidden-category, already listed and mode-unsupported types. For two types A
        /// and B of one category, A adds the category row and its own row, B adds only its own row;
        /// each then adds rows for its current Protocol children.
        /// </summary>
        private void AddProtocolType(ProtocolType protocolType)
        {
            if (protocolType == null || protocolType.ProtocolCategory == ProtocolCategory.Hidden || rowTagPerProtocolType.ContainsKey(protocolType))
                return;
            if (!protocolType.SupportsProtocolListMode(Mode))
                return;
            var protocolCategory = protocolType.ProtocolCategory;
            ProtocolCategoryRowTag protocolCategoryRowTag;
            if (!rowTagPerProtocolCategory.ContainsKey(protocolCategory))
            {
                protocolCategoryRowTag = new ProtocolCategoryRowTag(protocolCategory);
                rowTagPerProtocolCategory.Add(protocolCategory, protocolCategoryRowTag);
                ProtocolTypes.Add(protocolCategoryRowTag);
            }
            var protocolTypeRowTag = new ProtocolTypeRowTag(protocolType);
            rowTagPerProtocolType.Add(protocolType, protocolTypeRowTag);
            ProtocolTypes.Add(protocolTypeRowTag);
            var res = MethodResult.OK;
            // Children that are not Protocol are ignored; AddProtocol skips any already present.
            foreach (var protocol in protocolType.GetListChildren(ref res).OfType<Protocol>())
            {
                AddProtocol(protocol);
            }
        }

        /// <summary>
        /// Adds to AllProtocols only; callers run UpdateFilteredProtocols afterwards to refresh the
        /// filtered view.
        /// </summary>
        private void AddProtocol(Protocol protocol)
        {
            if (protocol == null || rowTagPerProtocol.ContainsKey(protocol))
                return;
            var protocolRowTag = new ProtocolRowTag(protocol);
            rowTagPerProtocol.Add(protocol, protocolRowTag);
            AllProtocols.Add(protocolRowTag);
        }

        private void RemoveProtocol(Protocol protocol)
        {
            if (protocol == null || !rowTagPerProtocol.ContainsKey(protocol))
                return;
            var protocolRowTag = rowTagPerProtocol[protocol];
            // Deselects first, so the highlight and SelectedProtocol are cleared while the row
            // still exists.
            if (SelectedProtocolRowTag == protocolRowTag)
                SelectedProtocolRowTag = null;
            AllProtocols.Remove(protocolRowTag);
            rowTagPerProtocol.Remove(protocol);
        }

        /// <summary>
        /// Returns false without changing the selection when the category has no row in the current
        /// list.
        /// </summary>
        public bool SelectProtocolCategory(ProtocolCategory protocolCategory)
        {
            if (!rowTagPerProtocolCategory.ContainsKey(protocolCategory))
                return false;
            SelectedProtocolTypeRowTag = rowTagPerProtocolCategory[protocolCategory];
            return true;
        }

        /// <summary>
        /// Returns false for null or unlisted types; otherwise selection goes through the row
        /// setter, which also clears the protocol selection when the row changes.
        /// </summary>
        public bool SelectProtocolType(ProtocolType protocolType)
        {
            if (protocolType == null || !rowTagPerProtocolType.ContainsKey(protocolType))
                return false;
            SelectedProtocolTypeRowTag = rowTagPerProtocolType[protocolType];
            return true;
        }

        /// <summary>
        /// Selects the parent type row, then the protocol row. If the type row was already selected
        /// its setter returns early and the protocol row stays selected, so the inequality check
        /// keeps the toggle rule from deselecting it.
        /// </summary>
        public bool SelectProtocol(Protocol protocol)
        {
            if (protocol == null || !rowTagPerProtocol.ContainsKey(protocol))
                return false;
            var protocolType = protocol.Parent as ProtocolType;
            if (protocolType == null)
                return false;
            SelectedProtocolTypeRowTag = rowTagPerProtocolType[protocolType];
            if (SelectedProtocolRowTag != rowTagPerProtocol[protocol])
                SelectedProtocolRowTag = rowTagPerProtocol[protocol];
            return true;
        }

        /// <summary>
        /// Matches each row's protocol type against SelectedProtocolType; with no type selected the
        /// list stays empty. The custom control gets its own copy of the rows.
        /// </summary>
        protected virtual void UpdateFilteredProtocols()
        {
            FilteredProtocols.Clear();
            if (SelectedProtocolType != null)
                FilteredProtocols.AddRange(AllProtocols.Where(rt => rt.Protocol.ProtocolType == SelectedProtocolType));
            if (ProtocolListCustomized)
            {
                CustomProtocolListVM.UpdateProtocols(new System.Collections.Generic.List<ProtocolRowTag>(FilteredProtocols));
            }
        }

        #region Implementation of IViewModelUpdate
        /// <summary>
        /// Off the dispatcher thread, queues UpdateElement with the element's parent and the
        /// element, then returns; the update runs later and only the direct path writes the debug
        /// log.
        /// </summary>
        public void ElementUpdated(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new UpdateElementDelegate(UpdateElement), element.Parent, new object[] { element });
                return;
            }

            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "ProtocolList VM: ElementUpdated {0}", element.ElementAddress.ToString());
            UpdateElement(element.Parent, element);
        }

        /// <summary>
        /// The delegate's two-element signature binds to the two-argument ElementNameChanged
        /// overload, so the queued call does the update rather than re-entering this method.
        /// </summary>
        public void ElementNameChanged(IElement element)
        {
            if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new ElementNameChangedDelegate(ElementNameChanged), element.Parent, new object[] { element });
                return;
            }
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "ProtocolList VM: ElementNameChanged {0}", element.ElementAddress.ToString());
            ElementNameChanged(element.Parent, element);
        }

        /// <summary>
        /// Same dispatcher handoff as above; the child list is passed as it stands, so the queued
        /// call sees whatever the list contains when it runs.
        /// </summary>
        public void ElementsAdded(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new AddElementsDelegate(AddElements), parentElement, new object[] { childElements });
                return;
            }
            AddElements(parentElement, childElements);
        }

        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements)
        {
            if (Application.Current.Dispatcher.Thread != System.Threading.Thread.CurrentThread)
            {
                Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Normal,
                    new DeleteElementsDelegate(DeleteElements), parentElement, new object[] { childElements });
                return;
            }
            DeleteElements(parentElement, childElements);
        }

        /// <summary>
        /// Registers for element notifications under the ncElements profile and for state changes;
        /// UnSubscribe removes both registrations.
        /// </summary>
        public void Subscribe()
        {
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.SubscribeStateChanges(this);
        }

        public void UnSubscribe()
        {
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ncElements, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);
        }

        /// <summary>
        /// Empty: log lines from the model are ignored here.
        /// </summary>
        public void AddLogLine(string time, string user, string address, string text)
        {
        }
        #endregion

        #region Implementation of IViewModelUpdate Delegate
        /// <summary>
        /// Acts only on port-address elements that are Protocol. A listed protocol has its row
        /// refreshed and, if installed, the custom control is told.
        /// </summary>
        public void UpdateElement(IElement parentElement, IElement childElement)
        {
            AddressType addressType = childElement.ElementAddress.AddressType;

            if (addressType == AddressType.PortAddress)
            {
                var protocol = childElement as Protocol;
                if (protocol != null)
                {
                    if (rowTagPerProtocol.ContainsKey(protocol))
                    {
                        rowTagPerProtocol[protocol].UpdateRow();

                        if (CustomProtocolListVM != null)
                        {
                            CustomProtocolListVM.UpdateElement(protocol);
                        }
                    }
            
                    // Reset not selected rows
                    if (selectedProtocol == null)
                        OnProtocolSelected(new ProtocolSelectedEventArgs(null));

                    // Update selected row
                    if (selectedProtocol != null && selectedProtocol.Equals(protocol))
                        OnProtocolSelected(new ProtocolSelectedEventArgs(SelectedProtocol));
                }
            }
        }

        /// <summary>
        /// Refreshes the display name, then refilters so the filtered list and any custom control
        /// receive the refreshed rows.
        /// </summary>
        public void ElementNameChanged(IElement parentElement, IElement childElement)
        {
            var child = childElement as Protocol;
            if (child == null)
                return;
            if (rowTagPerProtocol.ContainsKey(child))
                rowTagPerProtocol[child].UpdateElementDisplayName();
            UpdateFilteredProtocols();
        }

        private void AddElements(IElement parentElement, IList<IElement> childElements)
        {
            // Only ProtocollTypes have children in this view
            ProtocolType protocolType = parentElement as ProtocolType;
            // AddProtocolType registers a new type and its current children; unlike Init it does
            // no wizard lookup. If the type was rejected it has no row and its children are not
            // added.
            if (protocolType == null)
                return;
            AddProtocolType(protocolType);
            if (!rowTagPerProtocolType.ContainsKey(protocolType))
                return;
            // Children already added through AddProtocolType are skipped as duplicates.
            foreach (Protocol protocol in childElements.OfType<Protocol>())
            {
                AddProtocol(protocol);
            }
            UpdateFilteredProtocols();
        }

        /// <summary>
        /// Removes only protocol rows; type and category rows stay even when a type loses all its
        /// protocols.
        /// </summary>
        private void DeleteElements(IElement parentElement, IList<IElement> childElements)
        {
            // Because In this view only ProtocollTypes are shown, we can have take this for granted.
            if (!(parentElement is ProtocolType))
                return;
            foreach (Protocol protocol in childElements.OfType<Protocol>())
            {
                RemoveProtocol(protocol);
            }
            UpdateFilteredProtocols();
        }

        /// <summary>
        /// These signatures match the private handlers, so Dispatcher.BeginInvoke can call them
        /// with the parent and the argument array.
        /// </summary>
        private delegate void UpdateElementDelegate(IElement parent, IElement child);

        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);

        private delegate void AddElementsDelegate(IElement parent, IList<IElement> childs);

        private delegate void DeleteElementsDelegate(IElement parent, IList<IElement> childs);
        #endregion
    }

    /// <summary>
    /// Row for a category; the display name is the translation of "Category" followed by the enum
    /// name, so a category X uses key "CategoryX".
    /// </summary>
    public class ProtocolCategoryRowTag : RowTag
    {
        public ProtocolCategory ProtocolCategory { get; private set; }

        public string ElementDisplayName
        {
            get { return GuiTranslation.Translate("Category" + ProtocolCategory, ModuleType.MainApp); }
        }

        public ProtocolCategoryRowTag(ProtocolCategory protocolCategory)
            : base(protocolCategory.ToString())
        {
            ProtocolCategory = protocolCategory;
        }
    }

    /// <summary>
    /// Row for a protocol type placed under its category row.
    /// </summary>
    public class ProtocolTypeRowTag : ElementRowTag
    {
        public ProtocolType ProtocolType
        {
            get { return ItsElement as ProtocolType; }
        }

        public ProtocolTypeRowTag(ProtocolType protocolType)
            : base(protocolType, null, false, false, "", "")
        {
            // Uses the same string that ProtocolCategoryRowTag passes to its base constructor,
            // which links this row to its category row.
            ParentId = protocolType.ProtocolCategory.ToString();
            Type t = protocolType.GetType();
            // Reads OrderAttribute from the runtime type; without a DisplayNameKey it logs an
            // informational message and keeps the base display name.
            GuiModel.Model.HelperClasses.OrderAttribute attribute =
                (GuiModel.Model.HelperClasses.OrderAttribute)
                    Attribute.GetCustomAttribute(t, typeof(GuiModel.Model.HelperClasses.OrderAttribute));
            if (attribute != null && !String.IsNullOrWhiteSpace(attribute.DisplayNameKey))
            {
                ElementDisplayName = GuiTranslation.Translate(attribute.DisplayNameKey, ModuleType.MainApp);
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Information, "Define OrderAttribute with DisplayNameKey for ProtocolType {0}", t.Name);
            }
        }
    }

    /// <summary>
    /// Row for a protocol; Protocol returns null whenever the wrapped element is not a Protocol.
    /// </summary>
    public class ProtocolRowTag : ElementRowTag
    {
        public Protocol Protocol
        {
            get { return ItsElement as Protocol; }
        }

        public ProtocolRowTag(Protocol protocol)
            : base(protocol, null, false, false, "", "")
        {
        }

        /// <summary>
        /// Builds a row from a string and an empty second value rather than from a model element.
        /// </summary>
        public ProtocolRowTag(string region)
            : base(region, string.Empty)
        {
        }
    }
    #region EventArgs

    public class ProtocolCategorySelectedEventArgs : EventArgs
    {
        /// <summary>
        /// The category is null when the selection was cleared.
        /// </summary>
        public ProtocolCategorySelectedEventArgs(ProtocolCategory? protocolCategory)
        {
            ProtocolCategory = protocolCategory;
        }

        public ProtocolCategory? ProtocolCategory { get; private set; }
    }

    public class ProtocolTypeSelectedEventArgs : EventArgs
    {
        public ProtocolTypeSelectedEventArgs(ProtocolType protocolType)
        {
            ProtocolType = protocolType;
        }

        public ProtocolType ProtocolType { get; private set; }
    }

    public class ProtocolSelectedEventArgs : EventArgs
    {
        /// <summary>
        /// The protocol is null when nothing is selected, as raised by UpdateElement and by
        /// clearing the row selection.
        /// </summary>
        public ProtocolSelectedEventArgs(Protocol protocol)
        {
            Protocol = protocol;
        }

        public Protocol Protocol { get; private set; }
    }
    #endregion //EventArgs
}
