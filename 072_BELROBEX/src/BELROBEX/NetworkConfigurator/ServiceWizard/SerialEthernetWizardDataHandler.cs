/*
 * Wraps a SerialEthernetWizardData object so the Serial Ethernet wizard can read and write its
 * settings as typed properties. Scalar settings are stored by name, and each getter passes a
 * default to GetProperty. Each setter writes only on change. Changing baud rate, data bits,
 * parity, block byte count or timer timeout also clears all QoS settings, except through
 * InternalSetSerialEthernetSettings. The selected ports, with their master flag and port id, and a
 * VLAN per node are kept as lists in the wizard data. They are exposed as dictionaries rebuilt on
 * each read, and adding or removing selected ports keeps the port list in step with the base
 * handler.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    public class SerialEthernetWizardDataHandler : TdmWizardDataHandler, ISerialEthernetWizardDataHandler
    {
        public enum MasterSlaveModes
        {
            eSlave = 0,
            eMaster = 1
        }

        /// <summary>
        /// New data is tagged with this wizard's type name, the same value CreateWizardData uses.
        /// </summary>
        public SerialEthernetWizardDataHandler()
        {
            WizardData = new SerialEthernetWizardData(ServiceWizardSerialEthernet.WizardType);
        }

        /// <summary>
        /// Wraps existing wizard data; a null argument makes the constructor throw.
        /// </summary>
        public SerialEthernetWizardDataHandler(SerialEthernetWizardData data)
            : base(data)
        {
            if (data == null)
                throw new Exception("Invalid WCFWizardData, can not be null");
        }

        public static SerialEthernetWizardData CreateWizardData()
        {
            return new SerialEthernetWizardData(ServiceWizardSerialEthernet.WizardType);
        }

        /// <summary>
        /// The type string is passed through unchanged, so the data's type need not equal
        /// WizardType.
        /// </summary>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new SerialEthernetWizardData(type);
        }

        public BELROBEX.NetworkConfigurator.Service.SerialEthernetDefines.SerialAsyncInterface SerialAsyncInterface
        {
            get
            {
                // The enum is stored as an int; when GetProperty falls back to its default, the
                // getter casts 0 to the enum.
                return (BELROBEX.NetworkConfigurator.Service.SerialEthernetDefines.SerialAsyncInterface)WizardData.GetProperty("SerialAsyncInterface", 0);
            }
            set
            {
                // Comparing first means an unchanged value is never rewritten.
                if (SerialAsyncInterface != value)
                {
                    WizardData.SetProperty("SerialAsyncInterface", (int)value);
                }
            }
        }

        public override int Baudrate
        {
            // Falls back to 1200 when GetProperty uses its default.
            get { return WizardData.GetProperty("Baudrate", 1200); }
            set
            {
                SetBaudRate(value, true);
            }
        }
        /// <summary>
        /// clearQos separates user edits, which clear QoS settings, from bulk internal loads that
        /// keep them. Example: with 1200 stored, setting 9600 writes and clears QoS; setting 1200
        /// again does nothing.
        /// </summary>
        private void SetBaudRate(int value, bool clearQos)
        {
            if (value != Baudrate)
            {
                WizardData.SetProperty("Baudrate", value);
                if (clearQos)
                {
                    ClearAllQosSettings();
                }
            }
        }

        public int StopBits
        {
            // Changing stop bits does not clear QoS settings, unlike baud rate, data bits and
            // parity.
            get { return WizardData.GetProperty("StopBits", 1); }
            set
            {
                if (value != StopBits)
                {
                    WizardData.SetProperty("StopBits", value);
                }
            }
        }

        public int DataBits
        {
            get { return WizardData.GetProperty("DataBits", 8); }
            set
            {
                SetDataBits(value, true);
            }
        }
        /// <summary>
        /// Unlike the other set helpers this one is public, so outside callers can change data bits
        /// without clearing QoS settings.
        /// </summary>
        public void SetDataBits(int value, bool clearQos)
        {
            if (value != DataBits)
            {
                WizardData.SetProperty("DataBits", value);
                if (clearQos)
                {
                    ClearAllQosSettings();
                }
            }
        }
        public BELROBEX.NetworkConfigurator.Service.SerialEthernetDefines.SerialParitySetting Parity
        {
            get { return (BELROBEX.NetworkConfigurator.Service.SerialEthernetDefines.SerialParitySetting)WizardData.GetProperty("Parity", 0); }
            set
            {
                SetParity(value, true);
            }
        }
        private void SetParity(BELROBEX.NetworkConfigurator.Service.SerialEthernetDefines.SerialParitySetting value, bool clearQos)
        {
            if (value != Parity)
            {
                WizardData.SetProperty("Parity", (int)value);
                if (clearQos)
                {
                    ClearAllQosSettings();
                }
            }
        }

        public BELROBEX.NetworkConfigurator.Service.SerialEthernetDefines.DceDteModes DceDte
        {
            get
            {
                // DCE/DTE mode is stored as an int and does not clear QoS settings when changed.
                return (BELROBEX.NetworkConfigurator.Service.SerialEthernetDefines.DceDteModes)WizardData.GetProperty("DceDte", 0);
            }
            set
            {
                if (DceDte != value)
                {
                    WizardData.SetProperty("DceDte", (int)value);
                }
            }
        }

        public int AsyncSpeedOffset
        {
            // Falls back to 1 when GetProperty uses its default; changing it does not clear QoS
            // settings.
            get { return WizardData.GetProperty("AsyncSpeedOffset", 1); }
            set
            {
                if (value != AsyncSpeedOffset)
                {
                    WizardData.SetProperty("AsyncSpeedOffset", value);
                }
            }
        }

        public bool Polling
        {
            // Polling falls back to true when GetProperty uses its default.
            get { return WizardData.GetProperty("Polling", true); }
            set
            {
                if (value != Polling)
                {
                    WizardData.SetProperty("Polling", value);
                }
            }
        }

        //Advanced Mode properties
        public SerialEthernet.AdvancedModeProperty.SerialMode AdvancedMode
        {
            get
            {
                // Changing the mode itself does not clear QoS settings, whereas changing the byte
                // count or timer timeout does.
                return (SerialEthernet.AdvancedModeProperty.SerialMode)WizardData.GetProperty("AdvancedMode",
                                                                             (int)SerialEthernet.DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE);
            }
            set
            {
                if (value != AdvancedMode)
                {
                    WizardData.SetProperty("AdvancedMode", (int)value);
                }
            }
        }

        public int AdvancedModeNumberOfBytes
        {
            get { return WizardData.GetProperty("AdvancedModeNumberOfBytes", SerialEthernet.DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_NUMBER_OF_BYTES); }
            set
            {
                SetAdvancedModeNumberOfBytes(value, true);
            }
        }
        private void SetAdvancedModeNumberOfBytes(int value, bool clearQos)
        {
            if (value != AdvancedModeNumberOfBytes)
            {
                WizardData.SetProperty("AdvancedModeNumberOfBytes", value);
                if (clearQos)
                {
                    ClearAllQosSettings();
                }
            }
        }

        /// <summary>
        /// Applies five settings at once with clearQos false, so existing QoS settings survive.
        /// Each value is still written only if it differs from the stored one.
        /// </summary>
        public void InternalSetSerialEthernetSettings(int advancedModeNumberOfBytes, int baudRate, int dataBits,
            SerialEthernetDefines.SerialParitySetting parity, int advancedModeTimerTimeout)
        {
            SetAdvancedModeNumberOfBytes(advancedModeNumberOfBytes, false);
            SetBaudRate(baudRate, false);
            SetDataBits(dataBits, false);
            SetParity(parity, false);
            SetAdvancedModeTimerTimeout(advancedModeTimerTimeout, false);
        }
        public int AdvancedModeLineTerminationCharacter
        {
            // Changing the termination character does not clear QoS settings.
            get { return WizardData.GetProperty("AdvancedModeLineTerminationCharacter", SerialEthernet.DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_LINE_TERMINATION_CHARACTER); }
            set
            {
                if (value != AdvancedModeLineTerminationCharacter)
                {
                    WizardData.SetProperty("AdvancedModeLineTerminationCharacter", value);
                }
            }
        }

        public int AdvancedModeTimerTimeout
        {
            get { return WizardData.GetProperty("AdvancedModeTimerTimeout", SerialEthernet.DEFAULT_ADVANCEDMODE_FIXED_BLOCK_SIZE_TIMER); }
            set
            {
                SetAdvancedModeTimerTimeout(value, true);
            }
        }
        private void SetAdvancedModeTimerTimeout(int value, bool clearQos)
        {
            if (value != AdvancedModeTimerTimeout)
            {
                WizardData.SetProperty("AdvancedModeTimerTimeout", value);
                if (clearQos)
                {
                    ClearAllQosSettings();
                }
            }
        }

        /// <summary>
        /// Object containing information about the settings of selected master and slaves.
        /// </summary>
        public List<SerialEthernetPortData> SelectedPortMode
        {
            // Forwards to the wrapped data's list. The constructors and LoadWizardData only accept
            // SerialEthernetWizardData, so the cast in TheSerialEthernetWizardData does not yield
            // null.
            get { return TheSerialEthernetWizardData.SelectedPortMode; }
            set { TheSerialEthernetWizardData.SelectedPortMode = value; }
        }

        public SerialEthernetWizardData TheSerialEthernetWizardData
        {
            get { return WizardData as SerialEthernetWizardData; }
        }

        /// <summary>
        /// Linear search on Address.Equals that returns the first match. With add set, a missing
        /// address gets a new entry appended to the caller's list, with Master false and PortId 0.
        /// Without add, a missing address returns null.
        /// </summary>
        private SerialEthernetPortData FindPortData(List<SerialEthernetPortData> portDatas, Address portAddress, bool add = false)
        {
            SerialEthernetPortData foundPortData = null;
            foreach (SerialEthernetPortData p in portDatas)
            {
                if (p.PortAddress.Equals(portAddress))
                {
                    foundPortData = p;
                    break;
                }
            }
            // this adds the port data if it is not in the list
            if (foundPortData == null && add)
            {
                foundPortData = new SerialEthernetPortData();
                foundPortData.PortAddress = portAddress;
                portDatas.Add(foundPortData);
            }
            return foundPortData;
        }
        
        /// <summary>
        /// Dictionary containing information about the settings of selected master and slaves.
        /// </summary>
        public Dictionary<Address, bool> SelectedModePerPort
        {
            get
            {
                // A new dictionary is built on every read, so edits to it do not reach the stored
                // list. Two entries with the same address would make ToDictionary throw.
                return SelectedPortMode.ToDictionary(
                            serEthPortData => serEthPortData.PortAddress,
                            serEthPortData => serEthPortData.Master);
            }
        }
        
        /// <summary>
        /// Dictionary containing information about the PortId's of the ports.
        /// </summary>
        public Dictionary<Address, int> SelectedPortIdPerPort
        {
            get
            {
                return SelectedPortMode.ToDictionary(
                    serEthPortData => serEthPortData.PortAddress,
                    serEthPortData => serEthPortData.PortId);
            }
        }

        /// <summary>
        /// Set information about the settings of selected master and slaves.
        /// </summary>
        public void SetSelectedMode(Address portAddress, bool master)
        {
            // Only ports already in the list are changed; an unknown address is ignored, not
            // added. Assigning the list back writes it through the SelectedPortMode setter.
            List<SerialEthernetPortData> serialEthernetPortModes = SelectedPortMode;
            SerialEthernetPortData foundPortData = FindPortData(serialEthernetPortModes, portAddress);
            if (foundPortData != null)
            {
                foundPortData.Master = master;
                SelectedPortMode = serialEthernetPortModes;
            }
        }
        
        /// <summary>
        /// Set information about the settings of selected master and slaves.
        /// </summary>
        public void SetSelectedMode(Dictionary<Address, bool> portModes)
        {
            // Applies every pair in one pass and ignores addresses that are not yet selected. The
            // list is written back once at the end.
            List<SerialEthernetPortData> serialEthernetPortModes = SelectedPortMode;
            foreach (var keyValue in portModes)
            {
                SerialEthernetPortData foundPortData = FindPortData(serialEthernetPortModes, keyValue.Key);
                if (foundPortData != null)
                {
                    foundPortData.Master = keyValue.Value;
                }
            }
            SelectedPortMode = serialEthernetPortModes;
        }

        public ServiceSerialEthernetWizardStep? SpecificWizardStep
        {
            get
            {
                // WizardStep is shared with the generic steps. Only values defined in the enum map
                // to a specific step: 100 gives CheckPortMasterSlaveMode, and any other value
                // gives null, so generic step selection runs.
                ServiceSerialEthernetWizardStep? specificWizardStep = null;
                if (Enum.IsDefined(typeof(ServiceSerialEthernetWizardStep), WizardData.WizardStep))
                {
                    specificWizardStep = (ServiceSerialEthernetWizardStep)WizardData.WizardStep;
                }
                return specificWizardStep;
            }
            set
            {
                // Assigning null leaves the stored step as it is rather than clearing it.
                if (value != null)
                {
                    WizardData.WizardStep = (int)value;
                }
            }
        }

        public override void LoadWizardData(WCFWizardData wizardData)
        {
            if (wizardData == null) throw new Exception("WizardData is null!");
           
            // The type check runs before base loading, so data of the wrong type is never partly
            // loaded.
            if (!(wizardData is SerialEthernetWizardData)) throw new Exception("Invalid WizardData object. Wrong type.");

            base.LoadWizardData(wizardData);

            var filterWizardData = wizardData as SerialEthernetWizardData;
            if (filterWizardData != null)
            {
                // Copies the loaded port and VLAN lists into this handler's own wizard data.
                SelectedPortMode = filterWizardData.SelectedPortMode;
                NodeVlansList = filterWizardData.NodeVlanDataList;
            }
        }

        /// <summary>
        /// Handles modification of selected ports for this service
        /// </summary>
        public override void RemoveSelectedPorts(Address address)
        {
            base.RemoveSelectedPorts(address);

            // Removes the address from the base selection first, then drops its master/slave entry
            // if there is one.
            List<SerialEthernetPortData> serialEthernetPortModes = SelectedPortMode;
            SerialEthernetPortData foundPortData = FindPortData(serialEthernetPortModes, address);
            if (foundPortData != null)
            {
                serialEthernetPortModes.Remove(foundPortData);
                SelectedPortMode = serialEthernetPortModes;
            }
        }

        public override void AddSelectedPorts(Address address)
        {
            base.AddSelectedPorts(address);
            
            List<SerialEthernetPortData> serialEthernetPortModes = SelectedPortMode;
            // A newly selected port starts as a slave. An address that is already present is also
            // reset to slave.
            FindPortData(serialEthernetPortModes, address, true).Master = false;
            SelectedPortMode = serialEthernetPortModes;
        }
        
        public SerialEthernetHelper SerialEthernetHelper
        {
            // Each access creates a new helper bound to this handler.
            get { return new SerialEthernetHelper(this); }
        }

        /// <summary>
        /// Object containing information of the ports.
        /// </summary>
        [DataContract]
        [Serializable]
        public class SerialEthernetPortData
        {
            public SerialEthernetPortData()
            {

            }

            public SerialEthernetPortData(Address portAddress, bool master)
            {
                PortAddress = portAddress;
                Master = master;
            }

            [DataMember]
            public Address PortAddress { get; set; }

            [DataMember]
            public bool Master { get; set; }

            /// <summary>
            /// PortId is read into SelectedPortIdPerPort; nothing in this class writes it, so new
            /// entries hold 0.
            /// </summary>
            [DataMember]
            public int PortId { get; set; }
        }
        
        #region VLAN data
        private List<NodeVlanData> NodeVlansList
        {
            get { return TheSerialEthernetWizardData.NodeVlanDataList; }
            set { TheSerialEthernetWizardData.NodeVlanDataList = value; }
        }

        public Dictionary<Address, int> VlanPerNode
        {
            get
            {
                // Built afresh on each read; two entries for the same node would make ToDictionary
                // throw.
                return NodeVlansList.ToDictionary(
                            nodeVlanData => nodeVlanData.NodeAddress,
                            nodeVlanData => nodeVlanData.Vlan);
            }

            set
            {
                // Replaces the whole list with one entry per dictionary pair, so the keys stay
                // unique.
                NodeVlansList = value.Select(keyValuePair =>
                    new NodeVlanData(keyValuePair.Key, keyValuePair.Value)).ToList();
            }
        }

        [DataContract]
        public class NodeVlanData
        {
            public NodeVlanData()
            {

            }

            public NodeVlanData(Address nodeAddress, int vlan)
            {
                NodeAddress = nodeAddress;
                Vlan = vlan;
            }

            [DataMember]
            public Address NodeAddress { get; set; }

            [DataMember]
            public int Vlan { get; set; }
        }
        #endregion
    }
}
