/*
 * Holds the device-independent IGMP snooping settings and turns them into device scenarios. The
 * constructor registers six settings, and each accessor reads or writes its value under the class
 * name of a property implementation, so every accessor key must match a class added in
 * AddProperties. LoadElement pushes the router purge interval, port purge interval and forward
 * mode to a snooping-capable element. GetPreLoadScenario writes the two purge intervals only where
 * they differ from the measured model. GetPostLoadScenario compares the snooped ports in the
 * configured and measured models and adds or removes ports on the device.
 */
namespace BELROBEX.NetworkConfigurator.IGMPSnooping
{
    using System.Collections.Generic;
    using System.Linq;

    using Common;

    using BELROBEX.NetworkConfigurator.Interface;
    using BELROBEX.NetworkConfigurator.Layer2;
    using BELROBEX.NetworkConfigurator.PropertyContainer;
    using BELROBEX.NetworkConfigurator.Protocol;

    public class IGMPSnoopingType : ProtocolType
    {
        public IGMPSnoopingType(INetworkElementContainer owner)
            : base(owner, IGMPSnooping.ProtocolTypeName)
        {
            this.ProtocolInstance0 = null;
            // Registration happens here, in the constructor, before any accessor can run, because
            // the accessors look their values up by the names registered in AddProperties.
            this.AddProperties();
        }

