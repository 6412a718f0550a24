/*
 * Backs the optical low-speed serial settings of the TDM service wizard: sync type, FM0 mode and
 * bitrate. Each setter writes its choice straight into the wizard data through a new
 * TdmWizardDataHandler. Changing the sync type or the IsSatop flag rebuilds the bitrate list with
 * GetBaudrates and picks an entry with SelectBitrate, and picking a bitrate makes the wizard
 * reload the TDM params page. guiWizard must be set and AvailableBitrates created before Init
 * runs, since Init drives these setters. LoadControl restores the saved values when the protocol
 * is optical low-speed serial.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.WizardService;

namespace BELROBEX.Gui.WizardService
{
    public class OpticalLowSpeedControlVM : BaseControl
    {
        private TdmDefines.SerialSyncType selectedSyncType;
        private OpticalLowSpeedSerialDefines.OLSFm0Mode fm0Mode;
        private IntComboItem selectedBitrate;
        private GuiWizard guiWizard;

        public GuiWizard ItsGuiWizard { get { return guiWizard; } }

        private bool isSatop;

        /// <summary>
        /// Rebuilds the list while trying to keep the current bitrate. For example, in sync mode
        /// with 2048000 selected, turning Satop off drops the 32 x 64k entry, so no match is found
        /// and the first entry, 64000, is chosen. The flag itself is not written to the wizard data
        /// here.
        /// </summary>
        public bool IsSatop { get { return isSatop; } 
            set { if (isSatop != value)
                {
                    isSatop = value;
                    UpdateBitrate(SelectedBitrate?.IntValue);
                    OnPropertyChanged("IsBitrateSelectionEnabled");
                }
            }
        }

        /// <summary>
        /// Selection is locked only for asynchronous Satop, the one case where SelectBitrate forces
        /// 307200.
        /// </summary>
        public bool IsBitrateSelectionEnabled { get { return !IsSatop || IsSync; } }
        public Dictionary<TdmDefines.SerialSyncType, string> AvailableSyncTypes { get; private set; }
        public Dictionary<OpticalLowSpeedSerialDefines.OLSFm0Mode, string> AvailableFm0Modes { get; private set; }

        public ObservableCollection<IntComboItem> AvailableBitrates { get; private set; }

        public OpticalLowSpeedSerialDefines.OLSFm0Mode SelectedFm0Mode
        {
            get { return fm0Mode; }
            set
            {
                if (fm0Mode != value)
                {
                    fm0Mode = value;
                    OnPropertyChanged("SelectedFm0Mode");
                    TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
                    handler.OpticalLowSpeedFm0Mode = value;
                }
            }
        }

        public TdmDefines.SerialSyncType SelectedSyncType
        {
            get
            {
                return selectedSyncType;
            }

            set
            {
                // The new sync type is stored before UpdateBitrate so that GetBaudrates builds the
                // matching list. FM0 is forced back to Disabled because it is offered only in sync
                // mode (IsFm0ModeEnabled). The port selection page is then told to reload.
                if (selectedSyncType != value)
                {
                    selectedSyncType = value;
                    OnPropertyChanged("SelectedSyncType");

                    TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
                    handler.SerialSyncType = value;
                    UpdateBitrate(null);
                    SelectedFm0Mode = OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled;

                    OnPropertyChanged("IsSync");
                    OnPropertyChanged("IsFm0ModeEnabled");
                    OnPropertyChanged("IsBitrateSelectionEnabled");

                    ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber("WizardTdmPortSelectionViewModel"), false);
                }
            }
        }

        private void UpdateBitrate(int? preferredBitrate)
        {
            this.GetBaudrates();
            this.SelectBitrate(preferredBitrate);
        }

        private void SelectBitrate(int? preferredBitrate)
        {
            // Asynchronous Satop always uses 307200, overriding any preferred rate; GetBaudrates
            // adds that entry whenever Satop is on.
            if (!IsSync && IsSatop)
            {
                preferredBitrate = 307200;
            }

            if (preferredBitrate != null)
            {
                foreach (IntComboItem item in AvailableBitrates)
                {
                    if (item.IntValue == preferredBitrate.Value)
                    {
                        this.SelectedBitrate = item;
                        return;
                    }
                }
            }

            // When the preferred rate is absent or not offered, this falls back to the first
            // entry, which exists because GetBaudrates adds at least one rate in both modes.
            this.SelectedBitrate = AvailableBitrates[ 0 ];
        }

        public bool IsSync
        {
            get
            {
                return selectedSyncType == TdmDefines.SerialSyncType.Sync;
            }
        }

        public bool IsFm0ModeEnabled
        {
            get
            {
                return IsSync;
            }
        }
        

        public IntComboItem SelectedBitrate
        {
            get
            {
                return selectedBitrate;
            }

            set
            {
                // A null value is ignored, so the previous item and the stored baud rate stay.
                // There is no equality check, so reselecting the same item still rewrites the baud
                // rate and reloads the params page.
                if(value == null) return;

                selectedBitrate = value;
                OnPropertyChanged("SelectedBitrate");

                TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
                handler.Baudrate = value.IntValue;

                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber("WizardTdmParamsPageViewModel"), false);
            }
        }

        public OpticalLowSpeedControlVM(GuiWizard gWiz)
        {
            guiWizard = gWiz;

            AvailableSyncTypes = new Dictionary<TdmDefines.SerialSyncType, string>()
            {
                {TdmDefines.SerialSyncType.Sync, GuiTdmServiceInfo.ServiceWizardLabelSerialSync},
                {TdmDefines.SerialSyncType.Async, GuiTdmServiceInfo.ServiceWizardLabelSericalAsync}                
            };

            AvailableFm0Modes = new Dictionary<OpticalLowSpeedSerialDefines.OLSFm0Mode, string>()
            {
                {OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled, GuiTdmServiceInfo.ServiceWizardLabelOlsFm0Disabled},
                {OpticalLowSpeedSerialDefines.OLSFm0Mode.Enabled, GuiTdmServiceInfo.ServiceWizardLabelOlsFm0Enabled},
            };
            AvailableBitrates = new ObservableCollection<IntComboItem>();

            // Runs after the collections exist, since Init clears and fills AvailableBitrates
            // through the setters.
            Init();
        }

        /// <summary>
        /// Leaves the control as asynchronous Satop at 307200. isSatop starts false, so setting it
        /// true always rebuilds the list, and SelectBitrate then forces 307200 for async Satop.
        /// </summary>
        public void Init()
        {
            SelectedSyncType = TdmDefines.SerialSyncType.Async;
            SelectedFm0Mode = OpticalLowSpeedSerialDefines.OLSFm0Mode.Disabled;

            IsSatop = true;
            UpdateBitrate(null);
        }

        public void LoadControl()
        {
            TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
            if (handler.TdmProtocol != TdmDefines.TdmProtocol.OpticalLowSpeedSerial)
            {
                return;
            }

            // Backing fields are assigned directly, so these values are neither written back nor
            // announced, and no page reload runs for them. UpdateBitrate then rebuilds the list
            // for the loaded mode and selects through SelectedBitrate, which writes the chosen
            // rate back: the saved one if it is offered, 307200 for async Satop, otherwise the
            // first entry.
            this.selectedSyncType = handler.SerialSyncType;
            this.fm0Mode = handler.OpticalLowSpeedFm0Mode;

            this.isSatop = handler.TdmType == TdmDefines.TdmType.Satop;

            UpdateBitrate(handler.Baudrate);
        }

        private void GetBaudrates()
        {
            AvailableBitrates.Clear();

            if (IsSync)
            {
                // A zero takes the place of the 32-timeslot rate when Satop is off, and the filter
                // below drops it. Each rate is ts x 64000; for example, ts 4 gives 256000 labelled
                // "4 x 64k (256k)".
                int[] tsSpeeds = { 1, 2, 4, 8, 16, IsSatop ? 32 : 0 };

                foreach (int ts in tsSpeeds.Where(i => i > 0))
                {
                    AvailableBitrates.Add(new IntComboItem(ts * 64000, ts + " x 64k (" + ts * 64 + "k)"));
                }
            }
            else
            {
                AvailableBitrates.Add(new IntComboItem(1200));
                AvailableBitrates.Add(new IntComboItem(2400));
                AvailableBitrates.Add(new IntComboItem(4800));
                AvailableBitrates.Add(new IntComboItem(9600));
                AvailableBitrates.Add(new IntComboItem(19200));
                AvailableBitrates.Add(new IntComboItem(38400));
                AvailableBitrates.Add(new IntComboItem(57600));
                AvailableBitrates.Add(new IntComboItem(76800));
                AvailableBitrates.Add(new IntComboItem(115200));
                AvailableBitrates.Add(new IntComboItem(297600));
                if (IsSatop)
                {
                    AvailableBitrates.Add(new IntComboItem(307200));
                }
            }
        }
    }
}
