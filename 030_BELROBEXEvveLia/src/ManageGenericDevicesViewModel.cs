/*
 * Lets the user edit a list of generic device descriptions with add, copy, rename and delete
 * commands, save the list through the service in Statics.IWCF_MBD, and ask that service to
 * generate devices from it. Load fills the observable list once from the service and selects the
 * first entry. Each edit command acts on the selected entry in GenericDeviceDescriptionFollowMe
 * and sets ConfigurationChanged. That flag also turns true when any listed description raises its
 * own ConfigurationChanged event. Save clears the flag only on success, and Generate saves first
 * whenever the flag is set. New names come from an input dialog whose validator rejects names that
 * are already taken.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.CodeGeneration.HelperClasses;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using DevExpress.Xpf.CodeView;
using DevExpress.Xpf.Core;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;

namespace BELROBEX.EvveLia
{
    public class ManageGenericDevicesViewModel : AdvancedToolViewModel
    {
        #region Fields
        /// <summary>
        /// Backing field for the selected description; null means nothing is selected, which
        /// disables copy, rename and delete.
        /// </summary>
        private GenericDeviceDescriptionViewModel _genericDeviceDescriptionFollowMe;

        #endregion //Fields

        #region Properties

        public override string Name => GuiTranslation.Translate("AVManageGenericDevicesToolName", ModuleType.MainApp);

        public override string Description => GuiTranslation.Translate("AVManageGenericDevicesDescription", ModuleType.MainApp);

        /// <summary>
        /// Unsaved-changes flag: set by every edit command and by item events, cleared only by a
        /// successful save; it enables SaveCommand and makes Generate save first.
        /// </summary>
        private bool ConfigurationChanged { get; set; } = false;

        public GenericDeviceDescriptionViewModel GenericDeviceDescriptionFollowMe
        {
            get => _genericDeviceDescriptionFollowMe;
            set
            {
                _genericDeviceDescriptionFollowMe = value;
                OnPropertyChanged(nameof(GenericDeviceDescriptionFollowMe));
            }
        }

        /// <summary>
        /// Getter-only, so the same instance lives as long as the view model and the
        /// CollectionChanged handler attached in the constructor stays in place.
        /// </summary>
        public ObservableCollection<GenericDeviceDescriptionViewModel> GenericDeviceDescriptions { get; } = new ObservableCollection<GenericDeviceDescriptionViewModel>();

        #endregion //Properties

        #region Commands

        private ICommand _addGenericDeviceCommand = null;
        /// <summary>
        /// Created on first access and cached; the lambda re-reads the Can property each time the
        /// command is asked whether it can run.
        /// </summary>
        public ICommand AddGenericDeviceCommand => _addGenericDeviceCommand ?? (_addGenericDeviceCommand = new RelayCommand(AddGenericDevice, () => CanAddGenericDevice));

        private bool CanAddGenericDevice => true;
        private void AddGenericDevice()
        {
            // A cancelled dialog returns null, and blank input is treated the same way, so both
            // end the add here.
            string name = RequestNameForNewGenericDeviceDescription();
            if (String.IsNullOrWhiteSpace(name))
            {
                //No name given or aborted, don't add new generic device
                return;
            }

            GenericDeviceDescriptionViewModel newGenericDevice = new GenericDeviceDescriptionViewModel() { Name = name } ;
            // Adding raises CollectionChanged, whose handler hooks the new item's
            // ConfigurationChanged event.
            GenericDeviceDescriptions.Add(newGenericDevice);

            ConfigurationChanged = true;
            AddOutputMessage(String.Format(GuiTranslation.Translate("ADGenericDeviceAdded", ModuleType.MainApp), newGenericDevice.Name));
            GenericDeviceDescriptionFollowMe = newGenericDevice;
        }

        private ICommand _copyGenericDeviceCommand = null;
        public ICommand CopyGenericDeviceCommand => _copyGenericDeviceCommand ?? (_copyGenericDeviceCommand = new RelayCommand(CopyGenericDevice, () => CanCopyGenericDevice));

        private bool CanCopyGenericDevice => GenericDeviceDescriptionFollowMe != null;
        private void CopyGenericDevice()
        {
            // Repeats the CanCopy check so a direct call with nothing selected does nothing.
            if (GenericDeviceDescriptionFollowMe == null)
            {
                return;
            }

            string name = RequestNameForNewGenericDeviceDescription();
            if (String.IsNullOrWhiteSpace(name))
            {
                //No name given or aborted, don't add new generic device
                return;
            }

            // The selected entry is passed as the source to copy from, and the name from the
            // dialog then replaces its name.
            GenericDeviceDescriptionViewModel copiedGenericDevice = new GenericDeviceDescriptionViewModel(GenericDeviceDescriptionFollowMe) { Name = name };
            GenericDeviceDescriptions.Add(copiedGenericDevice);

            ConfigurationChanged = true;
            AddOutputMessage(String.Format(GuiTranslation.Translate("ADGenericDeviceAdded", ModuleType.MainApp), copiedGenericDevice.Name));
            GenericDeviceDescriptionFollowMe = copiedGenericDevice;
        }

        private ICommand _renameGenericDeviceCommand = null;
        public ICommand RenameGenericDeviceCommand => _renameGenericDeviceCommand ?? (_renameGenericDeviceCommand = new RelayCommand(RenameGenericDevice, () => CanRenameGenericDevice));

        private bool CanRenameGenericDevice => GenericDeviceDescriptionFollowMe != null;
        private void RenameGenericDevice()
        {
            if (GenericDeviceDescriptionFollowMe == null)
            {
                return;
            }

            // Passing the selected entry makes the dialog use the new-name texts and prefill the
            // current name.
            string name = RequestNameForNewGenericDeviceDescription(GenericDeviceDescriptionFollowMe);
            // The comparison ignores case, so renaming "Pump" to "PUMP" counts as unchanged and
            // nothing is renamed.
            if (String.IsNullOrWhiteSpace(name) || name.Equals(GenericDeviceDescriptionFollowMe.Name, StringComparison.OrdinalIgnoreCase))
            {
                //No name given, name has not been changed or dialog aborted
                return;
            }

            // The old name is kept only for the output message.
            string oldName = GenericDeviceDescriptionFollowMe.Name;
            GenericDeviceDescriptionFollowMe.Name = name;

            ConfigurationChanged = true;
            AddOutputMessage(String.Format(GuiTranslation.Translate("ADGenericDeviceRenamed", ModuleType.MainApp), oldName, GenericDeviceDescriptionFollowMe.Name));
        }

        private ICommand _deleteGenericDeviceCommand = null;
        public ICommand DeleteGenericDeviceCommand => _deleteGenericDeviceCommand ?? (_deleteGenericDeviceCommand = new RelayCommand(DeleteGenericDevice, () => CanDeleteGenericDevice));

        private bool CanDeleteGenericDevice => GenericDeviceDescriptionFollowMe != null;
        private void DeleteGenericDevice()
        {
            if (GenericDeviceDescriptionFollowMe == null)
            {
                return;
            }

            // Anything other than OK, such as Cancel, leaves the list untouched.
            MessageBoxResult result = DXMessageBox.Show(GuiTranslation.Translate("ADGenericDeviceDeleteConfirmationText", ModuleType.MainApp),
                                                        GuiTranslation.Translate("ADGenericDeviceDeleteConfirmationContent", ModuleType.MainApp),
                                                        MessageBoxButton.OKCancel,
                                                        MessageBoxImage.Question);

            if (result != MessageBoxResult.OK)
            {
                return;
            }

            // The name is read before removal so the message can still show it.
            var name = GenericDeviceDescriptionFollowMe.Name;
            // Removing raises CollectionChanged, which detaches this item's ConfigurationChanged
            // handler.
            GenericDeviceDescriptions.Remove(GenericDeviceDescriptionFollowMe);

            ConfigurationChanged = true;
            AddOutputMessage(String.Format(GuiTranslation.Translate("ADGenericDeviceDeleted", ModuleType.MainApp), name));
            // Clears the selection, which disables copy, rename and delete until another entry is
            // selected.
            GenericDeviceDescriptionFollowMe = null;
        }

        private ICommand _saveCommand = null;
        public ICommand SaveCommand => _saveCommand ?? (_saveCommand = new RelayCommand(Save, () => CanSave));

        private bool CanSave => ConfigurationChanged;
        /// <summary>
        /// Parameterless overload for the command; it discards the result.
        /// </summary>
        private void Save()
        {
            MethodResult result;
            Save(out result);
        }
        private void Save(out MethodResult result)
        {
            // The whole list is converted and sent, not only the entries that changed.
            var genDeviceDescriptions = GenericDeviceDescriptions.Select(gdd => gdd.ToModel() as GenericDeviceDescription).ToList();
            Statics.IWCF_MBD.SaveGenericDeviceDescriptions(genDeviceDescriptions, out result);
            if (result.Success)
            {
                AddOutputMessage(GuiTranslation.Translate("ADGenericDevicesSaveSuccess", ModuleType.MainApp));
                // The flag is cleared only here, so after a failed save SaveCommand stays enabled.
                ConfigurationChanged = false;
            }
            else
            {
                AddOutputMessage(GuiTranslation.Translate("ADGenericDevicesSaveFailed", ModuleType.MainApp));
                // Only the first error's text is shown to the user.
                DXMessageBox.Show(result.Errors[0].ErrorText, GuiTranslation.Translate("ADGenericDevicesSaveFailedTitle", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }

        private ICommand _generateCommand = null;
        public ICommand GenerateCommand => _generateCommand ?? (_generateCommand = new RelayCommand(Generate, () => CanGenerate));

        /// <summary>
        /// Generation needs at least one description.
        /// </summary>
        private bool CanGenerate => (GenericDeviceDescriptions.Count >= 1);
        private void Generate()
        {
            MethodResult result;
            // Unsaved edits are saved first. If that save fails, generation is skipped, because
            // Save has already reported the failure.
            if (ConfigurationChanged)
            {
                Save(out result);
                if (!result.Success)
                {
                    return;
                }
            }
            Statics.IWCF_MBD.GenerateGenericDevices(out result);
            if (result.Success)
            {
                // An extra message is written when any description has ShowPortsMessage set.
                if (GenericDeviceDescriptions.Any(gdd => gdd.ShowPortsMessage))
                {
                    AddOutputMessage(GuiTranslation.Translate("ADGenericDevicePortConfigurationChangedCompileTimeMessage", ModuleType.MainApp));
                }
                AddOutputMessage(GuiTranslation.Translate("ADGenericDevicesGenerateSuccess", ModuleType.MainApp));
                DXMessageBox.Show(GuiTranslation.Translate("ADGenericDevicesGenerateSuccessContent", ModuleType.MainApp), GuiTranslation.Translate("ADGenericDevicesGenerateSuccessTitle", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            else
            {
                AddOutputMessage(GuiTranslation.Translate("ADGenericDevicesGenerateFailed", ModuleType.MainApp));
                DXMessageBox.Show(result.Errors[0].ErrorText, GuiTranslation.Translate("ADGenericDevicesGenerateFailedTitle", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Error);
            }
        }
        #endregion //Commands

        #region Constructor

        public ManageGenericDevicesViewModel()
        {
            // Subscribing here hooks items as the collection reports them through
            // CollectionChanged.
            SetUpEventSubscriptions();
        }

        protected override bool Load(bool alreadyLoaded)
        {
            // A repeated load returns at once, keeping the current list and its unsaved edits.
            if (alreadyLoaded)
            {
                return true;
            }

            MethodResult result;
            var genDeviceDescriptions = Statics.IWCF_MBD.GetGenericDeviceDescriptions(out result);
            if (result.Success)
            {
                // On failure nothing is added and only a message is written; Load still returns
                // true.
                GenericDeviceDescriptions.AddRange(genDeviceDescriptions.Select(g => new GenericDeviceDescriptionViewModel(g)));
            }
            else
            {
                AddOutputMessage(GuiTranslation.Translate("ADGenericDevicesLoadFailed", ModuleType.MainApp));
            }

            // Selects the first entry when there is one, so the commands that need a selection are
            // enabled.
            if (GenericDeviceDescriptions.Count > 0)
            {
                GenericDeviceDescriptionFollowMe = GenericDeviceDescriptions[0];
            }

            return true;
        }
        #endregion //Constructor

        #region Methods

        private void SetUpEventSubscriptions()
        {
            // Hooks added items and unhooks removed ones, so edits inside any listed description
            // set the flag and removed items no longer do.
            GenericDeviceDescriptions.CollectionChanged += (sender, args) =>
            {
                if (args.OldItems != null)
                {
                    foreach(GenericDeviceDescriptionViewModel gdd in args.OldItems)
                        gdd.ConfigurationChanged -= OnGenericDeviceDescriptionConfigurationChanged;
                }
                if (args.NewItems != null)
                {
                    foreach (GenericDeviceDescriptionViewModel gdd in args.NewItems)
                        gdd.ConfigurationChanged += OnGenericDeviceDescriptionConfigurationChanged;
                }

            };
        }

        private void OnGenericDeviceDescriptionConfigurationChanged(object sender, EventArgs e)
        {
            ConfigurationChanged = true;
        }

        private string RequestNameForNewGenericDeviceDescription(GenericDeviceDescriptionViewModel genericDeviceDescription = null)
        {
            // Stays null unless the OK handler runs, and callers treat null as an aborted dialog.
            string result = null;
            string title = (genericDeviceDescription != null) ? GuiTranslation.Translate("ADGenericDeviceRequestNewNameTitle", ModuleType.MainApp) : GuiTranslation.Translate("ADGenericDeviceRequestNameTitle", ModuleType.MainApp);
            string message = (genericDeviceDescription != null) ? GuiTranslation.Translate("ADGenericDeviceRequestNewNameContent", ModuleType.MainApp) : GuiTranslation.Translate("ADGenericDeviceRequestNameContent", ModuleType.MainApp);
            // The pattern matches up to 50 characters, none of them < or >.
            InputDialogControlViewModel viewModel =
                new InputDialogControlViewModel(message, "[^<>]{0,50}");
            if (genericDeviceDescription != null)
            {
                viewModel.InputResult = genericDeviceDescription.Name;
            }
            ToolWindowViewModel toolWindow = new ToolWindowViewModel(title, viewModel, Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);
            toolWindow.AddButtonsLevel(GuiTranslation.Translate("ButtonOK"), true, true, GuiTranslation.Translate("ButtonCancel"), true, true);
            // The input is copied out only when OK is pressed.
            toolWindow.OKButtonEvent += (s, e) => { result = viewModel.InputResult; };
            // The validator calls IsNameAvailable without a description to exclude. As a result, a
            // name used by any listed entry, even the one being renamed, is reported as taken.
            viewModel.Validator = ((string tempResult, ref string errorMessage) =>
            { if (!IsNameAvailable(tempResult)) { errorMessage = GuiTranslation.Translate("ADGenericDeviceDeviceNameAlreadyUsed", ModuleType.MainApp); return false; } return true; });
            // result is read as soon as ShowWindow returns, and it holds the input only if the OK
            // handler has run by then.
            toolWindow.ShowWindow();
            return result;
        }

        /// <summary>
        /// A name is available if no description other than the given one uses it, ignoring case,
        /// and the model's factory has no type of that name outside BELROBEX.GeneratedDevices.
        /// </summary>
        public bool IsNameAvailable(string name, GenericDeviceDescriptionViewModel genericDeviceDescription = null)
        {
            // With no model or factory, the null-conditional calls skip the type check entirely.
            NetworkElementFactory factory = Statics.ItsIModel?.GuiNetworkElementFactory;
            if (factory?.ContainsType(name) == true)
            {
                // A factory type outside BELROBEX.GeneratedDevices blocks the name. A type inside
                // that namespace, or one whose FullName is null, falls through to the list check.
                // For example, BELROBEX.GeneratedDevices.X does not block "X".
                if (factory.GetType(name).FullName?.StartsWith("BELROBEX.GeneratedDevices") == false)
                {
                    //Type factory doesn't contain generated device with this name
                    return false;
                }
            }

            // ReferenceEquals lets the given description keep its own name. With entries "Pump"
            // and "Valve", "pump" is unavailable unless the given description is the "Pump" entry.
            return GenericDeviceDescriptions.All(gdd => ReferenceEquals(gdd, genericDeviceDescription) || !gdd.Name.Equals(name, StringComparison.OrdinalIgnoreCase));
        }
        #endregion //Methods
    }
}
