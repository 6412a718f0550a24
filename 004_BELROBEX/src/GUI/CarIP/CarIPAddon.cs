/*
 * Provides a GUI add-on that lets the user switch on or off whether a component of type
 * ComponentType.CI is configured through Statics.IWCF_MBD, consuming or releasing a CarIp license
 * through Statics.IWCF_LM to match. CarIPAddon creates a CarIPViewModel in InitViewModel. On first
 * Load the view model subscribes to Statics.DatabaseSelected and reads the configured components,
 * so IsCarIpServiceEnabled reflects whether such an endpoint exists; OnDispose removes the
 * subscription. Editing the flag sets SettingsChanged, which enables SaveSettingsCommand; saving
 * adds or removes the component, writes its settings, reports the outcome and clears
 * SettingsChanged.
 */
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace BELROBEX.GUI.CarIP
{
    public class CarIPAddon : AddonBase
    {
        /// <summary>
        /// The base receives the translated display name, the XAML resource name and a third string
        /// passed through unchanged.
        /// </summary>
        public CarIPAddon() : base(GuiTranslation.Translate("AddonsCarIP", ModuleType.MainApp), "RD_CarIPAddon.xaml", "EvveLia")
        {

        }

        // -------------------------------------------------------------------
        #region public - methods
        public override void InitViewModel()
        {
            ViewModel = new CarIPViewModel(this);
        }

        // -------------------------------------------------------------------
        public override bool IsEnabled()
        {
            // DisabledReasonText in the view model checks these same two conditions, so the reason
            // shown matches what blocks the add-on here.
            return Statics.SelectedDatabaseSettings != null && Statics.IWCF_LM != null;
        }
        #endregion public - methods
    }

    public class CarIPViewModel : AddonViewModel
    {
        private bool isCarIpServiceEnabled;
        private ICommand saveSettingsCommand;

        #region public - properties
        // -------------------------------------------------------------------
        public override string DisabledReasonText
        {
            get
            {
                // The license manager is checked first, so when both it and the database selection
                // are missing, its message is the one shown.
                if (Statics.IWCF_LM == null)
                {
                    return GuiTranslation.Translate("AddonLockedLicenseManagerNotLoaded", ModuleType.MainApp);
                }
                else if (Statics.SelectedDatabaseSettings == null)
                {
                    return GuiTranslation.Translate("AddonLockedNoDatabaseSelected", ModuleType.MainApp);
                }
                else
                {
                    return base.DisabledReasonText;
                }
            }
        }

        // -------------------------------------------------------------------
        public bool IsCarIpServiceEnabled
        {
            get
            {
                return isCarIpServiceEnabled;
            }
            set
            {
                isCarIpServiceEnabled = value;
                // Any assignment sets the flag, even one that repeats the current value or comes
                // from LoadComponentSettings, which therefore resets it afterwards.
                SettingsChanged = true;
                OnPropertyChanged(nameof(IsCarIpServiceEnabled));
            }
        }

        public bool SettingsChanged { get; private set; }

        /// <summary>
        /// The command is created once on first access, and its can-execute check reads
        /// SettingsChanged, so saving is possible only after an edit.
        /// </summary>
        public ICommand SaveSettingsCommand => saveSettingsCommand ?? (saveSettingsCommand = new RelayCommand(() => SaveComponentSettings(), () => CanSaveSettings));
        #endregion public - properties

        #region private - properties
        // -------------------------------------------------------------------
        private bool CanSaveSettings => SettingsChanged;
        #endregion private - properties

        // -------------------------------------------------------------------
        #region public - constructors

        // -------------------------------------------------------------------
        public CarIPViewModel(IAddon addon) : base(addon)
        {
            // The pack URI is built from the executing assembly's name, so the icon is looked up
            // among that assembly's resources.
            Icon = new BitmapImage(new Uri("pack://application:,,,/" +
                        Assembly.GetExecutingAssembly().GetName().Name +
                        ";Component/GUI/Icons/car_ip_addon.png"));
        }

        // -------------------------------------------------------------------
        protected override void OnDispose()
        {
            // Detaching from the static event stops it from calling into this view model after
            // disposal.
            Statics.DatabaseSelected -= OnDatabaseSelected;
            base.OnDispose();
        }

        // -------------------------------------------------------------------
        protected override bool Load(bool alreadyLoaded)
        {
            // The handler is attached only on the first load, so repeated loads do not attach it
            // more than once.
            if (!alreadyLoaded)
            {
                Statics.DatabaseSelected += OnDatabaseSelected;
                LoadComponentSettings();
            }

            return true;
        }
        #endregion public - constructors

        // -------------------------------------------------------------------
        #region private - event handlers
        private void OnDatabaseSelected(object sender, DatabaseSelectedEventArgs e)
        {
            LoadComponentSettings();
        }
        #endregion private - event handlers

        // -------------------------------------------------------------------
        #region private - methods
        private void SetDefaultSettings()
        {

        }

        // -------------------------------------------------------------------
        private void LoadComponentSettings()
        {
            SetDefaultSettings();

            MethodResult success;
            List<EndPoint> allComponents = Statics.IWCF_MBD.GetConfiguredComponents(out success);

            // If the query fails, the method returns with IsCarIpServiceEnabled and
            // SettingsChanged left as they were.
            if (!success.Success)
            {
                return;
            }

            // SingleOrDefault gives null when there is no matching endpoint and throws if there is
            // more than one.
            EndPoint carIpEp = allComponents.SingleOrDefault(ep => ep.ComponentType == ComponentType.CI);

            IsCarIpServiceEnabled = carIpEp != null;

            SettingsChanged = false;
        }

        // -------------------------------------------------------------------
        private void SaveComponentSettings()
        {
            // Validation applies only when enabling; disabling always proceeds.
            if (IsCarIpServiceEnabled && !CheckSettingsValid())
            {
                return;
            }

            MethodResult success;
            // The component list is read again so that the add or remove decision is based on the
            // current configuration rather than on the state seen at load.
            List<EndPoint> allComponents = Statics.IWCF_MBD.GetConfiguredComponents(out success);

            if (!success.Success)
            {
                return;
            }

            EndPoint carIpEp = allComponents.SingleOrDefault(ep => ep.ComponentType == ComponentType.CI);

            // Only two cases change anything: enabled with no endpoint leads to an add, and
            // disabled with an endpoint leads to a remove. Otherwise success still holds the
            // result of the query.
            if (IsCarIpServiceEnabled && carIpEp == null)
            {
                carIpEp = Statics.IWCF_MBD.AddComponent(1, ComponentType.CI, out success);

                // The license is consumed only after the component was actually added.
                if (success.Success)
                {
                    Statics.IWCF_LM.ConsumeLicense(LicenseType.CarIp, (Address)null, true, Statics.UserCookie, out MethodResult consumeSuccess);
                }
            }
            else if (!IsCarIpServiceEnabled && carIpEp != null)
            {
                Statics.IWCF_MBD.RemoveComponent(carIpEp.Id, out success);
                // Clearing the reference skips the settings step below for the removed component.
                carIpEp = null;

                if (success.Success)
                {
                    Statics.IWCF_LM.ReleaseLicense(LicenseType.CarIp, (Address)null, Statics.UserCookie, out MethodResult releaseSuccess);
                }
            }

            // Settings are written whenever an endpoint exists after the step above, whether it
            // was just added or already configured.
            if (success.Success && carIpEp != null)
            {
                // No settings for now
                Dictionary<string, string> settings = new Dictionary<string, string>();
                Statics.IWCF_MBD.AddOrUpdateComponentSettings(carIpEp.Id, settings, out success);
            }

            // At this point success holds the result of the last service call made (the query, the
            // add or remove, or the settings update), and the first error's text is shown.
            if (!success.Success)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(success.Errors[0].ErrorText, GuiTranslation.Translate("SaveSettingsFailed", ModuleType.MainApp), MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (Statics.ItsServersStarted || Statics.ItsServersStartingStopping)
            {
                DevExpress.Xpf.Core.DXMessageBox.Show(GuiTranslation.Translate("RestartMessage", ModuleType.MainApp), GuiTranslation.Translate("SaveSuccess"), MessageBoxButton.OK, MessageBoxImage.Warning);
            }

            // The flag is cleared even after a failure, which disables saving until the next edit.
            SettingsChanged = false;
        }

        // -------------------------------------------------------------------
        private bool CheckSettingsValid()
        {
            return true;
        }
        #endregion private - methods
    }
}
