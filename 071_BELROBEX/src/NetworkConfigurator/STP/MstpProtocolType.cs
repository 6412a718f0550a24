/*
 * Holds the bridge-wide MSTP settings (forward time, max aging, hello time, compatibility, region
 * and revision) as named properties of the base ProtocolType and exposes typed accessors over
 * them. AllPropertiesValid checks the timing relations between these values. LoadElement and
 * CompareProtocolType turn them into a Scenario of loads through RstpProtocolDDMibHandler: the
 * first loads every value, the second only values that differ from a measured model.
 * GetDefaultProtocol finds or creates the default MSTP instance once and caches it for new ports
 * and nodes, and GetExistingProtocolForSavedProtocol maps saved instances back to existing ones by
 * InstanceId.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.STP
{
    public class MstpProtocolType : ProtocolType
    {
        #region Member variables

        /// <summary>
        /// The default MSTP protocol instance.
        /// </summary>
        private MstpProtocol protocolInstance0;

        #endregion

        #region Constructors
        /// <summary>
        /// The default instance starts as null and is only looked up or created in
        /// GetDefaultProtocol. AddProperties must run here so that the accessors below can find
        /// their properties.
        /// </summary>
        public MstpProtocolType(Interface.INetworkElementContainer owner)
            : base(owner, MstpProtocol.ProtocolTypeName)
        {
            this.protocolInstance0 = null;
            AddProperties();
        }

        /// <summary>
        /// Registers the six settings. The accessors and GetSpecificDDMibPropertyNames address each
        /// one by the name of its nested class, so a new setting needs both a registration here and
        /// a matching name there.
        /// </summary>
        private void AddProperties()
        {
            MethodResult result = MethodResult.OK;

            base.AddProperty(new GenericNCProperty<Int32>(this, new ForwardTimeProperty(), false));
            base.AddProperty(new GenericNCProperty<Int32>(this, new MaxAgingProperty(), false));
            base.AddProperty(new GenericNCProperty<Int32>(this, new HelloTimeProperty(), false));
            // Compatibility is kept as an Int32 and only cast to the Values enum in the
            // Compatibility accessor.
            base.AddProperty(new GenericNCProperty<Int32>(this, new CompatibilityProperty(), false));
            base.AddProperty(new GenericNCProperty<String>(this, new RegionProperty(), false));
            base.AddProperty(new GenericNCProperty<Int32>(this, new RevisionProperty(), false));
        }
        #endregion Constructors
        #region Properties

        /// <summary>
        /// Each accessor creates a fresh MethodResult and does not pass it on, so callers receive
        /// only the value.
        /// </summary>
        public Int32 ForwardTime
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<Int32>(typeof(ForwardTimeProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue<Int32>(typeof(ForwardTimeProperty).Name, value, ref result);
            }
        }

        public Int32 MaxAging
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<Int32>(typeof(MaxAgingProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue<Int32>(typeof(MaxAgingProperty).Name, value, ref result);
            }
        }

        public Int32 HelloTime
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<Int32>(typeof(HelloTimeProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue<Int32>(typeof(HelloTimeProperty).Name, value, ref result);
            }
        }

        /// <summary>
        /// Converts between the stored Int32 and Values by position: 0 is Stp, 1 is Rstp and 2 is
        /// Mstp, so the default of 2 reads as Mstp.
        /// </summary>
        public Values Compatibility
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return (Values)this.GetPropertyValue<Int32>(typeof(CompatibilityProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue<Int32>(typeof(CompatibilityProperty).Name, (Int32)value, ref result);
            }
        }

        public String Region
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<String>(typeof(RegionProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue<String>(typeof(RegionProperty).Name, value, ref result);
            }
        }

        public Int32 Revision
        {
            get
            {
                MethodResult result = MethodResult.OK;
                return this.GetPropertyValue<Int32>(typeof(RevisionProperty).Name, ref result);
            }
            set
            {
                MethodResult result = MethodResult.OK;
                this.SetPropertyValue<Int32>(typeof(RevisionProperty).Name, value, ref result);
            }
        }

        public MstpProtocol DefaultMSTPProtocol
        { get { return protocolInstance0; } }
        #endregion Properties
        #region Methods

        /// <summary>
        /// The relation checks run only when base validation passed. Their failures are added to
        /// result, but the returned flag is still the base one, so callers must inspect result as
        /// well.
        /// </summary>
        public override Boolean AllPropertiesValid(ref MethodResult result)
        {
            Boolean valid = base.AllPropertiesValid(ref result);
            if (valid && result.Success)
            {
                // max_age >= 2 * (hello_time + 1)
                if (this.MaxAging < 2 * (this.HelloTime / 100 + 1))
                {
                    // HelloTime is divided by 100 with integer division, so 250 counts as 2. With
                    // the defaults, 2 * (200 / 100 + 1) = 6 and MaxAging 20 passes; MaxAging 5
                    // would fail.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.mstpIllegalValuesForMaxAgingAndHelloTime, this.MaxAging, (this.HelloTime / 100)));
                }

                // forward_delay >= (max_age>>1) + 1
                if (this.ForwardTime < (this.MaxAging / 2) + 1)
                {
                    // With the defaults, 20 / 2 + 1 = 11 and ForwardTime 15 passes. Integer
                    // division makes MaxAging 21 also need at least 11.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.mstpIllegalValuesForForwardTimeAndMaxAging, this.ForwardTime, this.MaxAging));
                }
            }
            return valid;
        }

        /// <summary>
        /// Loads every setting unconditionally, in the order region, revision, compatibility,
        /// forward time, hello time, max aging, and merges each load into one scenario for the
        /// element's address.
        /// </summary>
        public override Scenario LoadElement(Interface.ILoadableElementNC element)
        {
            Scenario scenario = new Scenario(element.Address, true);

            INode node = element as INode;
            scenario.Combine(RstpProtocolDDMibHandler.LoadRegion(node, this, this.Region));
            scenario.Combine(RstpProtocolDDMibHandler.LoadRevision(node, this, this.Revision));
            scenario.Combine(RstpProtocolDDMibHandler.LoadCompatibility(node, this, this.Compatibility));
            scenario.Combine(RstpProtocolDDMibHandler.LoadForwardTime(node, this, this.ForwardTime));
            scenario.Combine(RstpProtocolDDMibHandler.LoadHelloTime(node, this, this.HelloTime));
            scenario.Combine(RstpProtocolDDMibHandler.LoadMaxAging(node, this, this.MaxAging));

            return scenario;
        }

        public Scenario CompareProtocolType(INode node, IMeasuredModel measuredModel)
        {
            // The measured model must hold an MstpProtocolType at this same address, because the
            // comparisons below use measuredInstance directly.
            MstpProtocolType measuredInstance = measuredModel.FindNetworkElement<MstpProtocolType>(this.Address);
            Scenario scenario = new Scenario(node.Address, true);

            // Each setting is loaded only if it differs from the measured value, in the same order
            // as LoadElement. When all values match, the scenario contains no loads.
            if (measuredInstance.Region != this.Region)
            {
                scenario.Combine(RstpProtocolDDMibHandler.LoadRegion(node, this, this.Region));
            }

            if (measuredInstance.Revision != this.Revision)
            {
                scenario.Combine(RstpProtocolDDMibHandler.LoadRevision(node, this, this.Revision));
            }

            if (measuredInstance.Compatibility != this.Compatibility)
            {
                scenario.Combine(RstpProtocolDDMibHandler.LoadCompatibility(node, this, this.Compatibility));
            }

            if (measuredInstance.ForwardTime != this.ForwardTime)
            {
                scenario.Combine(RstpProtocolDDMibHandler.LoadForwardTime(node, this, this.ForwardTime));
            }

            if (measuredInstance.HelloTime != this.HelloTime)
            {
                scenario.Combine(RstpProtocolDDMibHandler.LoadHelloTime(node, this, this.HelloTime));
            }

            if (measuredInstance.MaxAging != this.MaxAging)
            {
                scenario.Combine(RstpProtocolDDMibHandler.LoadMaxAging(node, this, this.MaxAging));
            }

            return scenario;
        }

        /// <summary>
        /// Only port and node elements get protocols; any other address type receives an empty
        /// list.
        /// </summary>
        public override List<Protocol.INCProtocol> GetDefaultProtocol(IElementNc newElement)
        {
            List<Protocol.INCProtocol> returnList = new List<Protocol.INCProtocol>();

            if (newElement.AddressType == AddressType.PortAddress || newElement.AddressType == AddressType.NodeAddress)
            {
                // The default instance is resolved once and then cached in protocolInstance0. An
                // existing protocol flagged as default is reused before a new one is created.
                if (null == this.protocolInstance0)
                {
                    //maybe we already have an default MSTP protocol
                    foreach (MstpProtocol protocol in FindProtocols<MstpProtocol>(MstpProtocol.ProtocolTypeName))
                    {
                        if (protocol.DefaultMstpProtocol)
                        {
                            this.protocolInstance0 = protocol;
                            break;
                        }
                    }
                    //there was no default MSTP routing domain
                    if (null == this.protocolInstance0)
                    {
                        MethodResult result = MethodResult.OK;
                        // A newly created default instance starts with no VLANs, is flagged as
                        // default and is registered with the configurator, so later lookups in the
                        // loop above find it.
                        this.protocolInstance0 = new MstpProtocol(NetworkConfigurator, "Default MSTP instance", new List<IVirtualLan>(), ref result, true);
                        this.protocolInstance0.DefaultMstpProtocol = true;
                        RegisterProtocolWithNetworkConfigurator(this.protocolInstance0, ref result);
                    }
                }
                // The default instance is always the first entry for ports and nodes.
                returnList.Add(this.protocolInstance0);

                // We also provide already existing other protocol instances for selection: This allows to "copy" the MSTP-VLAN mapping when a new bridge is added to the network by copy-paste.
                if (newElement.AddressType == AddressType.NodeAddress)
                {
                    // Only nodes also receive every non-default instance, which lets a pasted
                    // bridge keep its VLAN-to-instance mapping.
                    foreach (MstpProtocol protocol in FindProtocols<MstpProtocol>(MstpProtocol.ProtocolTypeName))
                    {
                        if (!protocol.DefaultMstpProtocol)
                        {
                            returnList.Add(protocol);
                        }
                    }
                }
            }
            return returnList;
        }

        /// <summary>
        /// Starts from the base lookup and overrides it with an existing MSTP instance that has the
        /// same InstanceId as the saved one. The first match wins. If the saved protocol is not an
        /// MstpProtocol, the base result is returned unchanged.
        /// </summary>
        public override Protocol.INCProtocol GetExistingProtocolForSavedProtocol(Protocol.INCProtocol savedProtocol)
        {
            // Handling for MSTP protocol Instances: syncing the "default MSTP instance" works as normal, as well as mapping other instances in a CopyPasteSession
            // However, if the saved protocol is a newly created other instance (outside copy/paste), we will need to compare by instanceId:
            Protocol.INCProtocol protocol = base.GetExistingProtocolForSavedProtocol(savedProtocol);
            List<MstpProtocol> instances = FindProtocols<MstpProtocol>(ProtocolTypeName);
            MstpProtocol instance = savedProtocol as MstpProtocol;
            if (instance != null)
            {
                foreach (MstpProtocol existingMstpInstance in instances)
                {
                    if (existingMstpInstance.InstanceId == instance.InstanceId)
                    {
                        protocol = existingMstpInstance;
                        break;
                    }
                }
            }
            return protocol;
        }

        /// <summary>
        /// This method returns the data of 1 protocol received from the configurator in case of synchronous events.
        /// </summary>
        /// <param name="protocol">Protocol instance to get data for</param>
        /// <param name="cookie">cookie to recognize multiple method calls in case of asynchronous calls</param>
        /// <param name="result">Result of function evaluation</param>
        /// <returns>Specific data for <paramref name="protocol"/></returns>
        public override WCFWizardData GetProtocolData(Protocol.NCProtocol protocol, Cookie cookie, ref MethodResult result)
        {
            // Runs the RSTP retrieval wizard step against this configurator and returns the wizard
            // data it placed in the handler.
            RetrieveRstpConfigurationWizardstep step = new RetrieveRstpConfigurationWizardstep(NetworkConfigurator as Interface.INetworkConfigurator);

            RstpWizardDataHandler dataHandler = new RstpWizardDataHandler(RstpWizard.WizardType);
            // Points the handler at the requested protocol, so the step fills in data for that
            // protocol only.
            dataHandler.CreatedProtocol = protocol.Address;
            step.HandleThisStep(dataHandler, cookie, ref result);

            return dataHandler.WizardData;
        }

        public override List<String> GetSpecificDDMibPropertyNames()
        {
            // Returns the same six property names that the accessors use, which ties these DD MIB
            // names to the nested property classes.
            return new List<String> {
                typeof(CompatibilityProperty).Name,
                typeof(ForwardTimeProperty).Name,
                typeof(HelloTimeProperty).Name,
                typeof(MaxAgingProperty).Name,
                typeof(RegionProperty).Name,
                typeof(RevisionProperty).Name
            };
        }

        #endregion Methods

        #region inner classes classes

        /// <summary>
        /// The defaults (ForwardTime 15, MaxAging 20, HelloTime 200) satisfy both relation checks
        /// in AllPropertiesValid, so a fresh instance validates.
        /// </summary>
        public class ForwardTimeProperty : NCPropertyImplementation<Int32>
        {
            public override Int32 GetDefaultValue()
            {
                return 15;
            }
        }

        public class MaxAgingProperty : NCPropertyImplementation<Int32>
        {
            public override Int32 GetDefaultValue()
            {
                return 20;
            }
        }

        public class HelloTimeProperty : NCPropertyImplementation<Int32>
        {
            public override Int32 GetDefaultValue()
            {
                // HelloTime is held in hundredths, as the division by 100 in AllPropertiesValid
                // shows, so 200 counts as 2.
                return 200;
            }
        }

        public class CompatibilityProperty : NCPropertyImplementation<Int32>
        {
            public override Int32 GetDefaultValue()
            {
                // 2 maps to Values.Mstp through the Compatibility accessor's cast.
                return 2;
            }
        }

        public class RegionProperty : NCPropertyImplementation<String>
        {
            public override String GetDefaultValue()
            {
                return "N50_MST";
            }
        }

        public class RevisionProperty : NCPropertyImplementation<Int32>
        {
            public override Int32 GetDefaultValue()
            {
                return 1;
            }
        }

        #endregion inner classes

        #region MSTP METHODS AND BROWSING BUSINESS

        #region Default Aliases

        /// <summary>
        /// This enum type specifies the possible values for the Compatibility property.
        /// </summary>
        public enum Values
        {
            /// <summary>
            /// STP compatibility.
            /// </summary>
            Stp,

            /// <summary>
            /// RSTP compatibility.
            /// </summary>
            Rstp,

            /// <summary>
            /// MSTP operation.
            /// </summary>
            Mstp
        }

        #endregion Default Aliases
        #endregion MSTP METHODS AND BROWSING BUSINESS
    } //END class MstpProtocolType
}