        /// <summary>
        /// Gets the port purge interval in seconds.
        /// </summary>
        public int PortPurgeInterval
        {
            get
            {
                MethodResult result = MethodResult.OK;
                // The lookup key is the nested class name, so renaming PortPurgeIntervalProperty
                // changes the key and must go together with its registration in AddProperties.
                return this.GetPropertyValue<int>(typeof(PortPurgeIntervalProperty).Name, ref result);
            }

            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue(typeof(PortPurgeIntervalProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets the ProtocolDependentElement in project tree which is representing the IGMPSnooping instance of a device.
        /// </summary>
        private IGMPSnooping ProtocolInstance0 { get; set; }

        /// <summary>
        /// Gets or sets the report suppression interval
        /// </summary>
        public int ReportSuppressionInterval
        {
            get
            {
                MethodResult result = MethodResult.OK;
                // This accessor is keyed by the ReportForwardInterval class, not by a class named
                // after the property itself; a rename has to follow that class.
                return this.GetPropertyValue<int>(typeof(ReportForwardInterval).Name, ref result);
            }

            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue(typeof(ReportForwardInterval).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets or sets the Router Purge Interval
        /// </summary>
        public int RouterPurgeInterval
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<int>(typeof(RouterPortPurgeInterval).Name, ref result);
            }

            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue(typeof(RouterPortPurgeInterval).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets or sets the group query interval in seconds
        /// </summary>
        public int GroupQueryInterval
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<int>(typeof(GroupSpecificQueryInterval).Name, ref result);
            }

            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue(typeof(GroupSpecificQueryInterval).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets or sets the group query retry count
        /// </summary>
        public int RetryCount
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<int>(typeof(GroupSpecificRetryCount).Name, ref result);
            }

            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue(typeof(GroupSpecificRetryCount).Name, value, ref result);
            }
        }

        /// <summary>
        /// Gets or sets the Multicast Forward Mode
        /// </summary>
        public IGMPMulticastForwardModeProperty.Values MulticastForwardMode
        {
            get
            {
                MethodResult result = MethodResult.OK;
                // The mode is stored as an int and cast to the Values enum here; an int with no
                // matching member still casts without error and yields an unnamed enum value.
                return (IGMPMulticastForwardModeProperty.Values)this.GetPropertyValue<int>(typeof(IGMPMulticastForwardModeProperty).Name, ref result);
            }

            set
            {
                MethodResult result = MethodResult.OK;
                // Written back as the enum's underlying int, so the stored property stays
                // integer-typed.
                this.SetPropertyValue(typeof(IGMPMulticastForwardModeProperty).Name, (int)value, ref result);
            }
        }

        public override List<INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            // Returns null rather than an empty list, so callers receive no default protocols for
            // the new element.
            return null;
        }

        public override WCFWizardData GetProtocolData(NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            // The 'as' cast yields null when the configurator does not implement the BELROBEX
            // interface, and that null is passed on to the handler.
            var retreiveIgmpSnoopingHandler = new RetreiveIGMPSnoopingHandler(this.NetworkConfigurator as BELROBEX.NetworkConfigurator.Interface.INetworkConfigurator);
            // The direct cast to ElementNc throws InvalidCastException for any other NCProtocol
            // subtype; the protocol's address tells the wizard handler which protocol to fill.
            var wizardDataHandler = new IgmpSnoopingWizardDataHandler(IgmpSnoopingWizard.WizardType) { CreatedProtocol = ((ElementNc)protocol).Address };
            // One handler step fills wizardDataHandler.WizardData, and any failure is left in
            // result for the caller to inspect.
            retreiveIgmpSnoopingHandler.HandleThisStep(wizardDataHandler, cookie, ref result);
            return wizardDataHandler.WizardData;
        }

        private void AddProperties()
        {
            // Five integer settings share the GenericNCProperty wrapper, each paired with one of
            // the nested range classes below.
            this.AddProperty(new GenericNCProperty<int>(this, new PortPurgeIntervalProperty(), false));
            this.AddProperty(new GenericNCProperty<int>(this, new ReportForwardInterval(), false));
            this.AddProperty(new GenericNCProperty<int>(this, new RouterPortPurgeInterval(), false));
            this.AddProperty(new GenericNCProperty<int>(this, new GroupSpecificQueryInterval(), false));
            this.AddProperty(new GenericNCProperty<int>(this, new GroupSpecificRetryCount(), false));
            // The forward mode is registered through its own IGMPMulticastForwardMode property
            // type instead of the generic integer wrapper.
            this.AddProperty(new IGMPMulticastForwardMode(this));
        }

        #region DDMib handling

        public override Scenario LoadElement(ILoadableElementNC element)
        {
            // The cast yields null for an element that is not snooping enabled; such an element
            // gets an empty scenario.
            var protocolDependentElement = element as IIGMPSnoopingEnabledElement;
            var scenario = new Scenario(element.Address, true);
            if (protocolDependentElement == null)
            {
                return scenario;
            }

            // Only the router purge interval, port purge interval and forward mode are sent here;
            // the report, group query and retry settings are not. LoadDefaultProperty just calls
            // the element's setter with addRow false.
            scenario.Combine(
                IgmpSnoopingProtocolDDMibHandler.LoadDefaultProperty<int>(
                    protocolDependentElement,
                    this,
                    this.RouterPurgeInterval,
                    typeof(RouterPortPurgeInterval).Name,
                    protocolDependentElement.AddRouterPurgeInterval));
            scenario.Combine(
                IgmpSnoopingProtocolDDMibHandler.LoadDefaultProperty<int>(
                    protocolDependentElement,
                    this,
                    this.PortPurgeInterval,
                    typeof(PortPurgeIntervalProperty).Name,
                    protocolDependentElement.AddPortPurgeInterval));
            // The enum is cast back to int to match the integer setter's type.
            scenario.Combine(
                IgmpSnoopingProtocolDDMibHandler.LoadDefaultProperty<int>(
                    protocolDependentElement,
                    this,
                    (int)this.MulticastForwardMode,
                    typeof(IGMPMulticastForwardModeProperty).Name,
                    protocolDependentElement.AddMulticastForwardMode));

            return scenario;
        }

        public override List<string> GetSpecificDDMibPropertyNames()
        {
            // This type adds no extra DDMib property names; a new empty list is returned on each
            // call.
            return new List<string>();
        }

        public override Scenario GetPreLoadScenario(ILoadableElementNC element, IMeasuredModel measuredModel)
        {
            Scenario scenario = new Scenario(element.Address, true);
            IIGMPSnoopingEnabledElement node = element as IIGMPSnoopingEnabledElement;
            // True when this element is a load owner of at least one IGMP snooping protocol in the
            // current configuration; it is computed even when the element is not snooping-capable.
            var atLeastOneNodeInScenarioPresent = this.NetworkConfigurator.ProtocolList.OfType<IIgmpSnoopingProtocol>().SelectMany(p => p.GetAllInvolvedLoadOwners()).Any(c => c == element);
            if (node != null)
            {
                if (atLeastOneNodeInScenarioPresent)
                {
                    // The PreLoad subscenario ties this element to this protocol type's address
                    // before the interval writes are combined into the scenario.
                    scenario.AddSubScenario(new BELROBEX.Scenarios.SubScenario(element.Address, BELROBEX.Scenarios.SubScenarioAction.PreLoad, this.Address));
                    // A null result means the measured model has no matching protocol type, which
                    // forces both intervals to be written. Example: a measured router purge of 125
                    // against a configured 200 writes the router interval, while port intervals of
                    // 260 on both sides skip the port write.
                    var oldProtocol = measuredModel.FindNetworkElement<IGMPSnoopingType>(this.Address);
                    if (oldProtocol == null || oldProtocol.RouterPurgeInterval != this.RouterPurgeInterval)
                    {
                        scenario.Combine(node.AddRouterPurgeInterval(this.RouterPurgeInterval, false));
                    }

                    if (oldProtocol == null || oldProtocol.PortPurgeInterval != this.PortPurgeInterval)
                    {
                        scenario.Combine(node.AddPortPurgeInterval(this.PortPurgeInterval, false));
                    }
                }
            }

            return scenario;
        }

        public override Scenario GetPostLoadScenario(ILoadableElementNC element, IMeasuredModel measuredModel)
        {
            Scenario scenario = new Scenario(element.Address, true);
            var node = element as IIGMPSnoopingEnabledElement;
            if (node != null)
            {
                // Configured snooped ports are every non-virtual port inserted into any IGMP
                // snooping service whose load owner is this node. A port is kept only when its
                // protocol has card properties for that node and they are enabled, so ports on
                // other devices or on disabled cards drop out.
                var currentlySnoopedPorts = this.NetworkConfigurator.ProtocolList.OfType<IGMPSnooping>().SelectMany(p => p.Service.InsertedPorts.Where(port => port.LoadOwner != null && !port.IsVirtualPort && port.LoadOwner.Address.Equals(node.Address) && p.CardProperties.ContainsKey(port.LoadOwner.Address) && p.CardProperties[port.LoadOwner.Address].Enabled)).ToList();
                // The same filter applied to the measured model gives the ports the device snoops
                // now.
                var snoopedPorts = measuredModel.ProtocolList.OfType<IGMPSnooping>().SelectMany(p => p.Service.InsertedPorts.Where(port => port.LoadOwner != null && !port.IsVirtualPort && port.LoadOwner.Address.Equals(node.Address) && p.CardProperties.ContainsKey(port.LoadOwner.Address) && p.CardProperties[port.LoadOwner.Address].Enabled)).ToList();

                // Ports are compared by address, not by reference, because the two lists hold
                // objects from different models. Example: configured {A, B} and measured {B, C}
                // gives removed {C} and added {A}.
                var removedPorts = snoopedPorts.Except(currentlySnoopedPorts, new AddressedElementEqualityComparer<INCPort>()).Distinct().ToList();
                // Additions are combined into the scenario before removals.
                foreach (var port in currentlySnoopedPorts.Except(snoopedPorts, new AddressedElementEqualityComparer<INCPort>()).Distinct().ToList())
                {
                    scenario.Combine(node.AddSnoopingPort(port));
                }

                foreach (var port in removedPorts)
                {
                    scenario.Combine(node.RemoveSnoopingPort(port));
                }
            }

            return scenario;
        }

        #endregion

        #region Properties

        #region PortPurgeInterval

        /// <summary>
        /// Each nested class supplies the default, minimum and maximum for one integer setting, and
        /// its class name is the lookup key used by the accessors above. Here the default 260 lies
        /// within 130 to 1225.
        /// </summary>
        public class PortPurgeIntervalProperty : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 260;
            }

