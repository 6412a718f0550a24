/*
 * Drives the voice-service wizard on top of the shared Ethernet service wizard base. FindHandler
 * picks a step handler from the step held by the data handler, GetWizardDataHandler wraps the wire
 * data, and DeserializeWizardData verifies that data before the base builds the service. As ports
 * are inserted or removed, the overrides keep the per-card IP and per-Ethernet-port QoS
 * dictionaries in step with the port set, and SetPropertiesAfterPortInsertion later reads those
 * entries back into the service. VoiceServiceWizardData is the serializable state the steps share,
 * EthernetPortQosSettings holds one port's QoS values, and ModeExtensions turns a Mode into a
 * translated label.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Runtime.Serialization;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.VoiceServiceWizard
{
    public class VoiceServiceWizard : ServiceWizardEthernetBase<INCVoiceServicePort, IVoiceServiceWizardDataHandler, VoiceService.VoiceService>
    {
        public VoiceServiceWizard(INetworkConfigurator owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Each call creates a new handler instance and passes it Owner.
        /// </summary>
        public override WizardStepHandler<IVoiceServiceWizardDataHandler, VoiceService.VoiceService> FindHandler(
            IVoiceServiceWizardDataHandler wizardDataHandler)
        {
            WizardStepHandler<IVoiceServiceWizardDataHandler, VoiceService.VoiceService> returnValue = null;

            // WizardStep takes precedence. When it is set, SpecificWizardStep is not examined at
            // all.
            if (wizardDataHandler.WizardStep != null)
            {
                switch (wizardDataHandler.WizardStep)
                {
                    case VoiceServiceServiceWizardStep.VerifyVoiceServiceParameters:
                        returnValue = new VerifyVoiceServiceParametersWizardStep(Owner);
                        break;

                    case VoiceServiceServiceWizardStep.VerifyPortSelection:
                        returnValue = new VerifyPortSelectionWizardStep(Owner);
                        break;

                    case VoiceServiceServiceWizardStep.GetDefaultCardIpAddressAssignment:
                        returnValue = new GetDefaultCardIpAddressAssignmentWizardStep(Owner);
                        break;
                    case VoiceServiceServiceWizardStep.VerifyCardIpAddressAssignment:
                        returnValue = new VerifyCardIpAddressAssignmentWizardStep(Owner);
                        break;
                }
            }
            else if (wizardDataHandler.SpecificWizardStep != null)
            {
                // findFreeVlanIds is the only specific step handled here. Any other specific step
                // falls through to the base.
                if (wizardDataHandler.SpecificWizardStep == ServiceEthernetWizardStep.findFreeVlanIds)
                {
                    returnValue = new GetFreeVIDsWizardStep<IVoiceServiceWizardDataHandler, BELROBEX.NetworkConfigurator.VoiceService.VoiceService>(this.Owner, 3);
                }

            }

            // The base is asked only when no voice step was set and nothing matched. A WizardStep
            // that is set but matches none of the four cases therefore returns null, not a base
            // handler.
            if (wizardDataHandler.WizardStep == null && returnValue == null)
            {
                returnValue = base.FindHandler(wizardDataHandler);
            }
            
            return returnValue;
        }
        
        /// <summary>
        /// Evaluates to the class name, "VoiceServiceWizard".
        /// </summary>
        public static string WizardType => typeof(VoiceServiceWizard).Name;
        
        public override Type ServiceTypeHandler
        {
            get { return typeof(ServiceTypeVoiceService); }
        }

        /// <summary>
        /// The is-check is false for null as well as for other data types, so both cases return
        /// null.
        /// </summary>
        public override IVoiceServiceWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            if (!(wizardData is VoiceServiceWizardData))
            {
                return null;
            }

            return new VoiceServiceWizardDataHandler(wizardData as VoiceServiceWizardData);
        }

        /// <summary>
        /// The voice-specific verifier runs first. The base builds the service only if result is
        /// still successful afterwards. Otherwise the method returns null and result carries the
        /// verifier's outcome.
        /// </summary>
        public override VoiceService.VoiceService DeserializeWizardData(IVoiceServiceWizardDataHandler wizardDataHandler, ServiceWizardStage stage, ref MethodResult result)
        {
            var wizardVerifier = new VoiceServiceWizardVerifier(Owner);
            wizardVerifier.VerifyDatahandler(wizardDataHandler, ref result);

            if (result.Success)
            {
                var returnValue = base.DeserializeWizardData(wizardDataHandler, stage, ref result);
                return returnValue;
            }
            return null;
        }

        protected override void InsertPortIntoService(VoiceService.VoiceService createdService,
            INCPort port, IVoiceServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            base.InsertPortIntoService(createdService, port, wizardDataHandler, ref result);
            // An FXS port yields its card. Any other port type gives null and goes on to the
            // Ethernet check.
            var insertedCard = (port as INCVoiceServiceFxsPort)?.Card;
            if (insertedCard != null)
            {
                // The card's entry is keyed by card address, not port address.
                // SetPropertiesAfterPortInsertion reads it when DHCP is off.
                wizardDataHandler.CardIpAddressAssignmentDictionary.AddIfNotExists(insertedCard.Address, IPAddress.Parse("0.0.0.0"));
            }
            else if (port is INCVoiceServiceEthernetPort && !wizardDataHandler.EthernetPortQoSSettingsDictionary.ContainsKey(port.Address))
            {
                // Default QoS (one voice channel, zero extra bandwidth and burst) is added only if
                // no entry exists for that address, so values already stored for the port are
                // kept.
                wizardDataHandler.AddEthernetPortQosSettings(port.Address, new EthernetPortQosSettings());
            }
        }

        protected override void RemovePortFromService(VoiceService.VoiceService createdService, INCPort port,
            IVoiceServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            base.RemovePortFromService(createdService, port, wizardDataHandler, ref result);
            // Removing the entry keeps the QoS dictionary matched to the Ethernet ports that are
            // still inserted.
            if (port is INCVoiceServiceEthernetPort && wizardDataHandler.EthernetPortQoSSettingsDictionary.ContainsKey(port.Address))
            {
                wizardDataHandler.RemoveEthernetPortQosSettings(port.Address);
            }

        }

        protected override void SetInitialProperties(VoiceService.VoiceService created,
            IVoiceServiceWizardDataHandler wizardDataHandler, ref MethodResult result)
        {
            base.SetInitialProperties(created, wizardDataHandler, ref result);
            // Copies the service-wide choices from the wizard data onto the newly created service.
            created.SelectedMode = wizardDataHandler.SelectedMode;
            created.UseDhcpIpConfiguration = wizardDataHandler.UseDhcpIpConfiguration;
            created.IsRoutableService = wizardDataHandler.IsRoutableService;
            created.GatewayIpAddress = wizardDataHandler.GatewayIpAddress;
            created.EthernetPortQoSAvgFrameSize = wizardDataHandler.AdditionalUserBandwidthAverageFrameSize;            
            // With DHCP on, the network mask is not copied, so the service keeps the mask it
            // already has.
            if (!created.UseDhcpIpConfiguration)
            {
                created.IpAssignmentRangeNetworkMask = wizardDataHandler.IpAssignmentRangeNetworkMask;
            }
        }

        public override void SetPropertiesAfterPortInsertion(VoiceService.VoiceService created,
            IVoiceServiceWizardDataHandler wizardDataHandler, ServiceWizardStage stage, ref MethodResult result)
        {
            base.SetPropertiesAfterPortInsertion(created, wizardDataHandler, stage, ref result);

            // Card addresses are pushed only for static configuration. Each FXS card is looked up
            // by its card address in the dictionary that InsertPortIntoService fills.
            if (!created.UseDhcpIpConfiguration)
            {
                foreach (var card in created.GetFxsCards())
                {
                    created.SetIpAddressForCard(card, wizardDataHandler.CardIpAddressAssignmentDictionary[card.Address], ref result);
                }
            }

            // QoS is applied to every inserted Ethernet port whatever the DHCP choice. Each port
            // reads the entry that InsertPortIntoService created or kept for its address.
            foreach (var emPort in created.InsertedPorts.GetEthernetPorts())
            {
                created.SetEthernetPortQosSettings(emPort, wizardDataHandler.EthernetPortQoSSettingsDictionary[emPort.Address], ref result);
            }
        }
    }

    [DataContract(Namespace = "BELROBEX")]
    public class VoiceServiceWizardData : ServiceWizardEthernetWizardData
    {
        [DataMember]
        public Mode SelectedMode { get; set; }
        [DataMember]
        public bool UseDhcpIpConfiguration { get; set; }
        [DataMember]
        public bool IsRoutableService { get; set; }
        [DataMember]
        public IPAddress GatewayIpAddress { get; set; }
        [DataMember]
        public bool AutoGenerateIpAssignments { get; set; }
        [DataMember]
        public IPAddress IpRangeStart { get; set; }
        [DataMember]
        public IPAddress IpAssignmentRangeNetworkMask { get; set; }
        /// <summary>
        /// FXS card address mapped to the IP address that SetPropertiesAfterPortInsertion assigns
        /// to that card.
        /// </summary>
        [DataMember]
        public Dictionary<Address, IPAddress> CardIpAddressAssignmentDictionary { get; private set; }
        [DataMember]
        public Dictionary<Address, EthernetPortQosSettings> EthernetPortQoSSettingsDictionary { get; private set; }
        /// <summary>
        /// Card address mapped to the int that the network monitor uses as that card's polling
        /// instance id.
        /// </summary>
        [DataMember]
        public Dictionary<Address, int> CardServiceInstanceDictionary { get; private set; }

        /// <summary>
        /// Defaults to 64 here and again in InitLists. The wizard copies it to the service's
        /// EthernetPortQoSAvgFrameSize.
        /// </summary>
        [DataMember]
        public int AdditionalUserBandwidthAverageFrameSize { get; set; } = 64;


        public VoiceServiceWizardData(string wizardType)
            : base(wizardType)
        {
            InitLists();
        }

        /// <summary>
        /// InitLists runs before loading, so if sourceData is not a VoiceServiceWizardData, the
        /// voice fields still hold their defaults.
        /// </summary>
        public VoiceServiceWizardData(WCFWizardData sourceData)
            : base(sourceData)
        {
            InitLists();
            LoadWizardData(sourceData as VoiceServiceWizardData);
        }

        /// <summary>
        /// The dictionaries are reference types assigned directly, so this object and casted share
        /// the same dictionary instances afterwards.
        /// </summary>
        protected void LoadWizardData(VoiceServiceWizardData casted)
        {
            if (casted != null)
            {
                this.SelectedMode = casted.SelectedMode;
                this.UseDhcpIpConfiguration = casted.UseDhcpIpConfiguration;
                this.IsRoutableService = casted.IsRoutableService;
                this.GatewayIpAddress = casted.GatewayIpAddress;
                this.AutoGenerateIpAssignments = casted.AutoGenerateIpAssignments;
                this.IpRangeStart = casted.IpRangeStart;
                this.IpAssignmentRangeNetworkMask = casted.IpAssignmentRangeNetworkMask;
                this.CardIpAddressAssignmentDictionary = casted.CardIpAddressAssignmentDictionary;
                this.EthernetPortQoSSettingsDictionary = casted.EthernetPortQoSSettingsDictionary;
                this.AdditionalUserBandwidthAverageFrameSize = casted.AdditionalUserBandwidthAverageFrameSize;
                this.CardServiceInstanceDictionary = casted.CardServiceInstanceDictionary;
            }
        }

        /// <summary>
        /// Resets the base state, then replaces every voice field with the defaults, including new
        /// empty dictionaries.
        /// </summary>
        public override void ClearAllData()
        {
            base.ClearAllData();
            InitLists();
        }

        /// <summary>
        /// Defaults are Server mode, static IP, not routable, no addresses, empty dictionaries and
        /// a frame size of 64.
        /// </summary>
        private void InitLists()
        {
            SelectedMode = Mode.Server;
            UseDhcpIpConfiguration = false;
            IsRoutableService = false;
            GatewayIpAddress = null;
            AutoGenerateIpAssignments = false;
            IpRangeStart = null;
            IpAssignmentRangeNetworkMask = null;
            CardIpAddressAssignmentDictionary = new Dictionary<Address, IPAddress>();
            EthernetPortQoSSettingsDictionary = new Dictionary<Address, EthernetPortQosSettings>();
            CardServiceInstanceDictionary = new Dictionary<Address, int>();
            AdditionalUserBandwidthAverageFrameSize = 64;
        }
    }

    /// <summary>
    /// A new instance starts at one voice channel, with zero extra bandwidth and burst.
    /// </summary>
    [Serializable]
    [DataContract]
    public class EthernetPortQosSettings
    {
        [DataMember]
        public int VoiceChannels { get; set; } = 1;
        [DataMember]
        public int AdditionalUserBandwidth { get; set; }
        [DataMember]
        public int AdditionalUserBurstSizeBandwidth { get; set; }

        /// <summary>
        /// Compares the three values field by field. other must not be null.
        /// </summary>
        public bool EqualTo(EthernetPortQosSettings other)
        {
            return VoiceChannels == other.VoiceChannels &&
                   AdditionalUserBandwidth == other.AdditionalUserBandwidth &&
                   AdditionalUserBurstSizeBandwidth == other.AdditionalUserBurstSizeBandwidth;
        }

        public override string ToString()
        {
            return
                $"VoiceChannels={VoiceChannels}, User bandwidht={AdditionalUserBandwidth}kbps, Burst={AdditionalUserBurstSizeBandwidth}kbyte/s";
        }
    }

    public static class ModeExtensions
    {
        /// <summary>
        /// The translation key is built from the enum name. For example, Mode.Server gives
        /// "VoiceServiceWizardLabelServerMode", which is looked up in the wizard module.
        /// </summary>
        public static string ToLocalizedLabel(this Mode mode)
        {
            return GuiRD.GuiTranslation.Translate($"VoiceServiceWizardLabel{mode}Mode", GuiRD.ModuleType.Wizard);
        }
    }
}
