/*
 * Backs the serial settings of the TDM service wizard: sync type, async or sync electrical
 * interface, full mode and baud rate. Each setter writes its value into the wizard data through a
 * new TdmWizardDataHandler. Setting the sync type cascades: it resets both interfaces to RS232,
 * clears the full mode, rebuilds the baud list and picks its first entry. Full mode changes call
 * ParentPage.ReloadReconstructPages, so ParentPage must be assigned before InitSerial or any sync
 * type or sync interface change. LoadControl restores saved values when the protocol is serial.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using BELROBEX.WizardService;
using GalaSoft.MvvmLight.Command;

namespace BELROBEX.Gui.WizardService
{
    public class SerialControlVM : BaseControl
    {
        private TdmDefines.SerialSyncType selectedSyncType;
        private TdmDefines.SerialAsyncInterface selectedAsyncSerialInterface;
        private TdmDefines.SerialSyncInterface selectedSyncSerialInterface;
        private IntComboItem selectedBaudRate;
        /// <summary>
        /// An index into AvailableFullModes: 0 is full, 1 is optimised, and -1 means full mode does
        /// not apply (async, or sync over RS232 or RS422).
        /// </summary>
        private int selectedFullMode;
        private GuiWizard guiWizard;        

        public GuiWizard ItsGuiWizard { get { return guiWizard; } }

        public Dictionary<TdmDefines.SerialSyncType, string> AvailableSyncTypes { get; private set; }
        public Dictionary<TdmDefines.SerialAsyncInterface, string> AvailableAsyncSerialInterfaces { get; private set; }
        public Dictionary<TdmDefines.SerialSyncInterface, string> AvailableSyncSerialInterfaces { get; private set; }
        
        public ObservableCollection<IntComboItem> AvailableBaudRates { get; private set; }
        
        public TdmDefines.SerialSyncType SelectedSyncType
        {
            get
            {
                return selectedSyncType;
            }

            // There is no equality check, so assigning the current type still resets the
            // interfaces, full mode and baud rate. Each nested setter also writes to the wizard
            // data, and the baud list is rebuilt before its first entry is taken.
            set
            {
                selectedSyncType = value;
                OnPropertyChanged("SelectedSyncType");

                TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
                handler.SerialSyncType = value;

                SelectedSyncSerialInterface = TdmDefines.SerialSyncInterface.RS232;
                SelectedAsyncSerialInterface = TdmDefines.SerialAsyncInterface.RS232;
                SelectedFullMode = -1;

                GetBaudrates();

                SelectedBaudRate = AvailableBaudRates[0];

                OnPropertyChanged("IsSync");
            }
        }

        public bool IsSync
        {
            get
            {
                return selectedSyncType == TdmDefines.SerialSyncType.Sync;
            }
        }

        public TdmDefines.SerialAsyncInterface SelectedAsyncSerialInterface
        {
            get
            {
                return selectedAsyncSerialInterface;
            }

            set
            {
                selectedAsyncSerialInterface = value;
                OnPropertyChanged("SelectedAsyncSerialInterface");

                TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
                handler.SerialAsyncInterface = value;
            }
        }

        public TdmDefines.SerialSyncInterface SelectedSyncSerialInterface
        {
            get
            {
                return selectedSyncSerialInterface;
            }

            set
            {
                selectedSyncSerialInterface = value;
                // Only V35 and X21 offer the full or optimised choice, and they default to 0
                // (full); RS232 and RS422 get -1.
                if (value == TdmDefines.SerialSyncInterface.RS232 || value == TdmDefines.SerialSyncInterface.RS422)
                {
                    SelectedFullMode = -1;
                }
                else
                {
                    SelectedFullMode = 0;
                }

                OnPropertyChanged("SelectedSyncSerialInterface");

                OnPropertyChanged("IsFullEnabled");

                TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
                handler.SerialSyncInterface = value;
            }
        }


        public bool IsFullEnabled
        {
            get
            {
                // Locked while modifying an existing service; otherwise enabled only for V35 and
                // X21, the interfaces that get a full mode.
                if (guiWizard.ModifyAction)
                {
                    return false;
                }
                return selectedSyncSerialInterface == TdmDefines.SerialSyncInterface.V35 || selectedSyncSerialInterface == TdmDefines.SerialSyncInterface.X21;
            }
        }

        public int SelectedFullMode
        {
            get { return selectedFullMode; }
            set
            {
                selectedFullMode = value;
                OnPropertyChanged("SelectedFullMode");
                // Both -1 and 1 store false, so the wizard data only records whether full mode
                // (index 0) is chosen. ParentPage is called unconditionally, so it must be set
                // before this setter runs.
                bool fullMode = selectedFullMode == 0;
                ParentPage.ReloadReconstructPages();

                TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
                handler.FullMode = fullMode;
            }
        }

        public List<string> AvailableFullModes { get; set; }

        public IntComboItem SelectedBaudRate
        {
            get
            {
                return selectedBaudRate;
            }

            set
            {
                // Null is ignored, keeping the previous rate. Every other assignment, even of the
                // same item, writes the rate to the wizard data and reloads the TDM params page.
                if (value == null) return;

                selectedBaudRate = value;
                OnPropertyChanged("SelectedBaudRate");

                TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
                handler.Baudrate = value.IntValue;

                ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber("WizardTdmParamsPageViewModel"), false);
            }
        }

        public WizardBasePageViewModel ParentPage { get; set; }
        

        /// <summary>
        /// Only fills the option lists; the selections stay at their defaults until InitSerial or
        /// LoadControl runs. The order of AvailableFullModes must match the 0 and 1 full mode
        /// indices.
        /// </summary>
        public SerialControlVM(GuiWizard gWiz)
        {
            guiWizard = gWiz;

            AvailableSyncTypes = new Dictionary<TdmDefines.SerialSyncType, string>()
            {
                {TdmDefines.SerialSyncType.Sync, GuiTdmServiceInfo.ServiceWizardLabelSerialSync},
                {TdmDefines.SerialSyncType.Async, GuiTdmServiceInfo.ServiceWizardLabelSericalAsync}                
            };

            AvailableAsyncSerialInterfaces = new Dictionary<TdmDefines.SerialAsyncInterface, string>()
            {
                {TdmDefines.SerialAsyncInterface.RS232, GuiTdmServiceInfo.ServiceWizardLabelSerialRS232},
                {TdmDefines.SerialAsyncInterface.RS422, GuiTdmServiceInfo.ServiceWizardLabelSerialRS422},
                {TdmDefines.SerialAsyncInterface.RS485, GuiTdmServiceInfo.ServiceWizardLabelSerialRS485}
            };

            AvailableSyncSerialInterfaces = new Dictionary<TdmDefines.SerialSyncInterface, string>()
            {
                {TdmDefines.SerialSyncInterface.RS232, GuiTdmServiceInfo.ServiceWizardLabelSerialRS232},
                {TdmDefines.SerialSyncInterface.RS422, GuiTdmServiceInfo.ServiceWizardLabelSerialRS422},                
                {TdmDefines.SerialSyncInterface.X21, GuiTdmServiceInfo.ServiceWizardLabelSerialX21},
                {TdmDefines.SerialSyncInterface.V35, GuiTdmServiceInfo.ServiceWizardLabelSerialV35}
            };

            AvailableBaudRates = new ObservableCollection<IntComboItem>();

            AvailableFullModes = new List<string>()
            {
                GuiTranslation.Translate("ServiceWizardLabelIsFull", ModuleType.Wizard),
                GuiTranslation.Translate("ServiceWizardLabelIsOptimised", ModuleType.Wizard)
            };
        }

        public void InitSerial()
        {
            // Goes through the SelectedSyncType setter, so the result is async, RS232 on both
            // interfaces, full mode -1 and 1200 baud, the first async rate.
            SelectedSyncType = TdmDefines.SerialSyncType.Async;
            SelectedAsyncSerialInterface = TdmDefines.SerialAsyncInterface.RS232;
        }

        public void LoadControl()
        {
            TdmWizardDataHandler handler = new TdmWizardDataHandler(guiWizard.WizardData);
            if (handler.TdmProtocol != TdmDefines.TdmProtocol.Serial)
            {
                return;
            }

            // Fields are set directly, so these values are not written back and no notifications
            // or page reloads fire for them. selectedSyncType is set before GetBaudrates so that
            // the list matches the saved mode.
            this.selectedAsyncSerialInterface = handler.SerialAsyncInterface;
            this.selectedSyncSerialInterface = handler.SerialSyncInterface;
            this.selectedSyncType = handler.SerialSyncType;

            GetBaudrates();

            // The loop has no break and scans the whole list, but the rates are distinct, so at
            // most one item matches and is written back through the setter. If none matches, the
            // previous SelectedBaudRate is kept.
            foreach (IntComboItem item in AvailableBaudRates)
            {
                if (item.IntValue == handler.Baudrate)
                {
                    SelectedBaudRate = item;
                }
            }

            // Follows the setters' full mode rules: -1 where full mode does not apply, otherwise
            // the saved flag mapped true to 0 and false to 1. It is assigned to the field, so
            // ParentPage is not reloaded.
            if (this.selectedSyncType == TdmDefines.SerialSyncType.Async)
            {
                selectedFullMode = -1;
            }
            else if (this.selectedSyncType == TdmDefines.SerialSyncType.Sync
                && (selectedSyncSerialInterface == TdmDefines.SerialSyncInterface.RS232 || selectedSyncSerialInterface == TdmDefines.SerialSyncInterface.RS422))
            {
                selectedFullMode = -1;
            }
            else
            {
                selectedFullMode = handler.FullMode ? 0 : 1;
            }
        }

        private void GetBaudrates()
        {
            AvailableBaudRates.Clear();

            if (IsSync)
            {
                // Thirty sync rates, from 1 x 64000 to 30 x 64000; for example, i 30 gives 1920000
                // labelled "30 x 64k (1920k)".
                for (int i = 1; i < 31; i++)
                {
                    AvailableBaudRates.Add(new IntComboItem(i * 64000, i + " x 64k (" + i * 64 + "k)"));
                }
            }
            else
            {
                AvailableBaudRates.Add(new IntComboItem(1200));
                AvailableBaudRates.Add(new IntComboItem(2400));
                AvailableBaudRates.Add(new IntComboItem(4800));
                AvailableBaudRates.Add(new IntComboItem(9600));
                AvailableBaudRates.Add(new IntComboItem(19200));
                AvailableBaudRates.Add(new IntComboItem(38400));
                AvailableBaudRates.Add(new IntComboItem(76800));
                AvailableBaudRates.Add(new IntComboItem(115200));
            }
        }
    }
}
