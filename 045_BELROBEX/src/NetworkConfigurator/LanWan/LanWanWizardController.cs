/*
 * Lets users switch front ports between LAN and WAN mode through a three-step property wizard, and
 * rejects services and links that would clash with a port's current mode. LanWanWizard maps the
 * step stored in the wizard data to a fresh step handler. The retrieve step reads every port's
 * LANWAN property and snapshots it. The default step marks unlinked ports as LAN. The finish step
 * turns the chosen enum values into property data, applies new defaults for changed ports,
 * validates, logs and writes. LanWanWizardDataHandler keeps the state in two forms: a list of
 * address/int entries and property data under the "LANWAN" key.
 */
using BELROBEX;
using BELROBEX.Common;
using BELROBEX.DomainEvents;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.LanWan;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Port;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Wizard;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.LanWan
{
    public class LanWanWizard : PropertyWizard<LanWanWizardDataHandler>
    ,IDomainEventHandler<ServiceEndpointCheckDomainEvent>
    ,IDomainEventHandler<LinkEndpointCheckDomainEvent>
    {
        public LanWanWizard(INetworkConfigurator owner)
            : base(owner)
        {
            // Registering here makes every constructed wizard receive the two check events handled
            // below.
            BELROBEX.Common.DomainEvents.Register(this);
        }

        public static string WizardType
        {
            get
            {
                return typeof(LanWanWizard).Name;
            }
        }

        /// <summary>
        /// Each call builds a new handler bound to Owner. A step value outside the three enum
        /// members, possible because the step is cast from an int, yields null.
        /// </summary>
        public override PropertyWizardStepHandler<LanWanWizardDataHandler> FindHandler(LanWanWizardDataHandler wizardDataHandler)
        {
            PropertyWizardStepHandler<LanWanWizardDataHandler> wizardStepHandler = null;

            if (wizardDataHandler.WizardStep == LanWanWizardDataHandler.LanWanWizardStep.RetrieveProperties)
            {
                wizardStepHandler = new RetrieveLanWanSettingsStepHandler(Owner);
            }
            else if (wizardDataHandler.WizardStep == LanWanWizardDataHandler.LanWanWizardStep.SetNonLinkedPortsToLan)
            {
                wizardStepHandler = new SetDefaultSettingsStepHandler(Owner);
            }
            else if (wizardDataHandler.WizardStep == LanWanWizardDataHandler.LanWanWizardStep.Finish)
            {
                wizardStepHandler = new ApplyLanWanSettingsStepHandler(Owner);
            }

            return wizardStepHandler;
        }

        public override LanWanWizardDataHandler GetWizardDataHandler(WCFWizardData wizardData)
        {
            // The as cast turns any other WCFWizardData type into null, which the data handler
            // constructor rejects by throwing.
            return new LanWanWizardDataHandler(wizardData as LanWanWizardData);
        }

        /// <summary>
        /// Reads the port's current LAN/WAN property and adds an error when it is WAN, so a service
        /// can only sit on a LAN port. Ports that are not ILanWanPort are ignored. It returns true
        /// whether or not an error was added; callers must inspect domainEvent.Result.
        /// </summary>
        public bool Handle(ServiceEndpointCheckDomainEvent domainEvent)
        {
            ILanWanPort fp = domainEvent.Port as ILanWanPort;
            if (fp != null)
            {
                var lanWanPropertyData = GetPropertyData(fp, fp.LanWanPropertyIdentifier, true);

                if (fp.ConvertFromPropertyData(lanWanPropertyData) == LanWanValue.Wan)
                {

                    domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.lanWanWizardCannotSetServicePortToWan, fp));

                }

            }

            return true;
        }
        /// <summary>
        /// A non-monitored link needs a WAN port and a monitored link needs a LAN port. For
        /// example, a LAN port on a non-monitored link adds lanWanWizardCannotSetLinkPortToLan, and
        /// a WAN port on a monitored link adds cannotLinkWanPorts. Errors are appended to the
        /// event's result, and the method always returns true.
        /// </summary>
        public bool Handle(LinkEndpointCheckDomainEvent domainEvent)
        {
            ILanWanPort fp = domainEvent.FrontPort as ILanWanPort;
            if (fp != null)
            {
                var lanWanPropertyData = GetPropertyData(fp, fp.LanWanPropertyIdentifier, true);

                LanWanValue value = fp.ConvertFromPropertyData(lanWanPropertyData);
                if (value == LanWanValue.Lan && !domainEvent.IsMonitoredLink)
                {
                    domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.lanWanWizardCannotSetLinkPortToLan,
                                                                       fp));
                }
                if (value == LanWanValue.Wan &&
                    domainEvent.IsMonitoredLink)
                {
                    domainEvent.Result.AddErrorCode(new NCMethodResult(NCErrorCode.cannotLinkWanPorts,
                                                                       fp));
                }
            }

            return true;
        }
    }

    public class RetrieveLanWanSettingsStepHandler : PropertyWizardStepHandler<LanWanWizardDataHandler>
    {
        public RetrieveLanWanSettingsStepHandler(INetworkConfigurator nc)
            : base(nc)
        {

        }

        public override void HandleThisStep(LanWanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            List<Common.FullPropertyIdentifier> lanWanProperties = new List<FullPropertyIdentifier>();
            List<Common.Address> linkPorts = new List<Common.Address>();
            // Walks all nodes so the single RetrieveProperties call below fetches every port's
            // LANWAN value at once. Addresses of linked ports are recorded separately.
            foreach (INode node in NetworkConfigurator.NodeList)
            {
                foreach (INCPort nodePort in node.PortList)
                {
                    ILanWanPort fPort = nodePort as ILanWanPort;
                    if (fPort != null)
                    {
                        if (fPort.MyLink != null)
                        {
                            linkPorts.Add(fPort.Address);
                        }

                        lanWanProperties.Add(fPort.LanWanPropertyIdentifier);
                    }
                }
            }

            List<KeyValuePair<BELROBEX.Common.Address, BELROBEX.Common.PropertyData>> propertiesToSet = RetrieveProperties(lanWanProperties, true);

            wizardDataHandler.SetLanWanProperties(propertiesToSet);

            wizardDataHandler.LinkPorts = linkPorts;

            // Must follow SetLanWanProperties so the saved originals hold the retrieved values
            // rather than an empty set.
            wizardDataHandler.SaveOriginalPropertyValues();
        }
    }

    public class ApplyLanWanSettingsStepHandler : PropertyWizardStepHandler<LanWanWizardDataHandler>
    {
        public ApplyLanWanSettingsStepHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Runs two passes over the pending LANWAN property data. The first pass flags linked ports
        /// whose link type is not "MonitoredLink" but which are set to LAN. Otherwise it flags a
        /// WAN port carrying services, adding one error per service. Because of the else, a port
        /// that fails the link check gets no service errors. The second pass adds
        /// ONLY_WAN_PORTS_ON_NODE per node that has ILanWanPorts but none set to LAN.
        /// </summary>
        public void CheckValidConfiguration(LanWanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            //check that port with service on it is LAN

            Dictionary<BELROBEX.Common.Address, BELROBEX.Common.PropertyData> lanWanPropertiesPerAddress = wizardDataHandler.LanWanProperties;

            foreach (BELROBEX.Common.Address address in lanWanPropertiesPerAddress.Keys)
            {
                ILanWanPort fPort = FindElement<ILanWanPort>(address);
                if (fPort != null)
                {
                    var value = fPort.ConvertFromPropertyData(lanWanPropertiesPerAddress[address]);
                    if (fPort.MyLink != null && !fPort.MyLink.LinkType.Equals("MonitoredLink") && value == LanWanValue.Lan)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.lanWanWizardCannotSetLinkPortToLan, address));
                    }
                    else
                        if (fPort.Services.Count > 0 && value == LanWanValue.Wan)
                        {
                            foreach (IService service in fPort.Services)
                            {
                                result.AddErrorCode(new NCMethodResult(NCErrorCode.lanWanWizardCannotSetServicePortToWan, address, service.Address));
                            }
                        }
                }
            }

            //check that at least one LAN port on node
            foreach (INode node in NetworkConfigurator.NodeList)
            {
                bool anySetToLan = false;
                bool anyNcPort = false;
                // A port missing from the property dictionary does not count as LAN. So a node
                // whose two ports are WAN and absent fails just the same.
                foreach (INCPort nodePort in node.PortList)
                {
                    ILanWanPort fPort = nodePort as ILanWanPort;
                    if (fPort != null)
                    {
                        anyNcPort = true;

                        PropertyData propertyData;
                        if (lanWanPropertiesPerAddress.TryGetValue(nodePort.Address, out propertyData))
                        {
                            LanWanValue value = fPort.ConvertFromPropertyData(propertyData);
                            if (value == LanWanValue.Lan)
                            {
                                anySetToLan = true;
                                // One LAN port is enough for the node, so the scan stops.
                                break;
                            }
                        }
                    }
                }

                // Nodes without any ILanWanPort are skipped, so they never fail this check.
                if (!anySetToLan && anyNcPort)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.ONLY_WAN_PORTS_ON_NODE, node.Address));
                }
            }
        }

        /// <summary>
        /// Overwrites each port's LANWAN property data with the enum value held in LanWanValues,
        /// converted by the port itself. Addresses that no longer resolve to an ILanWanPort are
        /// skipped.
        /// </summary>
        void ConvertLanWanValues(LanWanWizardDataHandler wizardDataHandler)
        {
            Dictionary<BELROBEX.Common.Address, LanWanValue> lanWanValues = wizardDataHandler.LanWanValues;

            foreach (KeyValuePair<BELROBEX.Common.Address, LanWanValue> pair in lanWanValues)
            {
                ILanWanPort fPort = FindElement<ILanWanPort>(pair.Key);
                if (fPort != null)
                {
                    wizardDataHandler.SetLanWanProperty(pair.Key, fPort.ConvertToPropertyData(pair.Value));
                }
            }
        }

        /// <summary>
        /// The order matters: convert the enum values to property data first, so the modified-value
        /// list reflects the user's choices. Then apply port defaults for each changed mode and
        /// validate. Only on success log and write.
        /// </summary>
        public override void HandleThisStep(LanWanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            ConvertLanWanValues(wizardDataHandler);

            Dictionary<Common.Address, List<BELROBEX.Common.PropertyData>> modifiedPropertyValues = wizardDataHandler.GetModifiedPropertyValues();

            foreach (var pair in modifiedPropertyValues)
            {
                if (pair.Value.Count > 0)
                {
                    ILanWanPort fPort = FindElement<ILanWanPort>(pair.Key);
                    // Defaults are applied only when the first modified property of the address is
                    // that port's LANWAN property.
                    if (fPort != null && pair.Value[0].PropertyId.Equals(fPort.LanWanPropertyIdentifier.Property))
                    {
                        LanWanValue lanWanValue = fPort.ConvertFromPropertyData(pair.Value[0]);

                        // The port supplies the property values and SetTo rules that belong to its
                        // new mode.
                        SetDefaults(fPort, fPort.GetNewDefaultValues(lanWanValue));
                    }
                }
            }

            CheckValidConfiguration(wizardDataHandler, cookie, ref result);

            // No property is written or logged once validation has added an error.
            if (result.Success)
            {
                foreach (var pair in wizardDataHandler.GetModifiedPropertyValues())
                {
                    if (pair.Value.Count > 0)
                    {
                        var lanWanValue = FindElement<ILanWanPort>(pair.Key).ConvertFromPropertyData(pair.Value[0]);
                        if (lanWanValue == LanWanValue.Lan)
                        {
                            // Any value other than Lan is logged as "WAN".
                            LogHelper.AddLogEvent(cookie, LogEventCode.NCLanWanWizardPortModeChange, pair.Key, "LAN");
                        }
                        else
                        {
                            LogHelper.AddLogEvent(cookie, LogEventCode.NCLanWanWizardPortModeChange, pair.Key, "WAN");
                        }
                    }
                }

                SetModifiedProperties(wizardDataHandler, cookie, ref result);
            }
        }

        /// <summary>
        /// Loads all elements with an admin cookie, reads the scenarios from that stream and keys
        /// each one by the element found at its address. The stream is disposed once read.
        /// Dictionary.Add throws if two scenarios resolve to the same element.
        /// </summary>
        public override Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> GetLoadPropertyScenarios(LanWanWizardDataHandler wizardDataHandler)
        {
            List<KeyValuePair<Scenario, MethodResult>> resultList = new List<KeyValuePair<Scenario, MethodResult>>();

            BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator networkConfigurator = NetworkConfigurator;

            using (System.IO.Stream stream = networkConfigurator.LoadElements(true, new Cookie()
            {
                IsAdmin = true
            }))
            {
                resultList = BELROBEX.IWCF.ScenarioExtensions.ReadFromStream(stream);
            }

            Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> scenarios = new Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>>();

            foreach (var pair in resultList)
            {
                scenarios.Add(NetworkConfigurator.FindNetworkElement<IElementNc>(pair.Key.Address), pair);
            }

            return scenarios;
        }

    }

    public class SetDefaultSettingsStepHandler : PropertyWizardStepHandler<LanWanWizardDataHandler>
    {
        public SetDefaultSettingsStepHandler(INetworkConfigurator nc)
            : base(nc)
        {
        }

        /// <summary>
        /// Sets every unlinked ILanWanPort to LAN in the wizard's property data. Linked ports keep
        /// the values retrieved in the previous step, which the finish-step check requires to be
        /// WAN for non-monitored links.
        /// </summary>
        public override void HandleThisStep(LanWanWizardDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            foreach (INode node in NetworkConfigurator.NodeList)
            {
                foreach (INCPort nodePort in node.PortList)
                {
                    ILanWanPort fPort = nodePort as ILanWanPort;
                    if (fPort != null)
                    {
                        ILink myLink = fPort.MyLink;
                        if (myLink == null)
                        {
                            BELROBEX.Common.PropertyData lanWanPropertyData = fPort.ConvertToPropertyData(LanWanValue.Lan);
                            wizardDataHandler.SetLanWanProperty(fPort.Address, lanWanPropertyData);
                        }
                    }
                }
            }
        }
    }


    public class LanWanWizardDataHandler : WizardDataHandler
    {
        /// <summary>
        /// Stored as an int in WizardData.WizardStep, so these numeric values (0, 1, 2) are the
        /// persisted form.
        /// </summary>
        public enum LanWanWizardStep
        {
            RetrieveProperties = 0,
            SetNonLinkedPortsToLan,
            Finish,
        }

        public LanWanWizardDataHandler()
        {
            WizardData = new LanWanWizardData();
        }

        public LanWanWizardDataHandler(LanWanWizardData wizardData)
            : base(wizardData)
        {
            // Reached after the base constructor has run with the argument.
            if (wizardData == null)
            {
                throw new Exception("Invalid WCFWizardData, can not be null");
            }
        }

        /// <summary>
        /// The type argument is ignored; a LanWanWizardData is always returned.
        /// </summary>
        public override WCFWizardData CreateWizardDataForType(string type)
        {
            return new LanWanWizardData();
        }

        public override Address ResultingAddress
        {
            get { return null; }
        }


        /// <summary>
        /// A direct cast, so it throws if WizardData was set to some other type.
        /// </summary>
        private LanWanWizardData CastedWizardData
        {
            get
            {
                return (LanWanWizardData)WizardData;
            }
        }

        public LanWanWizardStep WizardStep
        {
            get
            {
                // No range check: an int outside 0–2 gives an unnamed enum value, which
                // FindHandler answers with null.
                return (LanWanWizardStep)WizardData.WizardStep;
            }

            set
            {
                WizardData.WizardStep = (int)value;
            }
        }


        private List<LanWanValueDao> LanWanValuesDao
        {
            get
            {
                return CastedWizardData.LanWanValuesDao;
            }
            set
            {
                CastedWizardData.LanWanValuesDao = value;
            }

        }

        /// <summary>
        /// The getter builds a new dictionary on every call, so changing it does not alter the
        /// stored list. SetLanWanValue writes back for that reason. Duplicate port addresses in the
        /// stored list make Add throw.
        /// </summary>
        public Dictionary<Address, LanWanValue> LanWanValues
        {
            get
            {
                Dictionary<Address, LanWanValue> results = new Dictionary<Address, LanWanValue>();

                foreach (var item in LanWanValuesDao)
                {
                    results.Add(item.PortAddress, (LanWanValue)item.LanWanValue);
                }

                return results;
            }

            // Replaces the whole stored list, storing each enum as its int value.
            set
            {
                List<LanWanValueDao> resultDao = new List<LanWanValueDao>();

                foreach (var item in value)
                {
                    LanWanValueDao valueDao = new LanWanValueDao();
                    valueDao.PortAddress = item.Key;
                    valueDao.LanWanValue = (int)item.Value;
                    resultDao.Add(valueDao);
                }

                LanWanValuesDao = resultDao;
            }
        }

        /// <summary>
        /// Read-modify-write through LanWanValues. For example, with A→Lan stored, setting B to Wan
        /// rebuilds the list as A→Lan and B→Wan. Setting A again overwrites its entry instead of
        /// adding a duplicate.
        /// </summary>
        public void SetLanWanValue(Address address, LanWanValue value)
        {
            Dictionary<Address, LanWanValue> values = LanWanValues;
            values[address] = value;

            LanWanValues = values;
        }


        public Dictionary<Address, PropertyData> LanWanProperties
        {
            get
            {
                // Uses the same "LANWAN" key that SetLanWanProperty writes under.
                return GetAllPropertiesByKey("LANWAN");
            }
        }

        public void SetLanWanProperties(List<KeyValuePair<Address, PropertyData>> propertiesToAdd)
        {
            foreach (KeyValuePair<Address, PropertyData> pair in propertiesToAdd)
            {
                SetLanWanProperty(pair.Key, pair.Value);
            }
        }

        public void SetLanWanProperty(Address address, PropertyData property)
        {
            SetProperty(address, "LANWAN", property);
        }

        public List<Address> LinkPorts
        {
            get { return CastedWizardData.LinkPorts; }
            set
            {
                CastedWizardData.LinkPorts = value;
            }
        }
    }

    /// <summary>
    /// A front port that converts between LanWanValue and its own property data. It also exposes
    /// the identifier of its LANWAN property, used to fetch and match that property.
    /// </summary>
    public interface ILanWanPort :    IFrontPort
                                    , INCPort
                                    , INetworkElementElementNc
                                    , IPropertyDataConverter<LanWanValue>
    {
        FullPropertyIdentifier LanWanPropertyIdentifier { get; }

        /// <summary>
        /// Gives the property values and SetTo rules that the finish step applies when the port's
        /// mode changes to lanWanValue.
        /// </summary>
        Dictionary<PropertyData, SetTo> GetNewDefaultValues(LanWanValue lanWanValue);
    }

    /// <summary>
    /// Persisted as int in the wizard data, so Lan is 0 and Wan is 1.
    /// </summary>
    public enum LanWanValue
    {
        Lan = 0,
        Wan,
    }
}
