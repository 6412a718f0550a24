/*
 * Keeps a voice protocol's settings and turns them into per-node configuration steps for FXS voice
 * cards and ports. The protocol has two settings of its own: DTMF transmit mode and valid input
 * pattern. Each FXS port it depends on also gets a set of per-port properties, read and written
 * through wizard property objects. When created on a voice service, it takes that service and its
 * inserted FXS ports, with their nodes and cards, as dependent elements. The scenario methods
 * compare the expected settings with the measured model and emit load, unload, modify and commit
 * steps for each card or port. A change to the service settings writes a fresh Guid into every
 * port's change property, and a change in a port's redundancy is passed on to enabled
 * default-config protocols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard.WizardSteps.Helpers;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp
{
    public partial class VoiceProtocolApp : NCProtocol, IVoiceProtocolApp
    {
		#region properties

		/// <summary>
		/// Protocol-level property added in InitProperties; holds a DtmfTransmitModes value stored
		/// as its int, and defaults to Rtp.
		/// </summary>
		public class DtmfTransmitModeProperty : NCPropertyImplementation<int>
		{
			public override int GetDefaultValue()
			{
				return (int)VoiceProtocolAppWizard.Properties.DtmfTransmitModes.Rtp;
			}
		}

        /// <summary>
        /// Protocol-level property; the default is public as a constant so GetServiceProperties can
        /// report it next to the stored value.
        /// </summary>
        public class ValidInputPatternProperty : NCPropertyImplementation<string>
        {
            public const string DefaultValue = @"e#r*~";
            public override string GetDefaultValue()
            {
                return DefaultValue;
            }
        }

	    /// <summary>
	    /// First of the per-port properties that CreatePropertiesForDependentElement creates for
	    /// each FXS port; GetFxsPortProperties and SetFxsPortProperties find them by class name.
	    /// </summary>
	    public class DisplayNameProperty : NCPropertyImplementation<string>
	    {
	        public override string GetDefaultValue()
	        {
	            return "";
	        }
	    }

        public class UserNameProperty : NCPropertyImplementation<string>
	    {
	        public override string GetDefaultValue()
	        {
	            return "";
	        }
	    }

        /// <summary>
        /// Holds an AudioCodecType as its int; G711u is also what SetFxsPortProperties stores when
        /// the wizard leaves the codec unset.
        /// </summary>
        public class AudioCodecTypeProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return (int) VoiceProtocolAppWizard.Properties.AudioCodecType.G711u;
            }
        }

        public class UseHotLineDialingProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return false;
            }
        }

        public class HotLineDialingStringProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "";
            }
        }

        public class AuthUserNameProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "";
            }
        }

        public class AuthUserPasswordProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "";
            }
        }

        public class UseCallWaitingServiceProperty : NCPropertyImplementation<bool>
        {
            public override bool GetDefaultValue()
            {
                return false;
            }
        }

        private class SipServerIpAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "0.0.0.0";
            }
        }

        private class RedundantSipServerIpAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "0.0.0.0";
            }
        }

        private class RegistrationServerIpAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "0.0.0.0";
            }
        }

        private class RedundantRegistrationServerIpAddressProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                return "0.0.0.0";
            }
        }

        /// <summary>
        /// The default 5060 is also stored when the wizard leaves SipUdpPort unset, through
        /// GetValueFromNullable.
        /// </summary>
        private class SipUdpPortProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 5060;
            }
        }

        /// <summary>
        /// Per-port marker with no setting of its own; SetPortPropertyChanged overwrites it with a
        /// new Guid, so each write stores a value different from the one before it.
        /// </summary>
        public class PropertyChangedGuidProperty : NCPropertyImplementation<string>
        {
            public override string GetDefaultValue()
            {
                var defaultGuid = Guid.Empty;
                return defaultGuid.ToString();
            }
        }

        #endregion

        #region types

        /// <summary>
        /// The protocol type name is the class name, passed to the base constructor when a new
        /// protocol is made.
        /// </summary>
        public static string ProtocolTypeName
        {
            get { return typeof(VoiceProtocolApp).Name; }
        }

        #endregion

		#region Constructors

        /// <summary>
        /// Creates a protocol on a voice service: the service and its ports are registered first,
        /// then the protocol-level properties are added.
        /// </summary>
        public VoiceProtocolApp(Interface.INetworkElementContainer owner, Service.IService service, ref Common.MethodResult result) : base(owner, service.ServiceName, ProtocolTypeName, ref result, true)
        {
			InitializeService(service as VoiceService.IVoiceService);
			InitProperties();
        }

		/// <summary>
		/// Used when the protocol is loaded from the database by id; it is marked as done
		/// configuring and is not linked to a service here.
		/// </summary>
		public VoiceProtocolApp(Interface.INetworkElementContainer owner, int databaseId) : base(owner, databaseId)
		{
			ConfiguringState = Protocol.ConfiguringState.Done;
			InitProperties();
		}

		public VoiceProtocolApp(Interface.INetworkElementContainer owner, string name, Guid guid) : base(owner, name, ProtocolTypeName, guid)
		{
			InitProperties();
		}

	    /// <summary>
	    /// Adds only the two protocol-level properties; the per-port ones come from
	    /// CreatePropertiesForDependentElement.
	    /// </summary>
	    private void InitProperties()
        {
			AddProperty(new GenericNCProperty<int>(this, new DtmfTransmitModeProperty(), false));
            AddProperty(new GenericNCProperty<string>(this, new ValidInputPatternProperty(), false));

	    }

	    #endregion

        #region overrides

        /// <summary>
        /// Per-port properties are made only when exactly one element with a port address is
        /// passed; a node or card, two ports, or an empty list each get an empty list.
        /// </summary>
        public override List<Common.IProperty> CreatePropertiesForDependentElement(List<IElementNc> elementList, bool shared)
        {
			List<Common.IProperty> properties = new List<Common.IProperty>();
			if (elementList.Count == 1 && elementList[0].AddressType == Common.AddressType.PortAddress)
			{
			    properties.Add(new GenericNCProperty<string>(null, new DisplayNameProperty(), false));
			    properties.Add(new GenericNCProperty<string>(null, new UserNameProperty(), false));
                properties.Add(new GenericNCProperty<int>(null, new AudioCodecTypeProperty(), false));
                properties.Add(new GenericNCProperty<bool>(null, new UseHotLineDialingProperty(), false));
                properties.Add(new GenericNCProperty<string>(null, new HotLineDialingStringProperty(), false));
                properties.Add(new GenericNCProperty<string>(null, new AuthUserNameProperty(), false));
                properties.Add(new GenericNCProperty<string>(null, new AuthUserPasswordProperty(), false));
                properties.Add(new GenericNCProperty<bool>(null, new UseCallWaitingServiceProperty(), false));
                properties.Add(new GenericNCProperty<string>(null, new SipServerIpAddressProperty(), false));
			    properties.Add(new GenericNCProperty<string>(null, new RedundantSipServerIpAddressProperty(), false));
			    properties.Add(new GenericNCProperty<string>(null, new RegistrationServerIpAddressProperty(), false));
			    properties.Add(new GenericNCProperty<string>(null, new RedundantRegistrationServerIpAddressProperty(), false));
                properties.Add(new GenericNCProperty<string>(null, new PropertyChangedGuidProperty(), false));
			    properties.Add(new GenericNCProperty<int>(null, new SipUdpPortProperty(), false));
		    }
			return properties;
		}

        public override Protocol.IProtocolWizardDataHandler CreateWizardDataHandler()
		{
            return new VoiceProtocolAppWizard.VoiceProtocolAppWizardDataHandler();
		}

		#endregion

	    #region Properties

        /// <summary>
        /// The getter returns the first dependent element with a service address, or null if there
        /// is none. The setter adds its value only while no such element exists, so a later
        /// assignment is ignored.
        /// </summary>
        public VoiceService.IVoiceService Service
        {
            get
            {
                return GetDependentNetworkElements<VoiceService.IVoiceService>(Common.AddressType.ServiceAddress).FirstOrDefault();
            }
            private set
            {
                if (GetDependentNetworkElements<VoiceService.IVoiceService>(Common.AddressType.ServiceAddress).Count == 0)
                    AddProtocolDependentElement(value);
            }
        }

        /// <summary>
        /// The dependent elements with a port address that are FXS ports; the list is rebuilt on
        /// each read.
        /// </summary>
        public List<VoiceService.INCVoiceServiceFxsPort> PortList
        {
            get
            {
                return GetDependentNetworkElements<VoiceService.INCVoiceServiceFxsPort>(Common.AddressType.PortAddress);
            }
        }

        public override bool SupportsMonitoring
	    {
            get { return true; }
	    }

        #endregion
        #region functions
        /// <summary>
        /// Writes a new Guid into the port's change property and ignores the write result; it then
        /// registers this protocol for post-serialization actions with the owner.
        /// </summary>
        private void SetPortPropertyChanged(VoiceService.INCVoiceServiceFxsPort port)
        {
            Common.MethodResult result = Common.MethodResult.OK;
            SetPropertyValue(port, typeof(PropertyChangedGuidProperty).Name, Guid.NewGuid().ToString(), ref result);
            Owner.RegisterElementForPostSerializationActions(this);
        }
        /// <summary>
        /// Reads each per-port property by class name into one FxsPortProperties object, sharing a
        /// single result. Codec values are cast back to AudioCodecType, and address text goes
        /// through IPAddress.Parse, which throws on text that is not an address instead of setting
        /// result. A null port, or any failed read, gives null.
        /// </summary>
        public VoiceProtocolAppWizard.Properties.FxsPortProperties GetFxsPortProperties(VoiceService.INCVoiceServiceFxsPort port, ref Common.MethodResult result)
        {
            if (port != null)
            {
                var properties = new VoiceProtocolAppWizard.Properties.FxsPortProperties(true)
                {
                    DisplayName = this.GetPropertyValue<string>(port, typeof(DisplayNameProperty).Name, ref result),
                    UserName = this.GetPropertyValue<string>(port, typeof(UserNameProperty).Name, ref result),
                    AudioCodec = (VoiceProtocolAppWizard.Properties.AudioCodecType?)this.GetPropertyValue<int>(port, typeof(AudioCodecTypeProperty).Name, ref result),
                    UseHotLineDialing = this.GetPropertyValue<bool>(port, typeof(UseHotLineDialingProperty).Name, ref result),
                    HotLineDialingString = this.GetPropertyValue<string>(port, typeof(HotLineDialingStringProperty).Name, ref result),
                    AuthUserName = this.GetPropertyValue<string>(port, typeof(AuthUserNameProperty).Name, ref result),
                    AuthUserPassword = this.GetPropertyValue<string>(port, typeof(AuthUserPasswordProperty).Name, ref result),
                    UseCallWaitingService = this.GetPropertyValue<bool>(port, typeof(UseCallWaitingServiceProperty).Name, ref result),
                    SipServerIpAddress = IPAddress.Parse(this.GetPropertyValue<string>(port, typeof(SipServerIpAddressProperty).Name, ref result)),
                    RedundantSipServerIpAddress = IPAddress.Parse(this.GetPropertyValue<string>(port, typeof(RedundantSipServerIpAddressProperty).Name, ref result)),
                    RegistrationServerIpAddress = IPAddress.Parse(this.GetPropertyValue<string>(port, typeof(RegistrationServerIpAddressProperty).Name, ref result)),
                    RedundantRegistrationServerIpAddress = IPAddress.Parse(this.GetPropertyValue<string>(port,  typeof(RedundantRegistrationServerIpAddressProperty).Name, ref result)),
                    SipUdpPort = this.GetPropertyValue<int>(port, typeof(SipUdpPortProperty).Name, ref result)
                };

                if (result.Success == true)
                    return properties;
            }
            return null;
        }

        public void SetFxsPortProperties(VoiceService.INCVoiceServiceFxsPort port, VoiceProtocolAppWizard.Properties.FxsPortProperties properties, ref Common.MethodResult result)
        {
            // The old values are read before any write, so the redundancy check at the end
            // compares the state before the change with the new one.
            var oldProperties = GetFxsPortProperties(port, ref result);
            SetPropertyValue(port, typeof(DisplayNameProperty).Name, properties.DisplayName, ref result);
            SetPropertyValue(port, typeof(UserNameProperty).Name, properties.UserName, ref result);
            // For a nullable wizard value, the stored value is either that value or the property's
            // default; for example, an unset SipUdpPort stores 5060.
            SetPropertyValue(port, typeof(AudioCodecTypeProperty).Name, GetValueFromNullable<int, AudioCodecTypeProperty, VoiceProtocolAppWizard.Properties.AudioCodecType>(properties.AudioCodec), ref result);
            SetPropertyValue(port, typeof(UseHotLineDialingProperty).Name, GetValueFromNullable<bool, UseHotLineDialingProperty, bool>(properties.UseHotLineDialing), ref result);
            SetPropertyValue(port, typeof(HotLineDialingStringProperty).Name, properties.HotLineDialingString, ref result);
            SetPropertyValue(port, typeof(AuthUserNameProperty).Name, properties.AuthUserName, ref result);
            SetPropertyValue(port, typeof(AuthUserPasswordProperty).Name, properties.AuthUserPassword, ref result);
            SetPropertyValue(port, typeof(UseCallWaitingServiceProperty).Name, GetValueFromNullable<bool, UseCallWaitingServiceProperty, bool>(properties.UseCallWaitingService), ref result);
            SetPropertyValue(port, typeof(SipServerIpAddressProperty).Name, (properties.SipServerIpAddress ?? IPAddress.Any).ToString(), ref result);
            SetPropertyValue(port, typeof(RedundantSipServerIpAddressProperty).Name, (properties.RedundantSipServerIpAddress ?? IPAddress.Any).ToString(), ref result);
            SetPropertyValue(port, typeof(RegistrationServerIpAddressProperty).Name, (properties.RegistrationServerIpAddress ?? IPAddress.Any).ToString(), ref result);
            SetPropertyValue(port, typeof(RedundantRegistrationServerIpAddressProperty).Name, (properties.RedundantRegistrationServerIpAddress ?? IPAddress.Any).ToString(), ref result);
            SetPropertyValue(port, typeof(SipUdpPortProperty).Name, GetValueFromNullable<int, SipUdpPortProperty, int>(properties.SipUdpPort), ref result);
            // Only a change in whether redundancy is configured, as judged against the current
            // service, is forwarded. For example, going from false to true notifies; a changed
            // address with the same redundancy state does not.
            if (result.Success == true && oldProperties.HasRedudancyConfigured(Service) != properties.HasRedudancyConfigured(Service))
            {
                NotifyDependentElementChildModified(port);
            }
        }

        /// <summary>
        /// The value to store for a nullable wizard value: the value itself (an enum as its number), or the
        /// property's default where the wizard left it unset.
        /// </summary>
        private static TStored GetValueFromNullable<TStored, TProperty, TValue>(TValue? value)
            where TProperty : NCPropertyImplementation<TStored>, new()
            where TValue : struct
        {
            // Example: an AudioCodec of G711u becomes its int through Convert.ChangeType; null
            // gives AudioCodecTypeProperty's default, and null SipUdpPort gives 5060.
            return value.HasValue ? (TStored)Convert.ChangeType(value.Value, typeof(TStored)) : new TProperty().GetDefaultValue();
        }

        /// <summary>
        /// Reads the two protocol-level properties and adds the constant default pattern. Gives
        /// null if either read fails.
        /// </summary>
        public VoiceProtocolAppWizard.Properties.VoiceServiceProperties GetServiceProperties(ref Common.MethodResult result)
		{
            var properties = new VoiceProtocolAppWizard.Properties.VoiceServiceProperties(true)
            {
                DtmfTransmitMode = (VoiceProtocolAppWizard.Properties.DtmfTransmitModes?) this.GetPropertyValue<DtmfTransmitModeProperty, int>(ref result),
                DefaultValidInputPattern = ValidInputPatternProperty.DefaultValue,
                ValidInputPattern = this.GetPropertyValue<ValidInputPatternProperty, string>(ref result)
            };

		    if (result.Success == true)
                return properties;

			return null;
        }

        /// <summary>
        /// A null argument does nothing and leaves result as it was. Reading the old values and
        /// writing the pattern share r2, while the DTMF write uses r1; both are merged into the
        /// caller's result only at the end.
        /// </summary>
        public void SetServiceProperties(VoiceProtocolAppWizard.Properties.VoiceServiceProperties properties, ref Common.MethodResult result)
		{
			if (properties != null)
			{
				Common.MethodResult r1 = Common.MethodResult.OK;
				Common.MethodResult r2 = Common.MethodResult.OK;
				// The old values are read before the DTMF mode is written, so a change of the mode
				// alone is seen in the comparison below.
	            VoiceProtocolAppWizard.Properties.VoiceServiceProperties oldProperties = this.GetServiceProperties(ref r2);
				this.SetPropertyValue<DtmfTransmitModeProperty, int>((int)properties.DtmfTransmitMode, ref r1);
			    // Compares the nullable DTMF modes, so a mode that differs from the stored one
			    // counts as a service change.
			    bool serviceChanged = !(properties.DtmfTransmitMode == oldProperties.DtmfTransmitMode);

                // The bool that SetPropertyValue returns for the pattern write decides whether it
                // counts as a service change.
                if (this.SetPropertyValue<ValidInputPatternProperty, string>(properties.ValidInputPattern, ref r2))
                {
                    serviceChanged = true;
                }

                // Any service change stamps every port through NotifyServiceChanged.
                if (serviceChanged)
                    NotifyServiceChanged();
			    result.AddErrorCodes(r1);
				result.AddErrorCodes(r2);
			}
		}
        #endregion
        /// <summary>
        /// Runs only while no service dependent element exists. It sets Service, then adds every
        /// port the service lists as inserted, through AddPort.
        /// </summary>
        private void InitializeService(VoiceService.IVoiceService service)
		{
			if (GetDependentNetworkElements<Service.IService>(Common.AddressType.ServiceAddress).Count == 0)
			{
				Service = service;
				foreach (var port in service.InsertedPorts)
				{
					AddPort(port) ;
				}
			}
		}

		/// <summary>
		/// Ports that are not FXS ports are ignored. The node and card are added only the first
		/// time; the port itself is added on each call. The order is node, card, then port.
		/// </summary>
		private void AddPort(Layer2.INCPort port)
		{
			if (port as VoiceService.INCVoiceServiceFxsPort != null)  
			{
				if (IsDependentElement(port.Node) == false)
					AddProtocolDependentElement(port.Node);
				if (IsDependentElement(port.Card) == false)
					AddProtocolDependentElement(port.Card, true);
				AddProtocolDependentElement(port, false);
			}
		}

		#region Scenario functions

		/// <summary>
		/// Only nodes produce steps; any other element gets an empty scenario with its address. For
		/// each FXS card of this protocol on the node, the card's service parameters are loaded,
		/// with the card's service instance; the result of looking up the instance is not checked.
		/// </summary>
		public override Scenario GetLoadNCElementScenarios(Interface.ILoadableElementNC element)
		{
			var result = new Scenario(element.Address, true);

            if (element is INode)
            {
                var node = element as INode;

                var cards = this.GetMyFxsCards(node).ToList();
                foreach (var cardpair in cards)
                {
                    Common.MethodResult r = Common.MethodResult.OK;

                    var config = new Helpers.VoiceServiceConfig(cardpair.Key, this);

                    result.Combine(cardpair.Key.LoadVoiceApplicationServiceParametersToCard(new Helpers.CardVoiceServiceConfig() { Config = config, ServiceInstance = Service.GetServiceInstanceForCard(cardpair.Key, ref r) }));
                }
            }

			return result;
		}

		/// <summary>
		/// For a node that has FXS cards of this protocol, ports of all dependent elements are
		/// unloaded first, and then the card-level parameters of each card. A card with conflicting
		/// card types is skipped and only gets a comment in the scenario.
		/// </summary>
		protected internal override Scenario GetUnloadNCElementScenarios(Interface.ILoadableElementNC element, IMeasuredModel measuredModel, Interface.INetworkConfigurator nc)
		{
			var result = new Scenario(element.Address, true);
            if (element is INode)
            {
                var node = element as INode;

				var cards = this.GetMyFxsCards(node);
                if (cards.Any())
                {

                    var involvedPorts = new List<VoiceService.INCVoiceServiceFxsPort>();
                    result.Combine(UnLoadPdes(node, DependentElements, involvedPorts));


                foreach (var cardpair in cards)
                {
                    if (cardpair.Key.HasConflictingCardTypes() == false)
                    {
                        Common.MethodResult p = Common.MethodResult.OK;

                        var cardConfig = new Helpers.VoiceServiceConfig(cardpair.Key, this);
                        result.Combine(cardpair.Key.UnLoadVoiceApplicationServiceParametersFromCard(new Helpers.CardVoiceServiceConfig() { Config = cardConfig, ServiceInstance = Service.GetServiceInstanceForCard(cardpair.Key, ref p) }));
                    }
                    else
                    {
                        result.AddComment("UNLOAD: Skipped Voice Application {0} from card {1} because of ConflictingCardType", this.Address, cardpair.Key.Address);
                    }
                }
            }
            }

			return result;
		}

		/// <summary>
		/// For each expected FXS card on the node, the card with the same address and this protocol
		/// (by Guid) are looked up in the measured model. Steps are made only when the two
		/// configurations differ: a modify step followed by a commit on that card. Cards that match
		/// produce no steps.
		/// </summary>
		public override Scenario GetModifyNCElementScenarios(Interface.ILoadableElementNC element, ICollection<string> changedProperties, IMeasuredModel measuredModel)
		{
            var result = new Scenario(element.Address, true);
		    var node = element as INode;

            if (node != null)
            {
                var expectedCards = this.GetMyFxsCards(node);
                if (expectedCards.Any())
                {
                    var protocol = measuredModel.FindNetworkElement<VoiceProtocolApp>(Guid);

                    foreach (var expectedCardPair in expectedCards)
                    {
                        var measuredCard = measuredModel.FindElement<VoiceService.IVoiceServiceFxsCard>(expectedCardPair.Key.Address);

                        var expectedConfig = new Helpers.VoiceServiceConfig(expectedCardPair.Key, this);
                        var measuredConfig = new Helpers.VoiceServiceConfig(measuredCard, protocol);
                        if (expectedConfig.EqualsTo(measuredConfig) == false)
                        {

                            Common.MethodResult expectedRes = Common.MethodResult.OK;
                            var cardExpected = new Helpers.CardVoiceServiceConfig() { Config = expectedConfig, ServiceInstance = Service.GetServiceInstanceForCard(expectedCardPair.Key, ref expectedRes) };
                            Common.MethodResult measuredRes = Common.MethodResult.OK;
                            var cardMeasured = new Helpers.CardVoiceServiceConfig() { Config = measuredConfig, ServiceInstance = protocol.Service.GetServiceInstanceForCard(measuredCard, ref measuredRes) };

                            result.Combine(expectedCardPair.Key.ModifyVoiceApplicationServiceParametersOnCard(cardExpected, cardMeasured));

                            result.Combine(expectedCardPair.Key.CommitVoiceApplicationChangesToCard());
                        }
                    }
                }
            }

            return result;
		}

		/// <summary>
		/// The order is: unload against the node from the measured model, then modify, then load
		/// against the expected node. Each step adds its ports to involvedPorts, and the cards of
		/// those ports are committed once all three are done.
		/// </summary>
		public override Scenario GetPDEModificationScenarios(Interface.ILoadableElementNC element, ICollection<Protocol.IProtocolDependentElement> pdesToLoad, ICollection<Protocol.IProtocolDependentElement> pdesToUnload, ICollection<Protocol.PDEModificationInfo> pdesToModify, IMeasuredModel measuredModel)
		{
			var result = new Scenario(element.Address, true);

            if (element is INode)
            {
                var node = element as INode;
                // Removed ports are looked up on the measured node. If the node is missing from
                // the measured model, UnLoadPdes returns an empty scenario.
                var mNode = measuredModel.FindElement<INode>(node.Address);

                var involvedPorts = new List<VoiceService.INCVoiceServiceFxsPort>();
                result.Combine(UnLoadPdes(mNode, pdesToUnload, involvedPorts));

                result.Combine(ModifyPdes(node, pdesToModify, involvedPorts, measuredModel));

                result.Combine(LoadPdes(node, pdesToLoad, involvedPorts));

                // Commit cards
                foreach (var card in involvedPorts.GetCards<VoiceService.IVoiceServiceFxsCard>())
                    result.Combine(card.CommitVoiceApplicationChangesToCard());
            }

            return result;
		}

        /// <summary>
        /// For each FXS port of this protocol on the node, unloads the line port configuration,
        /// account 1, and account 2 only when account 1 reports redundancy. Ports on cards with
        /// conflicting types are skipped with a comment and are not added to involvedPorts, so
        /// their cards are not committed from here.
        /// </summary>
        private Scenario UnLoadPdes(INode node, ICollection<Protocol.IProtocolDependentElement> pdesToUnload, List<VoiceService.INCVoiceServiceFxsPort> involvedPorts)
        {
            if (node == null)
                return new Scenario();

            var result = new Scenario(node.Address, true);
            var portsToUnload = pdesToUnload.FilterMyFxsPorts(node);
            {
                 foreach (var pde in portsToUnload)
                {
                    var port = (VoiceService.INCVoiceServiceFxsPort) pde.NcElement;
                    if (port.Card.HasConflictingCardTypes() == false)
                    {
                        involvedPorts.Add(port);
                        var lineConfig = new Helpers.VoiceServiceLinePortConfig(pde);
                        result.Combine(port.UnLoadVoiceApplicationFromPort(lineConfig));

                        var lineConfigAccount1 = new Helpers.VoiceServiceLineAccountConfig(pde, false);
                        result.Combine(port.UnLoadVoiceApplicationFromPort(lineConfigAccount1));
                        if (lineConfigAccount1.HasRedudancyConfigured)
                        {
                            var lineConfigAccount2 = new Helpers.VoiceServiceLineAccountConfig(pde, true);
                            result.Combine(port.UnLoadVoiceApplicationFromPort(lineConfigAccount2));
                        }
                    }
                    else
                    {
                        result.AddComment("UNLOAD: Skipped Voice Application {0} from port {1} because of ConflictingCardType", this.Address, port.Address);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// First, when a card of this protocol is being modified, every dependent port on that card
        /// that is not already in the list is added with its measured counterpart and an empty list
        /// of changed properties. For example, if the list holds a card with ports 1 to 4 and port
        /// 2, then ports 1, 3 and 4 are added. This adds to the caller's collection. Each port is
        /// then compared for its line configuration and both accounts.
        /// </summary>
        private Scenario ModifyPdes(INode node, ICollection<Protocol.PDEModificationInfo> pdesToModify, List<VoiceService.INCVoiceServiceFxsPort> involvedPorts, IMeasuredModel measuredModel)
        {
            var result = new Scenario(node.Address, true);

            var pdesToModifyFxsPorts = pdesToModify.FilterMyFxsCards(node).ToList();
            if (pdesToModifyFxsPorts.Any())
            {
                // The expected sides of the PDEs already listed; the Except below uses them so a
                // port is not added twice.
                var ncPdesToAdd = pdesToModify.Select(pde => pde.ExpectedPDE).ToList();

                var protocol = measuredModel.FindNetworkElement<VoiceProtocolApp>(Guid);

                foreach (var pde in pdesToModifyFxsPorts)
                {
                    var card = pde.ExpectedPDE.NcElement as VoiceService.IVoiceServiceFxsCard;
                    var cardPorts = card.GetAllChildrenOfType<VoiceService.INCVoiceServiceFxsPort>(true);
                    foreach (var newPde in DependentElements.Where(de => cardPorts.Contains(de.NcElement)).Except(ncPdesToAdd))
                    {
                        Common.MethodResult r = Common.MethodResult.OK;
                        // The measured counterpart comes from the protocol found in the measured
                        // model, and the lookup result is not checked.
                        var measuredPde = protocol.GetMeasuredProtocolDependentElement(newPde, ref r);
                        pdesToModify.Add(new Protocol.PDEModificationInfo(newPde, measuredPde, new List<string>()));
                    }
                }
            }
            
            // This loop runs over the list after the card ports were added above.
            foreach (var pde in pdesToModify.FilterMyFxsPorts(node))
            {
                var expectedPort = (VoiceService.INCVoiceServiceFxsPort) pde.ExpectedPDE.NcElement;
                // Every port being modified joins involvedPorts, even if nothing differs, so its
                // card is committed afterwards.
                involvedPorts.Add(expectedPort);

                    var lineConfigExpected = new Helpers.VoiceServiceLinePortConfig(pde.ExpectedPDE);
                    var lineConfigMeasured = new Helpers.VoiceServiceLinePortConfig(pde.MeasuredPDE);
                    if (lineConfigExpected.EqualsTo(lineConfigMeasured) == false)
                    {
                        result.Combine(expectedPort.ModifyVoiceApplicationOnPort(lineConfigExpected, lineConfigMeasured));
                    }

                    //for account nr 1, a modification should always take place, since this account is always loaded.
                    var lineConfigAccountExpected = new Helpers.VoiceServiceLineAccountConfig(pde.ExpectedPDE, false);
                    var lineConfigAccountMeasured = new Helpers.VoiceServiceLineAccountConfig(pde.MeasuredPDE, false);
                    if (lineConfigAccountExpected.EqualsTo(lineConfigAccountMeasured) == false)
                    {
                        result.Combine(expectedPort.ModifyVoiceApplicationOnPort(lineConfigAccountExpected, lineConfigAccountMeasured));
                    }

                //for account nr 2, a modification can be anything, depending on if the ports have redundancy or not.
                var lineConfigAccount2Expected = new Helpers.VoiceServiceLineAccountConfig(pde.ExpectedPDE, true);
                var lineConfigAccount2Measured = new Helpers.VoiceServiceLineAccountConfig(pde.MeasuredPDE, true);
                // What happens to account 2 depends on the account 1 redundancy flags on both
                // sides. When neither side has redundancy, no step is made for it.
                if (lineConfigAccountExpected.HasRedudancyConfigured && lineConfigAccountMeasured.HasRedudancyConfigured)
                { //both have redundancy
                    if (lineConfigAccount2Expected.EqualsTo(lineConfigAccount2Measured) == false)
                    {
                        result.Combine(expectedPort.ModifyVoiceApplicationOnPort(lineConfigAccount2Expected, lineConfigAccount2Measured));
                    }
                }
                else if (lineConfigAccountExpected.HasRedudancyConfigured && !lineConfigAccountMeasured.HasRedudancyConfigured)
                { //Expected card has redundancy but the measured card doesnt so we can just load a line account.
                    result.Combine(expectedPort.LoadVoiceApplicationToPort(lineConfigAccount2Expected));
                }
                else if (!lineConfigAccountExpected.HasRedudancyConfigured && lineConfigAccountMeasured.HasRedudancyConfigured)
                {// The measured card has redundancy and the expected card doesnt so we can just unload the line account.
                    result.Combine(expectedPort.UnLoadVoiceApplicationFromPort(lineConfigAccount2Measured));
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the line port configuration and account 1 for each FXS port of this protocol on
        /// the node, plus account 2 when account 1 reports redundancy. There is no conflicting-card
        /// check here, and every port joins involvedPorts.
        /// </summary>
        private Scenario LoadPdes(INode node, ICollection<Protocol.IProtocolDependentElement> pdesToLoad, List<VoiceService.INCVoiceServiceFxsPort> involvedPorts)
        {
            var result = new Scenario(node.Address, true);
            var portsToLoad = pdesToLoad.FilterMyFxsPorts(node);
            {
                foreach (var pde in portsToLoad)
                {
                    var port = (VoiceService.INCVoiceServiceFxsPort) pde.NcElement;
                    involvedPorts.Add(port);

                    var lineConfig = new Helpers.VoiceServiceLinePortConfig(pde);
                    result.Combine(port.LoadVoiceApplicationToPort(lineConfig));

                    var lineConfigAccount1 = new Helpers.VoiceServiceLineAccountConfig(pde, false);
                    result.Combine(port.LoadVoiceApplicationToPort(lineConfigAccount1));

                    if (lineConfigAccount1.HasRedudancyConfigured)
                    {
                        var lineConfigAccount2 = new Helpers.VoiceServiceLineAccountConfig(pde, true);
                        result.Combine(port.LoadVoiceApplicationToPort(lineConfigAccount2));
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// The base address is wrapped as an application address.
        /// </summary>
        protected override Common.Address CreateAddress()
		{
			return Common.Address.CreateApplicationAddress(base.CreateAddress());
		}


		/// <summary>
		/// The protocol's name is taken from its service element.
		/// </summary>
		protected override IElementNc GetElementForProtocolName()
		{
			return Service;
		}



		/// <summary>
		/// No limit is set on how many of these protocols an element may have.
		/// </summary>
		public override int GetMaximumAllowedProtocolsOfThisType(IElementNc element)
		{
			return int.MaxValue;
		}

		/// <summary>
		/// Always refused with cannotAddElementToProtocol; ports join only through the service, in
		/// InitializeService and NotifyDependentElementChildAdded.
		/// </summary>
		public override void AddElementToProtocol(IElementNc element, ref Common.MethodResult result)
		{
		    result.AddErrorCode(new Common.NCMethodResult(Common.NCErrorCode.cannotAddElementToProtocol, element));
        }

		/// <summary>
		/// Removal deletes the element from the dependent elements without adding an error.
		/// </summary>
		public override void RemoveElementFromProtocol(IElementNc element, ref Common.MethodResult result)
		{
			DeleteProtocolDependentElement(element);
        }

		/// <summary>
		/// This protocol has no specific DD MIB property names.
		/// </summary>
		public override List<string> GetSpecificDDMibPropertyNames()
		{
			return new List<string>();
		}

		public override bool CanBeAutoRemoved(IElementNc elementNc, ref Common.MethodResult result)
		{
            // Should never be called since we do not support the AddElementToProtocol function.
            result.AddErrorCode(new Common.NCMethodResult(Common.NCErrorCode.deleteFailedRemoveEnabledProtocolsFirst, elementNc, this));
			return false;
		}

        protected internal override void EnableProtocol(ref Common.MethodResult result)
        {
            base.EnableProtocol(ref result);
            var measuredModel = MeasuredModel;
        }

        protected internal override void DisableProtocol()
        {
            base.DisableProtocol();
            var measuredModel = MeasuredModel;
        }
        #endregion
		/// <summary>
		/// After the base handling, a new FXS port added to this protocol's voice service gets this
		/// protocol enabled on the port and on its node, and is then added through AddPort. Errors
		/// from enabling are collected but not reported.
		/// </summary>
		public override void NotifyDependentElementChildAdded(IElementNc dependentElement, IElementNc addedChild)
		{
			base.NotifyDependentElementChildAdded(dependentElement, addedChild);
			if (dependentElement is VoiceService.IVoiceService && addedChild is VoiceService.INCVoiceServiceFxsPort)
			{
				Layer2.INCPort port = (Layer2.INCPort)addedChild;
				Common.MethodResult result = Common.MethodResult.OK;
				port.EnableProtocol(this, ref result);
				port.Node.EnableProtocol(this, ref result);
				AddPort(port);
			}
		}

	    /// <summary>
	    /// Stamps every current FXS port with a new change Guid. Each call to
	    /// SetPortPropertyChanged also registers this protocol for post-serialization actions.
	    /// </summary>
	    public void NotifyServiceChanged()
	    {
	        foreach (var port in PortList)
	        {
                SetPortPropertyChanged(port);
            }
	    }

		/// <summary>
		/// Forwarded only when ForwardModificationToProtocols is true, to each enabled
		/// IVoiceAppDefaultConfig protocol, passing this protocol and the changed port.
		/// </summary>
		private void NotifyDependentElementChildModified(VoiceService.INCVoiceServiceFxsPort child)
	    {
            if (ForwardModificationToProtocols == true)
            {
                var protocols = GetEnabledProtocols<VoiceAppDefaultConfig.IVoiceAppDefaultConfig>();
                foreach (var protocol in protocols)
                {
                    protocol.NotifyDependentElementChildModified(this, child);
                }
            }
        }

		/// <summary>
		/// The returned object is the one given to the handler's constructor. Account entries are
		/// added through the handler unless the service is in ServerLess mode.
		/// </summary>
		public override MonitoringData GetMonitoringProperties(ref Common.MethodResult result)
		{
			BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringData monitoringData = new BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringData();
			BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringDataHandler dataHandler = new BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringDataHandler(monitoringData);

            if (Service.SelectedMode != VoiceServiceWizard.Mode.ServerLess)
                AddAccountPropertiesToHandler(dataHandler);
			return monitoringData;
		}

        /// <summary>
        /// Each port adds its account 1 entry under its line port id. A second entry is added only
        /// when its port properties read successfully and show redundancy for the current service.
        /// </summary>
        private void AddAccountPropertiesToHandler(BELROBEX.VoiceProtocolApp.NetworkMonitor.VoiceProtocolAppMonitoringDataHandler dataHandler)
        {
            foreach (VoiceService.INCVoiceServiceFxsPort port in PortList)
            {
                Common.FullPropertyIdentifier monitoringPropertyAcc1 = port.GetAccountStatusMonitoringProperty(port.LinePortId);
                dataHandler.Accounts.Add(new BELROBEX.VoiceProtocolApp.NetworkMonitor.AccountMonitoringData(port.Address, port.LinePortId, monitoringPropertyAcc1));

                Common.MethodResult r = Common.MethodResult.OK;
                var fxsPortProps = GetFxsPortProperties(port, ref r);

                if (r.Success == true && fxsPortProps.HasRedudancyConfigured(Service))
                {
                    // The second account's id is the line port id plus 8; for example, line port 2
                    // gives account 10.
                    int accountId = port.LinePortId + 8;
                    Common.FullPropertyIdentifier monitoringPropertyAcc2 = port.GetAccountStatusMonitoringProperty(accountId);
                    dataHandler.Accounts.Add(new BELROBEX.VoiceProtocolApp.NetworkMonitor.AccountMonitoringData(port.Address, accountId, monitoringPropertyAcc2));
                }
            }
        }
    }
}