            public override int GetMaximum()
            {
                return 1225;
            }

            public override int GetMinimum()
            {
                return 130;
            }
        }

        #endregion

        #region ReportForwardInterval

        /// <summary>
        /// Range 1 to 25, default 5; the ReportSuppressionInterval accessor reads and writes under
        /// this class name.
        /// </summary>
        public class ReportForwardInterval : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 5;
            }

            public override int GetMaximum()
            {
                return 25;
            }

            public override int GetMinimum()
            {
                return 1;
            }
        }

        #endregion

        #region RouterPortPurgeInterval

        /// <summary>
        /// Range 60 to 600, default 125; LoadElement and GetPreLoadScenario send this value through
        /// RouterPurgeInterval.
        /// </summary>
        public class RouterPortPurgeInterval : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 125;
            }

            public override int GetMaximum()
            {
                return 600;
            }

            public override int GetMinimum()
            {
                return 60;
            }
        }

        #endregion

        #region GroupQueryInterval

        /// <summary>
        /// Range 2 to 5 with default 2, so the default sits on the lower bound; none of this
        /// class's scenario methods send this value.
        /// </summary>
        public class GroupSpecificQueryInterval : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 2;
            }

            public override int GetMaximum()
            {
                return 5;
            }

            public override int GetMinimum()
            {
                return 2;
            }
        }

        #endregion

        #region RetryCount

        /// <summary>
        /// Range 1 to 5, default 2; like the query interval, it is stored on the type but not sent
        /// by the scenario methods here.
        /// </summary>
        public class GroupSpecificRetryCount : NCPropertyImplementation<int>
        {
            public override int GetDefaultValue()
            {
                return 2;
            }

            public override int GetMaximum()
            {
                return 5;
            }

            public override int GetMinimum()
            {
                return 1;
            }
        }

        #endregion

        #endregion
    }
}
