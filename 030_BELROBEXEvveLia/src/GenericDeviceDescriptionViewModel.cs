/*
 * Edits a generic device description in a WPF editor: scalar settings, five child collections, a
 * device image and the port list, plus two converters that show or hide fields by base type. A
 * model object or another view model is copied in by a constructor, and FillModel writes every
 * value back into a fresh model through ToModel. Each setter and each collection change calls the
 * base OnConfigurationChanged, and child items are hooked to it as they enter a collection. The
 * image is fetched from and saved to the boot daemon service under NodeCreationImageFileName, and
 * ImageRetrieved ensures the image is fetched at most once per instance.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using DevExpress.Xpf.Core;
using GalaSoft.MvvmLight.Command;
using System.Collections.ObjectModel;
using DevExpress.Xpf.CodeView;
using BELROBEX.CodeGeneration.HelperClasses;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// The debugger summary reads Ports.Count and Properties.Count, so both collections must be
    /// non-null, which their initializers ensure.
    /// </summary>
    [DebuggerDisplay("Name = {Name}, BaseType = {BaseType}, System Oid = {SystemOid}, Number Ports = {Ports.Count}, Number Properties = {Properties.Count}")]
    public class GenericDeviceDescriptionViewModel : DescriptionViewModel
    {
        #region Public Properties

        /// <summary>
        /// 2097152 is 2 × 1024 × 1024 bytes. SelectImage rejects only files strictly larger than
        /// this, so a file of exactly 2097152 bytes is accepted.
        /// </summary>
        public const int MaximumImageFileSize = 2097152; //2MB
        private GenericDeviceBaseType baseType;
        private int major;
        private int minor;
        private string systemOid;
        private DorbevoMonitoringFamily dorbevoMonitoringFamily;
        private string monitoringTableOid;
        private int? cycleIntervalOverride;
        private int? trapReceivePortOverride;
        private bool supportsMrp;
        private bool supportsRgerp;
        private byte[] imageByteArray;
        private PortDescriptionViewModel selectedPortDescription;
        private bool showPortsMessage;

        public GenericDeviceBaseType BaseType
        {
            get { return this.baseType; }

            set
            {
                // Every scalar setter below follows this pattern with no equality check, so
                // assigning the same value still raises PropertyChanged and marks the
                // configuration changed.
                this.baseType = value;
                OnPropertyChanged("BaseType");
                OnConfigurationChanged();
            }
        }

        public int Major
        {
            get { return this.major; }
            set
            {
                this.major = value;
                OnPropertyChanged("Major");
                OnConfigurationChanged();
            }
        }

        public int Minor
        {
            get { return this.minor; }
            set
            {
                this.minor = value;
                OnPropertyChanged("Minor");
                OnConfigurationChanged();
            }
        }

        public string SystemOid
        {
            get { return this.systemOid; }
            set
            {
                this.systemOid = value;
                OnPropertyChanged("SystemOid");
                OnConfigurationChanged();
            }
        }

        public DorbevoMonitoringFamily DorbevoMonitoringFamily
        {
            get { return this.dorbevoMonitoringFamily; }
            set
            {
                this.dorbevoMonitoringFamily = value;
                OnPropertyChanged("DorbevoMonitoringFamily");
                OnConfigurationChanged();
            }
        }

        public string MonitoringTableOid
        {
            get { return this.monitoringTableOid; }
            set
            {
                this.monitoringTableOid = value;
                OnPropertyChanged("MonitoringTableOid");
                OnConfigurationChanged();
            }
        }

        public int? CycleIntervalOverride
        {
            get { return this.cycleIntervalOverride; }
            set
            {
                this.cycleIntervalOverride = value;
                OnPropertyChanged("CycleIntervalOverride");
                OnConfigurationChanged();
            }
        }

        public int? TrapReceivePortOverride
        {
            get { return this.trapReceivePortOverride; }
            set
            {
                this.trapReceivePortOverride = value;
                OnPropertyChanged("TrapReceivePortOverride");
                OnConfigurationChanged();
            }
        }

        public bool SupportsMrp
        {
            get { return this.supportsMrp; }
            set
            {
                this.supportsMrp = value;
                OnPropertyChanged("SupportsMrp");
                OnConfigurationChanged();
            }
        }

        public bool SupportsRgerp
        {
            get { return this.supportsRgerp; }
            set
            {
                this.supportsRgerp = value;
                OnPropertyChanged("SupportsRgerp");
                OnConfigurationChanged();
            }
        }

        /// <summary>
        /// Key under which the device image is stored on the service. It is a fresh GUID for new
        /// devices and for copies, and is taken from the model when loading an existing one.
        /// </summary>
        public string NodeCreationImageFileName { get; private set; }

        public byte[] ImageByteArray
        {
            get
            {
                // Lazy load: the first read calls the service. A data binding that reads this
                // property therefore triggers the fetch.
                if(!ImageRetrieved)
                {
                    RetrieveImage();
                }
                
                return this.imageByteArray;
            }

            private set
            {
                // The private setter only notifies the view. SaveImage raises the configuration
                // change itself, and RetrieveImage does not, so loading an image is not treated as
                // an edit.
                this.imageByteArray = value;
                OnPropertyChanged("ImageByteArray");
            }
        }

        public PortDescriptionViewModel SelectedPortDescription
        {
            get { return this.selectedPortDescription; }
            set
            {
                this.selectedPortDescription = value;
                OnPropertyChanged("SelectedPortDescription");
            }
        }

        public bool ShowPortsMessage
        {
            get { return this.showPortsMessage; }
            private set
            {
                this.showPortsMessage = value;
                OnPropertyChanged("ShowPortsMessage");
            }
        }

        public string PortsMessage
        {
            get { return GuiTranslation.Translate("ADGenericDevicePortConfigurationChangedMessage", ModuleType.MainApp); }
        }

        /// <summary>
        /// New or Existing, chosen by the constructor before SetUpEventSubscriptions runs. The
        /// Ports handler reads it to decide whether to show the ports message.
        /// </summary>
        private DeviceMode Mode { get; set; }

        #endregion

        #region Commands

        private ICommand selectImageCommand;
        public ICommand SelectImageCommand
        {
            get { return this.selectImageCommand ?? (this.selectImageCommand = new RelayCommand(SelectImage)); }
        }

        private void SelectImage()
        {
            var dlg = new System.Windows.Forms.OpenFileDialog
            {
                Multiselect = false,
                Filter = "Image Files (*.png,)|*.png*|JPEG (*.jpg,)|*.jpg*"
            };
            
            if (dlg.ShowDialog() != System.Windows.Forms.DialogResult.OK)
            {
                return;
            }

            var fileInfo = new FileInfo(dlg.FileName);

            // The size check runs before the file is read, so an oversized file is never loaded
            // into memory. The "2 MB" text passed to the message must be kept in step with
            // MaximumImageFileSize.
            if (fileInfo.Length > MaximumImageFileSize)
            {
                DXMessageBox.Show(string.Format(GuiTranslation.Translate("FileSizeTooBig", ModuleType.MainApp),
                    "2 MB"),
                    GuiTranslation.Translate("FileSizeTooBigTitle", ModuleType.MainApp),
                    MessageBoxButton.OK, MessageBoxImage.Hand);

                return;
            }

            var destinationArray = File.ReadAllBytes(fileInfo.FullName);

            BitmapImage tempImage;
            // Decoding is only a validity check on the bytes. Any exception is treated the same as
            // a null result, and both lead to the invalid file message.
            try
            {
                tempImage = ImageHelpMethods.BytesToBitmapImage(destinationArray);
            }
            catch
            {
               tempImage = null;
            }
            
            if (tempImage == null)
            {
                DXMessageBox.Show(GuiTranslation.Translate("InvalidFile", ModuleType.MainApp), 
                    GuiTranslation.Translate("InvalidFileTitle", ModuleType.MainApp),
                    MessageBoxButton.OK, MessageBoxImage.Hand);

                return;
            }

            // The raw file bytes, not the decoded bitmap, are sent to the service.
            this.SaveImage(destinationArray);
        }

        private ICommand addPortCommand;

        public ICommand AddPortCommand
        {
            get { return this.addPortCommand ?? (this.addPortCommand = new RelayCommand(AddPort, () => CanAddPort)); }
        }

        private bool CanAddPort
        {
            get { return true; }
        }

        private void AddPort()
        {
            // The port gets this device as its parent, and its name is unique among the current
            // ports.
            var newPortDescription = new PortDescriptionViewModel(this)
            {
                Name = GetAvailablePortName()
            };
            this.Ports.Add(newPortDescription);

            // Selection must come before EditPort, because the edit window is built around
            // SelectedPortDescription.
            this.SelectedPortDescription = newPortDescription;

            EditPort();
        }

        private ICommand copyPortCommand;

        public ICommand CopyPortCommand
        {
            get { return this.copyPortCommand ?? (this.copyPortCommand = new RelayCommand(CopyPort, () => CanCopyPort)); }
        }

        private bool CanCopyPort
        {
            get { return this.SelectedPortDescription != null; }
        }

        private void CopyPort()
        {
            // Copies the selected port, then gives it a new unique name. Its RelativeLocation is
            // reset to the default point (0,0).
            var newPortDescription = new PortDescriptionViewModel(this.SelectedPortDescription)
            {
                Name = GetAvailablePortName(),
                RelativeLocation = new Point()
            };
            this.Ports.Add(newPortDescription);

            this.SelectedPortDescription = newPortDescription;
            
            EditPort();
        }

        private ICommand editPortCommand;

        public ICommand EditPortCommand
        {
            get { return this.editPortCommand ?? (this.editPortCommand = new RelayCommand(EditPort, () => CanEditPort)); }
        }

        private bool CanEditPort
        {
            get { return this.SelectedPortDescription != null; }
        }

        private void EditPort()
        {
            // The selected port view model itself is the window's content, so edits made in the
            // window act on the port in the Ports collection.
            var toolWindowViewModel = new ToolWindowViewModel(GuiTranslation.Translate("ADGenericDeviceEditPortTitle", ModuleType.MainApp), this.SelectedPortDescription,
                Statics.Icon, SizeToContent.WidthAndHeight, ResizeMode.NoResize);

            toolWindowViewModel.AddButtonsLevel(GuiTranslation.Translate("ButtonClose"), true, true, GuiTranslation.Translate("ButtonCancel"), false,
                false);

            toolWindowViewModel.ShowWindow(null);
        }

        private ICommand deletePortCommand;

        public ICommand DeletePortCommand
        {
            get { return this.deletePortCommand ?? (this.deletePortCommand = new RelayCommand(DeletePort, () => CanDeletePort)); }
        }

        private bool CanDeletePort
        {
            get { return this.SelectedPortDescription != null; }
        }

        private void DeletePort()
        {
            // Removing the port makes the Ports handler detach its ConfigurationChanged handler.
            // Selection is then cleared, which disables the copy, edit and delete commands.
            this.Ports.Remove(this.SelectedPortDescription);
            this.SelectedPortDescription = null;
        }

        #endregion

        #region Collections

        public ObservableCollection<TrapRegistrationDescriptionViewModel> TrapRegistrations { get; private set; } = new ObservableCollection<TrapRegistrationDescriptionViewModel>();

        public ObservableCollection<PortDescriptionViewModel> Ports { get; private set; } = new ObservableCollection<PortDescriptionViewModel>();

        public ObservableCollection<DeviceDescriptionPropertyViewModel> Properties { get; private set; } = new ObservableCollection<DeviceDescriptionPropertyViewModel>();

        public ObservableCollection<PropertyDescriptionViewModel> PropertyDescriptions { get; private set; } = new ObservableCollection<PropertyDescriptionViewModel>();

        public ObservableCollection<AlarmDescriptionViewModel> AlarmDescriptions { get; private set; } = new ObservableCollection<AlarmDescriptionViewModel>();

        #endregion

        #region Construction x3
        private bool ImageRetrieved { get; set; }

        /// <summary>
        /// Loaded once, when the type is initialized, from the application's embedded resource. It
        /// is the fallback when the service cannot supply a device's image.
        /// </summary>
        public static byte[] MissingImageByteArray { get; private set; } = ImageHelpMethods.LoadImageByteArray(new Uri("pack://application:,,,/EvveLia;Component/Pictures/Missing_Generic_Device_Image.png"));

        public GenericDeviceDescriptionViewModel()
        {
            // New devices never show the ports message, since Mode stays New and the Ports handler
            // checks for Existing.
            Mode = DeviceMode.New;
            // Handlers are attached before any collection is filled. Whatever CollectionChanged
            // events the fill raises then hook the new items' ConfigurationChanged.
            SetUpEventSubscriptions();
            // A new device needs its own image key before anything can be saved through SaveImage.
            NodeCreationImageFileName = Guid.NewGuid().ToString();
            ShowPortsMessage = false;
        }

        public GenericDeviceDescriptionViewModel(GenericDeviceDescription source)
            : base(source)
        {
            // Mode is set to Existing before the subscriptions and the port fill, so filling Ports
            // may set ShowPortsMessage. The reset at the end of the constructor clears that.
            Mode = DeviceMode.Existing;
            SetUpEventSubscriptions();
            this.BaseType = source.BaseType;
            // The model stores one Version, which is split into Major and Minor here and
            // recombined in FillModel.
            this.Major = source.Version.Major;
            this.Minor = source.Version.Minor;
            this.SystemOid = source.SystemOid;
            this.DorbevoMonitoringFamily = source.DorbevoMonitoringFamily;
            this.MonitoringTableOid = source.MonitoringTableOid;
            this.CycleIntervalOverride = source.CycleIntervalOverride;
            this.TrapReceivePortOverride = source.TrapReceivePortOverride;
            this.SupportsMrp = source.SupportsMrp;
            this.SupportsRgerp = source.SupportsRgerp;
            this.NodeCreationImageFileName = source.NodeCreationImageFileName;
            this.TrapRegistrations.AddRange(source.TrapRegistrations.Select(tr => new TrapRegistrationDescriptionViewModel(tr)));
            // Ports are built with this instance as their parent. The other collections wrap their
            // model items without a parent.
            this.Ports.AddRange(source.Ports.Select(p => new PortDescriptionViewModel(this, p)));
            this.Properties.AddRange(source.Properties.Select(p => new DeviceDescriptionPropertyViewModel(p)));
            this.PropertyDescriptions.AddRange(source.PropertyDescriptions.Select(PropertyDescriptionViewModel.FromPropertyDescription));
            this.AlarmDescriptions.AddRange(source.AlarmDescriptions.Select(a => new AlarmDescriptionViewModel(a)));
            ShowPortsMessage = false;
        }

        /// <summary>
        /// Used by Copy(). The copy is a separate description with its own image key, so it never
        /// writes over the source's stored image.
        /// </summary>
        public GenericDeviceDescriptionViewModel(GenericDeviceDescriptionViewModel source)
            : base(source)
        {
            Mode = DeviceMode.Existing;
            SetUpEventSubscriptions();
            this.BaseType = source.BaseType;
            this.Major = source.Major;
            this.Minor = source.Minor;
            this.SystemOid = source.SystemOid;
            this.DorbevoMonitoringFamily = source.DorbevoMonitoringFamily;
            this.MonitoringTableOid = source.MonitoringTableOid;
            this.CycleIntervalOverride = source.CycleIntervalOverride;
            this.TrapReceivePortOverride = source.TrapReceivePortOverride;
            this.SupportsMrp = source.SupportsMrp;
            this.SupportsRgerp = source.SupportsRgerp;
            // A new GUID, rather than the source's key, so that the SaveImage call below stores a
            // separate image for the copy.
            this.NodeCreationImageFileName = Guid.NewGuid().ToString();
            this.TrapRegistrations.AddRange(source.TrapRegistrations.Select(tr => new TrapRegistrationDescriptionViewModel(tr)));
            // Cast requires each Copy() result to be exactly the collection's item type. Otherwise
            // enumeration throws InvalidCastException.
            this.Ports.AddRange(source.Ports.Select(p => p.Copy()).Cast<PortDescriptionViewModel>());
            this.Properties.AddRange(source.Properties.Select(p => p.Copy()).Cast<DeviceDescriptionPropertyViewModel>());
            this.PropertyDescriptions.AddRange(source.PropertyDescriptions.Select(p => p.Copy()).Cast<PropertyDescriptionViewModel>());
            this.AlarmDescriptions.AddRange(source.AlarmDescriptions.Select(a => new AlarmDescriptionViewModel(a)));
            ShowPortsMessage = false;
            // Reading source.ImageByteArray calls the service if the source has not fetched its
            // image yet. If that fetch failed, the source holds the placeholder image, and that is
            // what gets saved for the copy.
            if (source.ImageByteArray != null)
            {
                SaveImage(source.ImageByteArray);
            }
        }

        #endregion

        #region Change Tracking

        /// <summary>
        /// Each of the five handlers below unhooks the ConfigurationChanged of items leaving its
        /// collection and hooks the items entering it. It then raises OnConfigurationChanged once
        /// for the whole change, so adds, removes, replaces and moves all mark the description
        /// changed.
        /// </summary>
        private void SetUpEventSubscriptions()
        {
            this.TrapRegistrations.CollectionChanged += (sender, args) =>
            {
                if (args.OldItems != null)
                {
                    foreach (TrapRegistrationDescriptionViewModel trapRegistrationDescription in args.OldItems)
                    {
                        trapRegistrationDescription.ConfigurationChanged -= OnConfigurationChanged;
                    }
                }
                if (args.NewItems != null)
                {
                    foreach (TrapRegistrationDescriptionViewModel trapRegistrationDescription in args.NewItems)
                    {
                        trapRegistrationDescription.ConfigurationChanged += OnConfigurationChanged;
                    }
                }
                OnConfigurationChanged();
            };

            this.Ports.CollectionChanged += (sender, args) =>
            {
                if (args.OldItems != null)
                {
                    foreach (PortDescriptionViewModel portDescription in args.OldItems)
                    {
                        portDescription.ConfigurationChanged -= OnConfigurationChanged;
                    }
                }
                if (args.NewItems != null)
                {
                    foreach (PortDescriptionViewModel portDescription in args.NewItems)
                    {
                        portDescription.ConfigurationChanged += OnConfigurationChanged;
                    }
                }
                // Only an existing device shows the ports message. Nothing shown here sets it back
                // to false after construction.
                if(this.Mode == DeviceMode.Existing)
                {
                    this.ShowPortsMessage = true;
                }
                OnConfigurationChanged();
            };

            this.Properties.CollectionChanged += (sender, args) =>
            {
                if (args.OldItems != null)
                {
                    foreach (DeviceDescriptionPropertyViewModel devicePropertyDescription in args.OldItems)
                    {
                        devicePropertyDescription.ConfigurationChanged -= OnConfigurationChanged;
                    }
                }
                if (args.NewItems != null)
                {
                    foreach (DeviceDescriptionPropertyViewModel devicePropertyDescription in args.NewItems)
                    {
                        devicePropertyDescription.ConfigurationChanged += OnConfigurationChanged;
                    }
                }
                OnConfigurationChanged();
            };

            this.PropertyDescriptions.CollectionChanged += (sender, args) =>
            {
                if (args.OldItems != null)
                {
                    foreach (PropertyDescriptionViewModel propertyDescription in args.OldItems)
                    {
                        propertyDescription.ConfigurationChanged -= OnConfigurationChanged;
                    }
                }
                if (args.NewItems != null)
                {
                    foreach (PropertyDescriptionViewModel propertyDescription in args.NewItems)
                    {
                        propertyDescription.ConfigurationChanged += OnConfigurationChanged;
                    }
                }
                OnConfigurationChanged();
            };

            this.AlarmDescriptions.CollectionChanged += (sender, args) =>
            {
                if (args.OldItems != null)
                {
                    foreach (AlarmDescriptionViewModel alarmDescription in args.OldItems)
                    {
                        alarmDescription.ConfigurationChanged -= OnConfigurationChanged;
                    }
                }
                if (args.NewItems != null)
                {
                    foreach (AlarmDescriptionViewModel alarmDescription in args.NewItems)
                    {
                        alarmDescription.ConfigurationChanged += OnConfigurationChanged;
                    }
                }
                OnConfigurationChanged();
            };
        }

        /// <summary>
        /// Adapter with the event signature, so child items' ConfigurationChanged events can call
        /// the parameterless base method.
        /// </summary>
        private void OnConfigurationChanged(object sender, EventArgs e)
        {
            OnConfigurationChanged();
        }

        #endregion

        #region Model Conversion

        public override DescriptionViewModel Copy()
        {
            // Goes through the copy constructor, so copying also calls the service: it saves the
            // source's image under a new key.
            return new GenericDeviceDescriptionViewModel(this);
        }

        public override Description ToModel()
        {
            // A new, empty model is passed to FillModel, so the AddRange calls there start from
            // empty collections.
            var description = new GenericDeviceDescription();
            FillModel(description);
            return description;
        }

        protected override void FillModel(Description description)
        {
            var genericDeviceDescription = description as GenericDeviceDescription;
            // A model of any other type is left untouched, and base.FillModel is skipped as well.
            if (genericDeviceDescription == null)
            {
                return;
            }

            base.FillModel(description);

            genericDeviceDescription.BaseType = this.BaseType;
            // Major 2 and Minor 5 give Version 2.5. A negative value makes the Version constructor
            // throw ArgumentOutOfRangeException.
            genericDeviceDescription.Version = new Version(this.Major, this.Minor);
            genericDeviceDescription.SystemOid = this.SystemOid;
            genericDeviceDescription.DorbevoMonitoringFamily = this.DorbevoMonitoringFamily;
            genericDeviceDescription.MonitoringTableOid = this.MonitoringTableOid;
            genericDeviceDescription.CycleIntervalOverride = this.CycleIntervalOverride;
            genericDeviceDescription.TrapReceivePortOverride = this.TrapReceivePortOverride;
            genericDeviceDescription.SupportsMrp = this.SupportsMrp;
            genericDeviceDescription.SupportsRgerp = this.SupportsRgerp;
            // Only the image key goes into the model, not the image bytes, which stay on the
            // service.
            genericDeviceDescription.NodeCreationImageFileName = this.NodeCreationImageFileName;

            // Each `as` cast yields null for a child whose ToModel returns a different type, and
            // that null is added to the model collection.
            genericDeviceDescription.TrapRegistrations.AddRange(TrapRegistrations.Select(tr => tr.ToModel() as TrapRegistrationDescription));
            genericDeviceDescription.Ports.AddRange(Ports.Select(p => p.ToModel() as PortDescription));
            // Properties go through AddProperties as a materialized list instead of a direct
            // AddRange on a collection.
            genericDeviceDescription.AddProperties(Properties.Select(p => p.ToModel() as DeviceDescriptionProperty).ToList());
            genericDeviceDescription.PropertyDescriptions.AddRange(PropertyDescriptions.Select(p => p.ToModel() as PropertyDescription));
            genericDeviceDescription.AlarmDescriptions.AddRange(AlarmDescriptions.Select(a => a.ToModel() as AlarmDescription));
        }

        #endregion

        #region Image Methods

        private void RetrieveImage()
        {
            MethodResult result;
            var image = ((WCFMasterBootDaemonClient)Statics.IWCF_MBD).GetGenericDeviceImage(this.NodeCreationImageFileName, out result);
            // The flag is set whether or not the call succeeds, so a failed fetch is not retried
            // on later reads.
            ImageRetrieved = true;

            // On failure the shared placeholder bytes are shown instead of null. They are the same
            // array for every instance.
            this.ImageByteArray = result.Success ? image : MissingImageByteArray;

        }

        private void SaveImage(byte[] bytes)
        {
            MethodResult result;
            ((WCFMasterBootDaemonClient)Statics.IWCF_MBD).SaveGenericDeviceImage(this.NodeCreationImageFileName, bytes, out result);

            if (result.Success)
            {
                // Setting the flag first stops a later read of ImageByteArray from fetching the
                // image again and replacing the bytes just saved.
                ImageRetrieved = true;
                ImageByteArray = bytes;
                OnConfigurationChanged();
            }
            else
            {
                // Shows only the first error's text. ImageByteArray and ImageRetrieved are left as
                // they were.
                DXMessageBox.Show(result.Errors[0].ErrorText, GuiTranslation.Translate("ErrorTitle", ModuleType.MainApp),
                    MessageBoxButton.OK, MessageBoxImage.Hand);
            }
        }
        #endregion

        private enum DeviceMode { New, Existing }

        #region Port Methods

        private string GetAvailablePortName()
        {
            // Builds the name from the translated label plus a counter starting at 1. With the
            // label "Port" and existing ports "Port1" and "Port3", the loop returns "Port2".
            var defaultName = GuiTranslation.Translate("ADGenericDevicesPortLabel", ModuleType.MainApp);

            for (var i = 1; i < int.MaxValue; i++)
            {
                var newName = $"{defaultName}{i}";

                // The comparison is ordinal and case-sensitive, so "port1" does not block "Port1".
                if (Ports.All(p => !p.Name.Equals(newName)))
                {
                    return newName;
                }
            }
            // Reached only if every suffix up to int.MaxValue - 1 is taken.
            return defaultName;
        }

        #endregion
    }

    #region Converters
    public class DorbevoMonitoringFamilyVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The bound value, usually the BaseType enum, is turned into text. A null value
            // becomes an empty string instead of throwing on ToString.
            var val = value == null ? string.Empty : value.ToString();

            GenericDeviceBaseType genericDeviceType;
            // The parse ignores case, and Enum.TryParse also accepts a numeric string and maps it
            // to the matching enum value.
            if(!Enum.TryParse<GenericDeviceBaseType>(val, true, out genericDeviceType))
            {
                return true;
            }

            // The Dorbevo monitoring family applies only to the IEC61850Node base type.
            return genericDeviceType == GenericDeviceBaseType.Dorbevo ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: a two-way binding that pushes a value back will throw.
            throw new NotSupportedException();
        }
    }

    public class MonitoringTableOidVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same parsing as the Dorbevo converter: null becomes an empty string, and the parse
            // ignores case.
            var val = value == null ? string.Empty : value.ToString();
            GenericDeviceBaseType genericDeviceType;
            if (!Enum.TryParse<GenericDeviceBaseType>(val, true, out genericDeviceType))
            {
                return true;
            }

            // The monitoring table OID field is shown for two base types, ETS and Dorbevo, and
            // collapsed for every other value that parses.
            return genericDeviceType == GenericDeviceBaseType.ETS || genericDeviceType == GenericDeviceBaseType.Dorbevo ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only, like the Dorbevo converter.
            throw new NotSupportedException();
        }
    }
    #endregion
}
