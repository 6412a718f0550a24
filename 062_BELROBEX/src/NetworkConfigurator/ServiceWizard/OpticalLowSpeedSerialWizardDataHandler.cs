/*
 * Stores the optical low speed serial wizard's settings in a generic property bag on WizardData
 * and exposes them as typed properties with defaults. Enum settings are kept as ints and cast back
 * when read, and the setters write only when the value differs from the current one. Per-port
 * short haul flags live in a list of OLSPortConfigData on the typed wizard data. They are exposed
 * as a dictionary that is rebuilt on each access, so changes go through SetShortHaulLink, which
 * reads, edits and writes the whole dictionary back. The wizard step and a suggested second AC
 * port address are also kept here.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Service;
using static BELROBEX.NetworkConfigurator.Service.OpticalLowSpeedSerialDefines;
using System;
using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
    /// <summary>
    /// Data handler for Optical Low Speed Serial
    /// </summary>
    public class OpticalLowSpeedSerialWizardDataHandler : ServiceWizardDataHandler,
                                                          IOpticalLowSpeedSerialWizardDataHandler
    {
        /// <summary>
        /// Only for wcf deserialize
        /// </summary>
        public OpticalLowSpeedSerialWizardDataHandler()
        {
            // The parameterless constructor creates its own wizard data of the OLS wizard type.
            WizardData = CreateWizardDataForType(ServiceWizardOpticalLowSpeedSerial.WizardType);
        }

        /// <summary>
        /// Create Wizard Data handler from wizard data
        /// </summary>
        public OpticalLowSpeedSerialWizardDataHandler(WCFWizardData data)
            : base(data)
        {
            // This check runs after the base constructor has already taken the data. Any other
            // wizard data type throws ArgumentException.
            if (!(data is OpticalLowSpeedSerialWizardData))
            {
                throw new ArgumentException("Input WizardData is not of Type OLS", "data");
            }
        }

        /// <summary>
        /// Create Wizard Data handler of specific wizard type
        /// </summary>
        public OpticalLowSpeedSerialWizardDataHandler(string wizardType)
            : base(wizardType)
        {
        }

        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new OpticalLowSpeedSerialWizardData(type);
        }
        /// <summary>
        /// A static variant that needs no handler instance and always uses the OLS wizard type.
        /// </summary>
        public static ServiceWizardData CreateWizardData()
        {
            return new OpticalLowSpeedSerialWizardData(ServiceWizardOpticalLowSpeedSerial.WizardType);
        }

        public override void LoadWizardData(WCFWizardData wizardData)
        {
            base.LoadWizardData(wizardData);

            // PortConfig is copied only when the loaded data is OLS wizard data. For other types,
            // only the base load applies.
            var olsData = wizardData as OpticalLowSpeedSerialWizardData;

            if (olsData != null)
            {
                PortConfig = olsData.PortConfig;
            }
        }

        private OpticalLowSpeedSerialWizardData TheWizardData
        {
            // Null when WizardData is not OLS wizard data, and PortConfig relies on that to fall
            // back.
            get { return WizardData as OpticalLowSpeedSerialWizardData; }
        }

        public int Baudrate
        {
            get
            {
                // The default depends on Synchronisation, so an unset baud rate follows whichever
                // synchronisation mode is chosen.
                return WizardData.GetProperty("Baudrate", OpticalLowSpeedSerial.GetDefaultBaudrate(Synchronisation));
            }
            set
            {
                // Comparing with the getter means a value equal to the current default is not
                // stored. The property then stays unset and keeps following Synchronisation if
                // that changes later.
                if (value != Baudrate)
                {
                    WizardData.SetProperty("Baudrate", value);
                }
            }
        }

        public OLSLoopbackMode LoopBackMode
        {
            get
            {
                // Stored as an int. When unset, the value is NoInternalLoopback.
                return (OLSLoopbackMode)WizardData.GetProperty("LoopBackMode", (int)OLSLoopbackMode.NoInternalLoopback);
            }
            set
            {
                if (value != LoopBackMode)
                {
                    WizardData.SetProperty("LoopBackMode", (int)value);
                }
            }
        }

        public OLSSynchronisation Synchronisation
        {
            get
            {
                // Unset means Synchronous, and that value also drives the Baudrate default.
                return (OLSSynchronisation)WizardData.GetProperty("Synchronisation", (int)OLSSynchronisation.Synchronous);
            }
            set
            {
                if (value != Synchronisation)
                {
                    WizardData.SetProperty("Synchronisation", (int)value);
                }
            }
        }

        public OLSFm0Mode Fm0Mode
        {
            get
            {
                // Stored as an int. When unset, the value is Disabled.
                return (OLSFm0Mode)WizardData.GetProperty("Fm0Mode", (int)OLSFm0Mode.Disabled);
            }
            set
            {
                if (value != Fm0Mode)
                {
                    WizardData.SetProperty("Fm0Mode", (int)value);
                }
            }
        }

        public OLSClockingSync ClockingSync
        {
            get
            {
                // Both clocking properties default to Internal when unset.
                return (OLSClockingSync)WizardData.GetProperty("ClockingSync", (int)OLSClockingSync.Internal);
            }
            set
            {
                if (value != ClockingSync)
                {
                    WizardData.SetProperty("ClockingSync", (int)value);
                }
            }
        }

        public OLSClockingAsync ClockingAsync
        {
            get
            {
                return (OLSClockingAsync)WizardData.GetProperty("ClockingAsync", (int)OLSClockingAsync.Internal);
            }
            set
            {
                if (value != ClockingAsync)
                {
                    WizardData.SetProperty("ClockingAsync", (int)value);
                }
            }
        }

        /// <summary>
        /// Port and flag indicating whether the port should be set to short haul mode
        /// </summary>
        private List<OLSPortConfigData> PortConfig
        {
            get
            {
                if (TheWizardData != null)
                {
                    return TheWizardData.PortConfig;
                }
                // When the wizard data is not OLS data, a fresh empty list is returned, so adding
                // to it has no lasting effect.
                return new List<OLSPortConfigData>();
            }
            set
            {
                // For non-OLS wizard data, the write is dropped.
                if (TheWizardData != null)
                {
                    TheWizardData.PortConfig = value;
                }
            }
        }

        /// <summary>
        /// Returns an dictionary with mapping port address to boolean indicating whether the loopback port should be set to 
        /// short haul mode (a port from the wan port list)
        /// </summary>
        public Dictionary<Address, bool> PortShortHaulPerPort
        {
            get
            {
                // Each call builds a new dictionary, so editing the result alone changes nothing
                // that is stored. ToDictionary throws if the stored list holds the same port
                // address twice.
                return PortConfig.ToDictionary(olsPortConfig => olsPortConfig.PortAddress, olsPortConfig => olsPortConfig.ShortHaul);
            }
            set
            {
                // Replaces the whole stored list with one entry per dictionary pair.
                PortConfig = value.Select(keyValuePair => new OLSPortConfigData(keyValuePair.Key, keyValuePair.Value)).ToList();
            }
        }

        public void SetShortHaulLink(Address portAddress, bool enabled)
        {
            // Works on a copy and writes it back through the setter, because the getter returns a
            // new dictionary on every access.
            var shortHaulSettings = PortShortHaulPerPort;

            if (!shortHaulSettings.ContainsKey(portAddress))
            {
                shortHaulSettings.Add(portAddress, enabled);
            }
            else
            {
                shortHaulSettings[portAddress] = enabled;
            }
            PortShortHaulPerPort = shortHaulSettings;
        }

        public bool IsShortHaulLink(Address portAddress)
        {
            // A port without an entry gets OpticalLowSpeedSerial.DefaultShortHaulSetting.
            if (PortShortHaulPerPort.ContainsKey(portAddress))
            {
                return PortShortHaulPerPort[portAddress];
            }
            return OpticalLowSpeedSerial.DefaultShortHaulSetting;
        }

        public Address SuggestedSecondACPort
        {
            get
            {
                Address ret = null;
                // An empty string means there is no suggestion and reads back as null. The
                // property key must stay identical in the getter and the setter.
                var sugNodeStr = WizardData.GetProperty("SugggestedSecondACPort", "");
                if (sugNodeStr != string.Empty)
                {
                    ret = Address.FromString(sugNodeStr);
                }
                return ret;
            }
            set
            {
                // Null is stored as an empty string, which the getter turns back into null. The
                // write is skipped when the stored string already equals the new one.
                var newValue = value != null ? value.ToString() : string.Empty;
                if (!newValue.Equals(WizardData.GetProperty("SugggestedSecondACPort", "")))
                {
                    WizardData.SetProperty("SugggestedSecondACPort", newValue);
                }
            }
        }

        public ServiceOpticalLowSpeedSerialWizardStep? SpecificWizardStep
        {
            get
            {
                ServiceOpticalLowSpeedSerialWizardStep? ret = null;
                // A step number not defined in ServiceOpticalLowSpeedSerialWizardStep gives null,
                // and FindHandler then falls back to the base wizard's handlers.
                if (Enum.IsDefined(typeof(ServiceOpticalLowSpeedSerialWizardStep), WizardData.WizardStep))
                {
                    ret = (ServiceOpticalLowSpeedSerialWizardStep)WizardData.WizardStep;
                }
                return ret;
            }
            set
            {
                // Assigning null leaves the current step unchanged.
                if (value != null)
                {
                    WizardData.WizardStep = (int)value;
                }
            }
        }
    }

    /// <summary>
    /// A serialisable pair of a port address and its short haul flag, kept in the list on the OLS
    /// wizard data.
    /// </summary>
    [DataContract]
    public class OLSPortConfigData
    {
        public OLSPortConfigData()
        {

        }

        public OLSPortConfigData(Address portAddress, bool shortHaul)
        {
            PortAddress = portAddress;
            ShortHaul = shortHaul;
        }

        [DataMember]
        public Address PortAddress { get; set; }

        [DataMember]
        public bool ShortHaul { get; set; }
    }
}
