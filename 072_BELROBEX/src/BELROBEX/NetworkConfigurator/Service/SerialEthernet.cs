using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.IocContainer;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service.ScenarioCreators;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using SerialEthernetService.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.Service
{
    /// <summary>
    /// A serial Ethernet service: serial ports of several nodes joined over one VLAN, one or more of them
    /// masters that poll the slaves (the network configurator's half; the GUI names it, the wizard creates
    /// it, the scenario creator loads its termination on the inserted ports). Written from its callers:
    /// the serial settings are properties of the service, the master flag and the port id are kept per port.
    /// </summary>
    public class SerialEthernet : VlanService, IServiceSerialEthernet
    {
        #region Properties

        /// <summary>
        /// How the serial data stream is cut into Ethernet packets.
        /// </summary>
        public class AdvancedModeProperty : NCPropertyImplementation<int>
        {
            /// <summary>The values run from 0 without gaps (the GUI indexes its list of modes with them).</summary>
            public enum SerialMode
            {
                FixedBlockSize,
                FixedTransmitTimer,
                DelimiterLineTerminationCharacter,
                DelimiterTimeOut
            }

            /// <summary>The modes by value with their names, in order.</summary>
            public static Dictionary<int, string> EnumToString
            {
                get { return System.Enum.GetValues(typeof(SerialMode)).Cast<SerialMode>().ToDictionary(m => (int)m, m => m.ToString()); }
            }

            public override int GetDefaultValue()
            {
                return (int)DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE;
            }
        }

        private class AdvancedModeLineTerminationCharacterProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_LINE_TERMINATION_CHARACTER;
            }
        }

        private class AdvancedModeNumberOfBytesProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_NUMBER_OF_BYTES;
            }
        }

        private class AdvancedModeTimerTimeoutProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_TIMER;
            }
        }

        private class SerialAsyncInterfaceProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)SerialEthernetDefines.SerialAsyncInterface.RS232;
            }
        }

        private class DceDteProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)SerialEthernetDefines.DceDteModes.Dce;
            }
        }

        private class ParityProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int)SerialEthernetDefines.SerialParitySetting.NoParity;
            }
        }

        private class BaudrateProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 1200;
            }
        }

        private class DataBitsProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 8;
            }
        }

        private class StopBitsProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 1;
            }
        }

        private class AsyncSpeedOffsetProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 1;
            }
        }

        private class PollingProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return true;
            }
        }

        private class MasterProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return false;
            }
        }

        private class PortIdProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                // 0: no id yet (the port id generator gives ids to the ports that have 0).
                return 0;
            }
        }

        #endregion Properties

        // The defaults of the advanced mode (the wizard data handler reads them as its defaults).
        public const AdvancedModeProperty.SerialMode DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE = AdvancedModeProperty.SerialMode.FixedBlockSize;
        public const int DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_LINE_TERMINATION_CHARACTER = 0;
        public const int DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_NUMBER_OF_BYTES = 8;
        public const int DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_TIMER = 0;

        /// <summary>Masters of one service; the polling bandwidth is reckoned for this many.</summary>
        public const int MaximumNumberOfMasters = 2;

        /// <summary>Slaves of one service: the port ids (1 to 256) left by the masters.</summary>
        public const int MaximumNumberOfSlaves = 256 - MaximumNumberOfMasters;

        #region Construction

        public SerialEthernet(INetworkElementContainer nc, string serviceName)
            : base(nc, serviceName)
        {
            InitSerialEthernetProperties();
            // A master and at least one slave, on different nodes.
            SetExpectedNumberOfPorts(2, MaximumNumberOfMasters + MaximumNumberOfSlaves);
        }

        public SerialEthernet(INetworkElementContainer nc, int databaseId)
            : base(nc, databaseId)
        {
            InitSerialEthernetProperties();
        }

        private void InitSerialEthernetProperties()
        {
            AddProperty(new GenericNCProperty<int>(this, new SerialAsyncInterfaceProperty()));
            AddProperty(new GenericNCProperty<int>(this, new DceDteProperty()));
            AddProperty(new GenericNCProperty<int>(this, new ParityProperty()));
            AddProperty(new GenericNCProperty<int>(this, new BaudrateProperty()));
            AddProperty(new GenericNCProperty<int>(this, new DataBitsProperty()));
            AddProperty(new GenericNCProperty<int>(this, new StopBitsProperty()));
            AddProperty(new GenericNCProperty<int>(this, new AsyncSpeedOffsetProperty()));
            AddProperty(new GenericNCProperty<bool>(this, new PollingProperty()));
            AddProperty(new GenericNCProperty<int>(this, new AdvancedModeProperty()));
            AddProperty(new GenericNCProperty<int>(this, new AdvancedModeLineTerminationCharacterProperty()));
            AddProperty(new GenericNCProperty<int>(this, new AdvancedModeNumberOfBytesProperty()));
            AddProperty(new GenericNCProperty<int>(this, new AdvancedModeTimerTimeoutProperty()));
        }

        #endregion Construction

        #region Settings

        public SerialEthernetDefines.SerialAsyncInterface SerialAsyncInterface
        {
            get { return (SerialEthernetDefines.SerialAsyncInterface)GetPropertyValue<SerialAsyncInterfaceProperty, int>(); }
            set { SetPropertyValue<SerialAsyncInterfaceProperty, int>((int)value); }
        }

        public SerialEthernetDefines.DceDteModes DceDte
        {
            get { return (SerialEthernetDefines.DceDteModes)GetPropertyValue<DceDteProperty, int>(); }
            set { SetPropertyValue<DceDteProperty, int>((int)value); }
        }

        public SerialEthernetDefines.SerialParitySetting Parity
        {
            get { return (SerialEthernetDefines.SerialParitySetting)GetPropertyValue<ParityProperty, int>(); }
            set { SetPropertyValue<ParityProperty, int>((int)value); }
        }

        public int Baudrate
        {
            get { return GetPropertyValue<BaudrateProperty, int>(); }
            set { SetPropertyValue<BaudrateProperty, int>(value); }
        }

        public int DataBits
        {
            get { return GetPropertyValue<DataBitsProperty, int>(); }
            set { SetPropertyValue<DataBitsProperty, int>(value); }
        }

        public int StopBits
        {
            get { return GetPropertyValue<StopBitsProperty, int>(); }
            set { SetPropertyValue<StopBitsProperty, int>(value); }
        }

        public int AsyncSpeedOffset
        {
            get { return GetPropertyValue<AsyncSpeedOffsetProperty, int>(); }
            set { SetPropertyValue<AsyncSpeedOffsetProperty, int>(value); }
        }

        public bool Polling
        {
            get { return GetPropertyValue<PollingProperty, bool>(); }
            set { SetPropertyValue<PollingProperty, bool>(value); }
        }

        public AdvancedModeProperty.SerialMode AdvancedMode
        {
            get { return (AdvancedModeProperty.SerialMode)GetPropertyValue<AdvancedModeProperty, int>(); }
            set { SetPropertyValue<AdvancedModeProperty, int>((int)value); }
        }

        public int AdvancedModeLineTerminationCharacter
        {
            get { return GetPropertyValue<AdvancedModeLineTerminationCharacterProperty, int>(); }
            set { SetPropertyValue<AdvancedModeLineTerminationCharacterProperty, int>(value); }
        }

        public int AdvancedModeNumberOfBytes
        {
            get { return GetPropertyValue<AdvancedModeNumberOfBytesProperty, int>(); }
            set { SetPropertyValue<AdvancedModeNumberOfBytesProperty, int>(value); }
        }

        public int AdvancedModeTimerTimeout
        {
            get { return GetPropertyValue<AdvancedModeTimerTimeoutProperty, int>(); }
            set { SetPropertyValue<AdvancedModeTimerTimeoutProperty, int>(value); }
        }

        #endregion Settings

        #region Port modes and ids

        /// <summary>The inserted ports, true for a master.</summary>
        public Dictionary<INCPort, bool> SelectedModePerPort
        {
            get { return InsertedPorts.ToDictionary(port => port, port => GetPropertyValue<MasterProperty, bool>(port)); }
        }

        /// <summary>
        /// Checks the modes the ports are to have (by port address, true for a master): at most
        /// MaximumNumberOfMasters masters and MaximumNumberOfSlaves slaves.
        /// </summary>
        public bool VerifyNewPortModes(Dictionary<Address, bool> selectedModePerPort, ref MethodResult result)
        {
            int masters = selectedModePerPort.Count(mode => mode.Value);
            int slaves = selectedModePerPort.Count - masters;
            if (masters > MaximumNumberOfMasters)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serialEthernetTooMuchMasterPortsDefined, MaximumNumberOfMasters));
                return false;
            }
            if (slaves > MaximumNumberOfSlaves)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.serialEthernetTooMuchSlavePortsDefined, MaximumNumberOfSlaves));
                return false;
            }
            return true;
        }

        /// <summary>Sets an inserted port master (true) or slave, without checking the modes of the service.</summary>
        public void SetSelectedModeWithoutModeCheck(INCPort port, bool master, ref MethodResult result)
        {
            SetPropertyValue<MasterProperty, bool>(port, master, ref result);
        }

        public Dictionary<INCPort, int> PortIds
        {
            get { return InsertedPorts.ToDictionary(port => port, GetPortId); }
        }

        public int GetPortId(INCPort port)
        {
            return GetPropertyValue<PortIdProperty, int>(port);
        }

        public void SetPortId(INCPort port, int portId)
        {
            SetPropertyValue<PortIdProperty, int>(port, portId);
        }

        #endregion Port modes and ids

        /// <summary>
        /// The settings the given port is loaded with (the VLAN of its node; without a port, the service's
        /// settings alone).
        /// </summary>
        public SerialEthernetServiceTermination GetServiceTermination(INCPortServiceSerialEthernet serEthPort)
        {
            return new SerialEthernetServiceTermination
            {
                VlanId = serEthPort == null ? 0 : GetVlanIdForElement(serEthPort.Node),
                SerialAsyncInterface = SerialAsyncInterface,
                SerialDataBits = DataBits,
                SerialStopBits = StopBits,
                SerialDceDte = DceDte,
                SerialParity = Parity,
                SerialBaudrate = Baudrate,
                SerialAsyncSpeedOffset = AsyncSpeedOffset,
                SelectedModePerPort = SelectedModePerPort,
                PortIdPerPort = PortIds,
                SerialPolling = Polling,
                AdvancedMode = AdvancedMode,
                AdvancedModeLineTerminationCharacter = AdvancedModeLineTerminationCharacter,
                AdvancedModeNumberOfBytes = AdvancedModeNumberOfBytes,
                AdvancedModeTimerTimeout = AdvancedModeTimerTimeout
            };
        }

        public override string ServiceType
        {
            get { return typeof(SerialEthernet).Name; }
        }

        public override List<IProperty> CreatePropertiesForNetworkElement(ServiceNetworkElementProperties propertyContainer, IElementNc networkElement)
        {
            var properties = base.CreatePropertiesForNetworkElement(propertyContainer, networkElement);
            // The mode and the port id exist per port.
            if (networkElement.AddressType == AddressType.PortAddress)
            {
                properties.Add(new GenericNCProperty<bool>(propertyContainer, new MasterProperty()));
                properties.Add(new GenericNCProperty<int>(propertyContainer, new PortIdProperty()));
            }
            return properties;
        }

        protected override ServiceWizardDataHandler CreateServiceDatahandler()
        {
            return new SerialEthernetWizardDataHandler();
        }

        public override void RetrieveService(IServiceWizardDataHandler dataHandler, bool retrieveQos = true)
        {
            base.RetrieveService(dataHandler, retrieveQos);

            var serEthDataHandler = new SerialEthernetWizardDataHandler((SerialEthernetWizardData)dataHandler.WizardData);
            serEthDataHandler.InternalSetSerialEthernetSettings(AdvancedModeNumberOfBytes, Baudrate, DataBits, Parity, AdvancedModeTimerTimeout);
            serEthDataHandler.SerialAsyncInterface = SerialAsyncInterface;
            serEthDataHandler.DceDte = DceDte;
            serEthDataHandler.StopBits = StopBits;
            serEthDataHandler.AsyncSpeedOffset = AsyncSpeedOffset;
            serEthDataHandler.Polling = Polling;
            serEthDataHandler.AdvancedMode = AdvancedMode;
            serEthDataHandler.AdvancedModeLineTerminationCharacter = AdvancedModeLineTerminationCharacter;
            // The roles and ids of the ports and the VLAN of each node (the network monitor polls with them).
            serEthDataHandler.SelectedPortMode = InsertedPorts.Select(port =>
                new SerialEthernetWizardDataHandler.SerialEthernetPortData(port.Address, GetPropertyValue<MasterProperty, bool>(port)) { PortId = GetPortId(port) }).ToList();
            serEthDataHandler.VlanPerNode = InsertedNodes.ToDictionary(node => node.Address, node => GetVlanIdForElement(node));
        }

        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            var monitoringData = new SerialEthernetServiceMonitoringData((ServiceMonitoringData)base.GetMonitoringProperties(ref result));
            if (Polling)
            {
                // A row for each slave polled by each master's card.
                var handler = new SerialEthernetServiceMonitoringDataHandler(monitoringData);
                var modes = SelectedModePerPort;
                foreach (var master in modes.Where(mode => mode.Value).Select(mode => mode.Key).OfType<INCPortServiceSerialEthernet>())
                {
                    foreach (var slave in modes.Where(mode => !mode.Value).Select(mode => mode.Key).OfType<INCPortServiceSerialEthernet>())
                    {
                        handler.AddPollingRow(master.Address.ParentAddress, slave.Address, GetPortId(slave),
                            master.GetSlavePollingMonitoringProperty(this, slave),
                            slave.GetSlavePollingSlavePollMonitoringProperty(this),
                            slave.GetSlavePollingSlaveSpecPollMonitoringProperty(this));
                    }
                }
            }
            return monitoringData;
        }

        public override IServiceScenarioCreator GetScenarioCreator()
        {
            return IoContainer.Container.GetInstanceOf<ISerialEthernetServiceScenarioCreator>(new Dictionary<string, object> { { "service", this } });
        }
    }
}
