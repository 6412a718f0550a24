/*
 * View model for the serial-over-Ethernet service type step of a wizard. It offers the choice
 * lists for the serial line settings and the advanced framing modes, and copies every selection
 * into the wizard's shared data. InitControl first wraps the wizard's data in a
 * SerialEthernetWizardData and seeds the backing fields from it; LoadControl then pulls the stored
 * values into the selections. Each property setter raises its change notification and hands the
 * value to a new SerialEthernetWizardDataHandler built over guiWizard.WizardData, so that data
 * object is the state this view model shares with the rest of the wizard. Changing the advanced
 * mode resets its dependent values and recomputes which fields are shown or enabled.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using BELROBEX.NetworkConfigurator.Service;
using static BELROBEX.NetworkConfigurator.Service.SerialEthernet;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using GuiSerialEthernetServiceInfo = BELROBEX.WizardService.GuiSerialEthernetServiceInfo;


namespace BELROBEX.Gui.WizardService
{
    public class SerialEthernetServiceTypeControlVM : BaseControl, IServiceTypeControl
    {
        /// <summary>
        /// Backing field for the delimiter character. InitControl loads it from the wizard data,
        /// and UpdateDefaultValues resets it to 0, or to 1 for the line-termination delimiter mode.
        /// </summary>
        private int advancedModeLineTerminationCharacter;
        /// <summary>
        /// Wizard whose WizardData every setter writes into; fixed at construction.
        /// </summary>
        private readonly IGuiWizard guiWizard;
        /// <summary>
        /// Owning page, stored by InitControl; the public ParentPage property keeps its own
        /// separate value.
        /// </summary>
        private WizardBasePageViewModel parentPage;
        /// <summary>
        /// Starts at 8, the same default that UpdateDefaultValues and InitControl apply for a new
        /// service.
        /// </summary>
        private int advancedModeNumberOfBytes = 8;
        /// <summary>
        /// Upper bound for the timer field. FixedTransmitTimer sets it to 10000 and
        /// DelimiterTimeOut raises it to 100000.
        /// </summary>
        private int advancedModeTimerTimeoutMaxValue = 10000;
        #region Data Validation

        /// <summary>
        /// Range for the byte count is 1 to 1000; none of this class's own methods change these
        /// bounds after construction.
        /// </summary>
        private int advancedModeNumberOfBytesMinValue = 1;
        private int advancedModeNumberOfBytesMaxValue = 1000;
        #endregion

        #region "On page UI actions"


        /// <summary>
        /// True until the first UpdateViewState, which clears it and sets it again only for the two
        /// delimiter modes.
        /// </summary>
        private bool labelSerialAdvancedModeTimeoutVisible = true;
        private string labelSerialAdvancedModeNumberOfBytes = string.Empty;
        #endregion


        public IGuiWizard ItsGuiWizard => guiWizard;

        /// <summary>
        /// Read from the global model on every access, so it follows the application's expert-mode
        /// flag rather than a value cached here.
        /// </summary>
        public bool ExpertMode => Statics.ItsIModel.AppExpertMode;

        /// <summary>
        /// Maps each interface value to its display label; the constructor builds it once with
        /// three entries.
        /// </summary>
        public Dictionary<SerialEthernetDefines.SerialAsyncInterface, string> AvailableAsyncSerialInterfaces { get; private set; }

        public ObservableCollection<IntComboItem> AvailableBaudRates { get; private set; }

        private SerialEthernetDefines.SerialAsyncInterface selectedAsyncSerialInterface;
        private IntComboItem selectedBaudRate;
        private IntComboItem selectedStopBit;
        private IntComboItem selectedDataBit;
        private SerialEthernetDefines.SerialParitySetting selectedParity;
        private SerialEthernetDefines.DceDteModes selectedDceDte ;

        /// <summary>
        /// Setting this stores the value, notifies, then passes the interface to the wizard data.
        /// LoadControl assigns the field directly, so loading does not write back.
        /// </summary>
        public SerialEthernetDefines.SerialAsyncInterface SelectedAsyncSerialInterface
        {
            get { return selectedAsyncSerialInterface; }
            set
            {
                selectedAsyncSerialInterface = value;
                OnPropertyChanged("SelectedAsyncSerialInterface");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.SerialAsyncInterface = value;                
            }
        }
        public ObservableCollection<IntComboItem> AvailableStopBits { get; set; }

        public ObservableCollection<IntComboItem> AvailableDataBits { get; set; }


        public Dictionary<SerialEthernetDefines.SerialParitySetting, string> AvailableParityOptions { get; set; }

        public Dictionary<SerialEthernetDefines.DceDteModes, string> AvailableDceDteOptions{ get; private set; }

        public ObservableCollection<IntComboItem> AvailableAsyncSpeedOffsetOptions { get; set; }

        public ObservableCollection<IntComboItem> AvailableAdvancedMode { get; set; }

        #region Selected IntComboItems 
        /// <summary>
        /// Null is ignored, so the previous selection and the stored baud rate stay. Otherwise the
        /// item's IntValue, e.g. 9600, goes to the data handler.
        /// </summary>
        public IntComboItem SelectedBaudRate
        {
            get { return selectedBaudRate; }
            set
            {
                if (value == null)
                {
                    return;
                }
                selectedBaudRate = value;
                OnPropertyChanged("SelectedBaudRate");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.Baudrate = value.IntValue;
            }
        }
        /// <summary>
        /// Same pattern as SelectedBaudRate: null leaves everything unchanged, otherwise IntValue 1
        /// or 2 is stored as the stop bit count.
        /// </summary>
        public IntComboItem SelectedStopBit
        {
            get { return selectedStopBit; }
            set
            {
                if (value == null)
                {
                    return;
                }
                selectedStopBit = value;
                OnPropertyChanged("SelectedStopBit");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.StopBits = value.IntValue;
            }

        }

        /// <summary>
        /// Data bit count 6, 7 or 8 is passed through; a null value is dropped without
        /// notification.
        /// </summary>
        public IntComboItem SelectedDataBit
        {
            get { return selectedDataBit; }
            set
            {
                if (value == null)
                {
                    return;
                }
                selectedDataBit = value;
                OnPropertyChanged("SelectedDataBit");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.DataBits = value.IntValue;
            }
        }
        /// <summary>
        /// Enum value with no null case, so every assignment reaches the wizard data.
        /// </summary>
        public SerialEthernetDefines.SerialParitySetting SelectedParity
        {
            get { return selectedParity; }
            set
            {
                selectedParity = value;
                OnPropertyChanged("SelectedParity");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.Parity = value;
            }
        }

        public SerialEthernetDefines.DceDteModes SelectedDceDte
        {
            get { return selectedDceDte; }
            set
            {
                selectedDceDte = value;
                OnPropertyChanged("SelectedDceDte");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.DceDte = value;
            }
        }

        /// <summary>
        /// Offset picked from 0 to 5; a null value is dropped without notification.
        /// </summary>
        public IntComboItem SelectedAsyncSpeedOffset
        {
            get { return selectedAsyncSpeedOffset; }
            set
            {
                if (value == null)
                {
                    return;
                }
                selectedAsyncSpeedOffset = value;
                OnPropertyChanged("SelectedAsyncSpeedOffset");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.AsyncSpeedOffset = value.IntValue;
            }
        }

        private IntComboItem selectedAsyncSpeedOffset;

        /// <summary>
        /// Unlike the other selections, this one is not written to the data here. The item's
        /// IntValue is cast to a SerialMode and assigned to AdvancedMode, which stores it and
        /// resets the dependent values. Picking a mode therefore also overwrites the termination
        /// character, byte count and timer.
        /// </summary>
        public IntComboItem SelectedAdvancedMode
        {
            get { return selectedAdvancedMode; }
            set
            {
                if (value == null)
                {
                    return;
                }
                selectedAdvancedMode = value;
                OnPropertyChanged("SelectedAdvancedMode");
                AdvancedMode = (AdvancedModeProperty.SerialMode)value.IntValue;
            }
        }
        private IntComboItem selectedAdvancedMode;
        #endregion

        private bool polling;

        /// <summary>
        /// LoadControl assigns this through the setter, so loading writes the same value back into
        /// the wizard data.
        /// </summary>
        public bool Polling
        {
            get { return polling; }
            set
            {
                polling = value;
                OnPropertyChanged("Polling");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.Polling = value;
            }
        }

        private int advancedModeTimerTimeout;
        private AdvancedModeProperty.SerialMode advancedMode;
        private int advancedModeTimerTimeoutMinValue;

        /// <summary>
        /// The visibility and enabled flags below are driven only by UpdateViewState; setting them
        /// does not touch the wizard data.
        /// </summary>
        public bool LabelSerialAdvancedModeTimeoutVisible
        {
            get { return labelSerialAdvancedModeTimeoutVisible; }
            set
            {
                labelSerialAdvancedModeTimeoutVisible = value;
                OnPropertyChanged("LabelSerialAdvancedModeTimeoutVisible");
            }
        }
        public string LabelSerialAdvancedModeNumberOfBytes
        {
            get { return labelSerialAdvancedModeNumberOfBytes; }
            set
            {
                labelSerialAdvancedModeNumberOfBytes = value;
                OnPropertyChanged("LabelSerialAdvancedModeNumberOfBytes");
            }
        }

        private bool labelSerialAdvancedModeTimerVisible;

        public bool LabelSerialAdvancedModeTimerVisible
        {
            get { return labelSerialAdvancedModeTimerVisible; }
            set
            {
                labelSerialAdvancedModeTimerVisible = value;
                OnPropertyChanged("LabelSerialAdvancedModeTimerVisible");
            }
        }

        private bool serialAdvancedModeNumberOfBytesEnabled;
        private bool serialAdvancedModeLineTerminationCharacterEnabled;
        private int advancedModeLineTerminationCharacterMinValue;

        public bool SerialAdvancedModeNumberOfBytesEnabled
        {
            get { return serialAdvancedModeNumberOfBytesEnabled; }
            set
            {
                serialAdvancedModeNumberOfBytesEnabled = value;
                OnPropertyChanged("SerialAdvancedModeNumberOfBytesEnabled");
            }  
        }

        public bool SerialAdvancedModeLineTerminationCharacterEnabled
        {
            get { return serialAdvancedModeLineTerminationCharacterEnabled; }
            set
            {
                serialAdvancedModeLineTerminationCharacterEnabled = value;
                OnPropertyChanged("SerialAdvancedModeLineTerminationCharacterEnabled");
            }
        }

        private bool advancedModeTimerTimeoutEnabled;
        private int advancedModeTimerTimeoutIncrement;

        public bool AdvancedModeTimerTimeoutEnabled
        {
            get { return advancedModeTimerTimeoutEnabled; }
            set
            {
                advancedModeTimerTimeoutEnabled = value;
                OnPropertyChanged("AdvancedModeTimerTimeoutEnabled");
            }
        }

        /// <summary>
        /// Every change is written to the wizard data, including the changes UpdateDefaultValues
        /// makes.
        /// </summary>
        public int AdvancedModeTimerTimeout
        {
            get { return advancedModeTimerTimeout; }
            set
            {
                advancedModeTimerTimeout = value;
                OnPropertyChanged("AdvancedModeTimerTimeout");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.AdvancedModeTimerTimeout = value;
            }
        }

        /// <summary>
        /// Step size for the timer field: 10 in FixedTransmitTimer, 100 in DelimiterTimeOut, and
        /// left as before in the other modes.
        /// </summary>
        public int AdvancedModeTimerTimeoutIncrement
        {
            get { return advancedModeTimerTimeoutIncrement; }
            set
            {
                advancedModeTimerTimeoutIncrement = value;
                OnPropertyChanged("AdvancedModeTimerTimeoutIncrement");
            }
        }

        /// <summary>
        /// This is 0 by default and is raised to 1 only in the line-termination delimiter mode, so
        /// 0 cannot be chosen there.
        /// </summary>
        public int AdvancedModeLineTerminationCharacterMinValue
        {
            get { return advancedModeLineTerminationCharacterMinValue; }
            set
            {
                advancedModeLineTerminationCharacterMinValue = value;
                OnPropertyChanged("AdvancedModeLineTerminationCharacterMinValue");
            }
        }

        public int AdvancedModeTimerTimeoutMinValue
        {
            get { return advancedModeTimerTimeoutMinValue; }
            set
            {
                advancedModeTimerTimeoutMinValue = value;
                OnPropertyChanged("AdvancedModeTimerTimeoutMinValue");
            }
        }

        public int AdvancedModeTimerTimeoutMaxValue
        {
            get
            {
                return advancedModeTimerTimeoutMaxValue;
            }
            set
            {
                advancedModeTimerTimeoutMaxValue = value;
                OnPropertyChanged("AdvancedModeTimerTimeoutMaxValue");
            }
        }

        public int AdvancedModeNumberOfBytesMinValue
        {
            get
            {
                return this.advancedModeNumberOfBytesMinValue;
            }
            set
            {
                this.advancedModeNumberOfBytesMinValue = value;
                this.OnPropertyChanged("AdvancedModeNumberOfBytesMinValue");
            }
        }

        public int AdvancedModeNumberOfBytesMaxValue
        {
            get
            {
                return this.advancedModeNumberOfBytesMaxValue;
            }
            set
            {
                this.advancedModeNumberOfBytesMaxValue = value;
                this.OnPropertyChanged("AdvancedModeNumberOfBytesMaxValue");
            }
        }

        /// <summary>
        /// Written to the wizard data on every change. InitControl instead sets the backing field
        /// directly, after forcing the stored value.
        /// </summary>
        public int AdvancedModeNumberOfBytes
        {
            get
            {
                return advancedModeNumberOfBytes;
            }
            set
            {
                advancedModeNumberOfBytes = value;
                OnPropertyChanged("AdvancedModeNumberOfBytes");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.AdvancedModeNumberOfBytes = value;
            }
        }

        public int AdvancedModeLineTerminationCharacter
        {
            get
            {
                return advancedModeLineTerminationCharacter;
            }
            set
            {
                advancedModeLineTerminationCharacter = value;
                OnPropertyChanged("AdvancedModeLineTerminationCharacter");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.AdvancedModeLineTerminationCharacter = value;
            }
        }

        /// <summary>
        /// The new mode is stored and written to the data before UpdateDefaultValuesAndViewState
        /// runs, because both helpers switch on AdvancedMode. Every assignment resets the dependent
        /// values, even one that repeats the current mode.
        /// </summary>
        public AdvancedModeProperty.SerialMode AdvancedMode
        {
            get
            {
                return this.advancedMode;
            }
            set
            {
                this.advancedMode = value;
                this.OnPropertyChanged("AdvancedMode");
                var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
                dataHandler.AdvancedMode = value;
                UpdateDefaultValuesAndViewState();
            }
        }

        /// <summary>
        /// Defaults are applied before the view state, so the fields are already reset when they
        /// are enabled or shown.
        /// </summary>
        private void UpdateDefaultValuesAndViewState()
        {
            UpdateDefaultValues();
            UpdateViewState();
        }

        /// <summary>
        /// Common reset first: character 0, byte count 8, timer 0, character minimum 0. The switch
        /// then overrides these per mode. Because the values go through the public setters, each is
        /// also written to the wizard data.
        /// </summary>
        private void UpdateDefaultValues()
        {
            AdvancedModeLineTerminationCharacter = 0;
            AdvancedModeNumberOfBytes = 8;
            AdvancedModeTimerTimeout = 0;
            AdvancedModeLineTerminationCharacterMinValue = 0;
            switch (AdvancedMode)
            {
                // The timer minimum of 0 matches the reset timer of 0; the timer step and maximum
                // stay as the previous mode left them.
                case AdvancedModeProperty.SerialMode.FixedBlockSize:
                    AdvancedModeLineTerminationCharacter = 0; //Doesn't matter for the mode
                    AdvancedModeTimerTimeoutMinValue = 0;
                    break;

                // Worked example: choosing this mode gives a timer of 10 within a range of 10 to
                // 10000, in steps of 10.
                case AdvancedModeProperty.SerialMode.FixedTransmitTimer:
                    AdvancedModeTimerTimeout = 10;
                    AdvancedModeTimerTimeoutIncrement = 10;
                    AdvancedModeTimerTimeoutMaxValue = 10000;
                    AdvancedModeTimerTimeoutMinValue = 10;
                    break;

                // The character range starts at 1 and the value is set to 1 to match. The timer is
                // 100 with a minimum of 100, while its step and maximum stay from the previous
                // mode.
                case AdvancedModeProperty.SerialMode.DelimiterLineTerminationCharacter:
                    AdvancedModeLineTerminationCharacterMinValue = 1;
                    AdvancedModeLineTerminationCharacter = 1;
                    AdvancedModeTimerTimeout = 100;
                    AdvancedModeTimerTimeoutMinValue = 100;
                    break;

                // The timer starts at its maximum, 100000, within a range of 100 to 100000 in
                // steps of 100.
                case AdvancedModeProperty.SerialMode.DelimiterTimeOut:
                    AdvancedModeTimerTimeoutIncrement = 100;
                    AdvancedModeTimerTimeout = 100000;
                    AdvancedModeTimerTimeoutMaxValue = 100000;
                    AdvancedModeTimerTimeoutMinValue = 100;
                    break;
            }
        }

        /// <summary>
        /// Every flag is cleared first so that nothing from the previous mode lingers; the switch
        /// then enables only what the current mode uses. A mode outside the four cases leaves
        /// everything hidden and disabled, with the label text unchanged.
        /// </summary>
        private void UpdateViewState()
        {
            LabelSerialAdvancedModeTimeoutVisible = false;
            LabelSerialAdvancedModeTimerVisible = false;
            AdvancedModeTimerTimeoutEnabled = false;
            SerialAdvancedModeLineTerminationCharacterEnabled = false;
            SerialAdvancedModeNumberOfBytesEnabled = false;
            switch (AdvancedMode)
            {
                // The byte count is editable and the timer label is shown, but the timeout field
                // stays disabled.
                case AdvancedModeProperty.SerialMode.FixedBlockSize:
                    LabelSerialAdvancedModeTimerVisible = true;
                    SerialAdvancedModeNumberOfBytesEnabled = true;
                    LabelSerialAdvancedModeNumberOfBytes = "Wizard:LabelSerialAdvancedFixedModeNumberOfBytes";
                    break;

                // Only the timer is editable here; the byte count field stays disabled.
                case AdvancedModeProperty.SerialMode.FixedTransmitTimer:
                    LabelSerialAdvancedModeTimerVisible = true;
                    AdvancedModeTimerTimeoutEnabled = true;
                    LabelSerialAdvancedModeNumberOfBytes = "Wizard:LabelSerialAdvancedFixedModeNumberOfBytes";
                    break;

                // The byte count and termination character are editable. The timer stays disabled,
                // although UpdateDefaultValues set it to 100.
                case AdvancedModeProperty.SerialMode.DelimiterLineTerminationCharacter:
                    LabelSerialAdvancedModeTimeoutVisible = true;
                    SerialAdvancedModeNumberOfBytesEnabled = true;
                    SerialAdvancedModeLineTerminationCharacterEnabled = true;
                    LabelSerialAdvancedModeNumberOfBytes = "Wizard:LabelSerialAdvancedDelimiterNumberOfBytes";
                    break;

                // The byte count and timer are editable; the termination character field stays
                // disabled.
                case AdvancedModeProperty.SerialMode.DelimiterTimeOut:
                    LabelSerialAdvancedModeTimeoutVisible = true;
                    SerialAdvancedModeNumberOfBytesEnabled = true;
                    AdvancedModeTimerTimeoutEnabled = true;
                    LabelSerialAdvancedModeNumberOfBytes = "Wizard:LabelSerialAdvancedDelimiterNumberOfBytes";
                    break;
            }
        }

        /// <summary>
        /// Auto-property with its own storage; InitControl fills the parentPage field, not this.
        /// </summary>
        public WizardBasePageViewModel ParentPage { get; set; }


        /// <summary>
        /// Builds a fresh handler on each read, the same way every setter does inline.
        /// </summary>
        private SerialEthernetWizardDataHandler DataHandler
        {
            get
            {
                return new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
            }
        }
        /// <summary>
        /// Only fills the option lists; the selections stay unset until InitControl and LoadControl
        /// run.
        /// </summary>
        public SerialEthernetServiceTypeControlVM(IGuiWizard gWiz)
        {
            guiWizard = gWiz;

            AvailableAsyncSerialInterfaces = new Dictionary<SerialEthernetDefines.SerialAsyncInterface, string>
            {
                { SerialEthernetDefines.SerialAsyncInterface.RS232, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialRS232 },
                { SerialEthernetDefines.SerialAsyncInterface.RS422, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialRS422 },
                { SerialEthernetDefines.SerialAsyncInterface.RS485, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialRS485 },
            };

            // Eight fixed baud rates from 1200 to 115200. LoadControl keeps the previous selection
            // when the stored rate is not in this list.
            AvailableBaudRates = new ObservableCollection<IntComboItem>
            {
                new IntComboItem(1200),
                new IntComboItem(2400),
                new IntComboItem(4800),
                new IntComboItem(9600),
                new IntComboItem(19200),
                new IntComboItem(38400),
                new IntComboItem(76800),
                new IntComboItem(115200)
            };

            AvailableStopBits = new ObservableCollection<IntComboItem>
            {
                new IntComboItem(1,"1"),
                new IntComboItem(2,"2")
            };

            AvailableDataBits = new ObservableCollection<IntComboItem>
            {
                new IntComboItem(6,"6"),
                new IntComboItem(7,"7"),
                new IntComboItem(8,"8")
            };

            AvailableParityOptions = new Dictionary<SerialEthernetDefines.SerialParitySetting, string>
            {
                { SerialEthernetDefines.SerialParitySetting.NoParity, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialNoParity },
                { SerialEthernetDefines.SerialParitySetting.ParityOdd, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialParityOdd },
                { SerialEthernetDefines.SerialParitySetting.ParityEven, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialParityEven },
                { SerialEthernetDefines.SerialParitySetting.ParityMark, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialParityMark },
                { SerialEthernetDefines.SerialParitySetting.ParitySpace, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialParitySpace }
            };

            AvailableDceDteOptions = new Dictionary<SerialEthernetDefines.DceDteModes, string>
            {
                { SerialEthernetDefines.DceDteModes.Dce, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialDce },
                { SerialEthernetDefines.DceDteModes.Dte, GuiSerialEthernetServiceInfo.ServiceWizardLabelSerialDte }
            };

            AvailableAsyncSpeedOffsetOptions = new ObservableCollection<IntComboItem>
            {
                new IntComboItem(0,"0"),
                new IntComboItem(1,"1"),
                new IntComboItem(2,"2"),
                new IntComboItem(3,"3"),
                new IntComboItem(4,"4"),
                new IntComboItem(5,"5")
            };

            // One item per entry of AdvancedModeProperty.EnumToString, keyed by the mode's integer
            // value, in that dictionary's enumeration order. SetAdvancedValues later picks items
            // by position, so it relies on this order.
            AvailableAdvancedMode = new ObservableCollection<IntComboItem>();
            foreach (KeyValuePair<int, string> pair in AdvancedModeProperty.EnumToString)
            {
                AvailableAdvancedMode.Add(new IntComboItem(pair.Key, pair.Value));
            }
        }

        /// <summary>
        /// Must run before the setters and LoadControl. It replaces WizardData with a
        /// SerialEthernetWizardData built from the current data, and the other members cast
        /// WizardData with as.
        /// </summary>
        public void InitControl(WizardBasePageViewModel ownerPage)
        {
            guiWizard.WizardData = new SerialEthernetWizardData(guiWizard.WizardData);
            var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
            parentPage = ownerPage;

            // Backing fields are set directly, so no notification fires and nothing is written
            // back yet. The interface always starts at RS232 here; LoadControl later takes the
            // stored value.
            selectedAsyncSerialInterface = SerialEthernetDefines.SerialAsyncInterface.RS232; // Default
            selectedBaudRate = AvailableBaudRates.GetComboItemById(dataHandler.Baudrate);
            selectedStopBit = AvailableStopBits.GetComboItemById(dataHandler.StopBits);
            selectedDataBit = AvailableDataBits.GetComboItemById(dataHandler.DataBits);
            selectedParity = dataHandler.Parity;
            selectedAsyncSpeedOffset = AvailableAsyncSpeedOffsetOptions.GetComboItemById(dataHandler.AsyncSpeedOffset);
            selectedDceDte = dataHandler.DceDte;

            advancedMode = dataHandler.AdvancedMode;
            selectedAdvancedMode = AvailableAdvancedMode.GetComboItemById((int)dataHandler.AdvancedMode);
            advancedModeLineTerminationCharacter = dataHandler.AdvancedModeLineTerminationCharacter;
            // For a new service, the byte count in the data is forced to 8 before it is read back
            // into the field.
            if (!dataHandler.IsModifying)
            {
                dataHandler.AdvancedModeNumberOfBytes = 8; //Default value can't be set by GUI, can only be changed via XML, needed because of WCF validation
            }
            advancedModeNumberOfBytes = dataHandler.AdvancedModeNumberOfBytes;
            advancedModeTimerTimeout = dataHandler.AdvancedModeTimerTimeout;

            polling = dataHandler.Polling;

            // Editing an existing service keeps the values just loaded and only recomputes the
            // view state. A new service instead gets the mode's defaults, which the setters write
            // to the data.
            if (dataHandler.IsModifying)
            {
                UpdateViewState();
            }
            else
            {
                UpdateDefaultValuesAndViewState();
            }
        }

        /// <summary>
        /// Copies the stored data into the selections. Most selections are assigned to their
        /// fields, so no notification is raised and nothing is written back; Polling and the
        /// advanced values go through their setters.
        /// </summary>
        public void LoadControl()
        {
            var dataHandler = new SerialEthernetWizardDataHandler(guiWizard.WizardData as SerialEthernetWizardData);
            selectedAsyncSerialInterface = dataHandler.SerialAsyncInterface;
            Polling = dataHandler.Polling;

            // SetAdvancedValues goes through the setters, so it writes to the data and refreshes
            // the view state.
            SetAdvancedValues(dataHandler.AdvancedMode, dataHandler.AdvancedModeLineTerminationCharacter, dataHandler.AdvancedModeNumberOfBytes, dataHandler.AdvancedModeTimerTimeout);     

            // Takes the first item whose value equals the stored one; when none matches, the
            // earlier selection is kept.
            foreach (IntComboItem baudRate in AvailableBaudRates.Where(baudRate => baudRate.IntValue == dataHandler.Baudrate))
            {
                selectedBaudRate = baudRate;
                break;
            }

            foreach (IntComboItem stopBit in AvailableStopBits.Where(stopBit => stopBit.IntValue == dataHandler.StopBits))
            {
                selectedStopBit = stopBit;
                break;
            }
            foreach (IntComboItem dataBit in AvailableDataBits.Where(dataBit => dataBit.IntValue == dataHandler.DataBits))
            {
                selectedDataBit = dataBit;
                break;
            }

            selectedParity = dataHandler.Parity;

            selectedDceDte = dataHandler.DceDte;

            // Same first-match lookup. Return ends the method here, which has the same effect as
            // break because this is the last step.
            foreach (var speedOffset in AvailableAsyncSpeedOffsetOptions.Where(x => x.IntValue == dataHandler.AsyncSpeedOffset))
            {
                selectedAsyncSpeedOffset = speedOffset;
                return;
            }
        }

        /// <summary>
        /// The order is essential. SelectedAdvancedMode sets AdvancedMode, which resets the
        /// character, byte count and timer to that mode's defaults, so the stored values are
        /// applied afterwards to overwrite them. For example, when the item picked is
        /// DelimiterTimeOut, a stored timer of 500 first becomes 100000 and then 500 again. The
        /// mode item is chosen by position: mode value n is used as index n.
        /// </summary>
        private void SetAdvancedValues(AdvancedModeProperty.SerialMode mode, int terminationChar, int numberOfBytes, int timer)
        {
            SelectedAdvancedMode = AvailableAdvancedMode[(int)mode];
            AdvancedModeLineTerminationCharacter = terminationChar;
            AdvancedModeNumberOfBytes = numberOfBytes;
            AdvancedModeTimerTimeout = timer;
        }

        /// <summary>
        /// Always returns true, so this control never reports a validation failure.
        /// </summary>
        public bool IsValidControl()
        {
            return true;
        }

        /// <summary>
        /// Returns an empty dictionary, so this control asks for no page visibility changes.
        /// </summary>
        public Dictionary<int, BasePageViewModel.PageVisibility> GetPageChanges()
        {
            return new Dictionary<int, BasePageViewModel.PageVisibility>();
        }
    }
}
