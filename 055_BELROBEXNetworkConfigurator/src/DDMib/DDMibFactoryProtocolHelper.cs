using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Protocol;
using System;
using System.Collections.Generic;
using System.Linq;


namespace BELROBEX.NetworkConfigurator.DDMib
{
    /// <summary>
    /// Base for protocol-specific helpers; T limits the helper to one protocol type, and the
    /// protocol type name passed in picks the type handler.
    /// </summary>
    public abstract class DDMibFactoryProtocolHelper<T> : DDMibFactoryHelper, IDDMibFactoryProtocolHelper where T : INCProtocol
    {
        public enum ProtocolPropertyType
        {
            Generic = 1,

            Specific = 2,

            ProtocolType = 3
        }

        /// <summary>
        /// Property names every protocol carries (name and type), kept apart from the
        /// protocol-specific property names.
        /// </summary>
        private static readonly List<string> DefaultProtocolProperties = new List<string>
        {
            typeof(ProtocolNameProperty).Name,
            typeof(NCProtocol.ProtocolTypeProperty).Name
        };

        /// <summary>
        /// Index offset for PDE properties common to all protocols, so their index can never clash
        /// with the position of a protocol-specific property, e.g. "Shared PDE" maps to 1000.
        /// </summary>
        private static readonly int DEFAULT_PDE_PROPERTY_INDEX = 1000;

        private static readonly string PROPNAME_SHAREDPDE = "Shared PDE";

        /// <summary>
        /// Order matters: a property's index is DEFAULT_PDE_PROPERTY_INDEX plus its position in
        /// this list.
        /// </summary>
        private static readonly List<string> DefaultPdeProperties = new List<string>
        {
            PROPNAME_SHAREDPDE
        };

        private readonly string protocolType;

        protected DDMibFactoryProtocolHelper(INetworkConfigurator nc, string protocolType) : base(nc)
        {
            this.protocolType = protocolType;
        }

        /// <summary>
        ///     Brings the protocols of type T on the element to what is configured: a configured
        ///     protocol without a measured one (same GUID) is loaded, a measured one without a
        ///     configured one is unloaded, and each pair is compared (dependencies first), the
        ///     steps that must run before the modifications coming first.
        /// </summary>
        public override List<Scenario> FixMismatches(ILoadableElementNC element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            var expectedProtocols = element.GetEnabledProtocols<T>().Cast<INCProtocol>().ToList();
            var measuredElement = measuredModel.FindNetworkElement<ILoadableElementNC>(element.Address);
            var measuredProtocols = measuredElement == null
                ? new List<INCProtocol>()
                : measuredElement.GetEnabledProtocols<T>().Cast<INCProtocol>().ToList();

            var preModifications = new Scenario(element.Address, true);
            var unloads = new Scenario(element.Address, true);
            var loadsAndModifications = new Scenario(element.Address, true);
            var compareList = new List<INCProtocol>();

            foreach (INCProtocol expectedProtocol in expectedProtocols)
            {
                INCProtocol measuredProtocol = GetProtocolFromListByGuid(measuredProtocols, expectedProtocol.Guid);
                if (measuredProtocol == null || DetectPDEMismatch(expectedProtocol, measuredProtocol, measuredModel))
                {
                    loadsAndModifications.Combine(expectedProtocol.LoadNCElement(element, ref result, measuredModel));
                }
                else
                {
                    compareList.Add(expectedProtocol);
                    compareList.Add(measuredProtocol);
                }
            }

            foreach (INCProtocol measuredProtocol in measuredProtocols)
            {
                if (GetProtocolFromListByGuid(expectedProtocols, measuredProtocol.Guid) == null)
                {
                    unloads.Combine(measuredProtocol.UnloadNCElement(element, ref result, measuredModel, NetworkConfigurator));
                }
            }

            List<INCProtocol> sorted = SortCompareList(compareList);
            for (int i = 0; i < sorted.Count; i += 2)
            {
                Tuple<Scenario, Scenario> comparison = CompareProtocols(element, sorted[i], sorted[i + 1], measuredModel);
                loadsAndModifications.Combine(comparison.Item1);
                preModifications.Combine(comparison.Item2);
            }

            return new List<Scenario> { preModifications, unloads, loadsAndModifications };
        }

        protected ProtocolType ProtocolTypeHandler
        {
            // Resolved on each access from the factory, so the handler follows whatever the
            // factory holds for this protocol type name.
            get { return NetworkConfigurator.ProtocolFactory.GetProtocolTypeHandler(protocolType); }
        }
        /// <summary>
        ///     Detect mismatch of the protocol used in the element (expected protocol)
        ///     and the protocol used in the PDE (expected) with the protocol used in the PDE (measured)
        /// </summary>
        /// <param name="expectedProtocol">Protocol that was supposed to be in PDE</param>
        /// <param name="measuredProtocol">Protocol that was found in PDE</param>
        /// <param name="measuredModel">Model of measured configuration</param>
        private static bool DetectPDEMismatch(INCProtocol expectedProtocol, INCProtocol measuredProtocol,
            IMeasuredModel measuredModel)
        {
            return false;
        }

        /// <summary>
        ///     Sort the compare list - it will contain "supported by protocol" first and "protocol supported by" afterwards
        /// </summary>
        /// <param name="compareList"></param>
        private List<INCProtocol> SortCompareList(List<Protocol.INCProtocol> compareList)
        {
            // Output list is built in pairs of expected and measured protocols, same layout as the
            // input.
            List<INCProtocol> tuple = new List<INCProtocol>();
            List<INCProtocol> listToSort = new List<INCProtocol>();
            // The input alternates expected and measured entries, so only even positions
            // (expected) are sorted; the odd partner follows its expected entry.
            for (int i = 0; i < compareList.Count; i=i+2)
            {
                listToSort.Add(compareList[i]);
            }

            listToSort.Sort(new ProtocolDDMibAndReCreationDependencyComparer());
            foreach (INCProtocol p in listToSort)
            {
                // IndexOf uses the list's equality, so if two entries compare equal only the first
                // pair is found and emitted twice; an odd-length input throws on exp + 1.
                int exp = compareList.IndexOf(p);
                if (exp != -1)
                {
                    tuple.Add(compareList[exp]);
                    tuple.Add(compareList[exp + 1]);
                }            
            }
            return tuple;            
        }

        /// <summary>
        ///     Compares two protocols by comparing all their properties, protocol dependent elements and the properties of
        ///     those elements. This function is not single responsibility! Maybe in the future one function will be devoted
        ///     to the properties comparison and the other to the all the rest.
        /// </summary>
        /// <remarks>Used by the specific protocols.</remarks>
        public virtual Tuple<Scenario, Scenario> CompareProtocols(ILoadableElementNC element,
            INCProtocol expectedProtocol, INCProtocol measuredProtocol, IMeasuredModel measuredModel)
        {
            // Two scenarios are returned: the regular modifications and those that must run before
            // them.
            var result = new Scenario(element.Address);
            var preModificationResult = new Scenario(element.Address);
            // Equal version GUIDs are taken to mean no change, so both scenarios stay empty and no
            // property is compared.
            if (!Equals(expectedProtocol.VersionGuid, measuredProtocol.VersionGuid))
            {
                var protocolPropertiesToModify = new List<string>();
                foreach (var propName in expectedProtocol.AllPropertyNames)
                {
                    // Compares by the property's own Equals; a null expected property would throw
                    // here.
                    if (!expectedProtocol.GetProperty(propName).Equals(measuredProtocol.GetProperty(propName)))
                    {
                        protocolPropertiesToModify.Add(propName);
                    }
                }

                var dependentElementsToModify = new List<Protocol.IProtocolDependentElement>();
                // Starts as every measured PDE; matched ones are removed below, so what remains is
                // measured PDEs with no expected counterpart.
                List<Protocol.IProtocolDependentElement> pdeToModify =
                    new List<Protocol.IProtocolDependentElement>(measuredProtocol.DependentElements);
                List<Protocol.PDEModificationInfo> pdesToChangeInfo = new List<Protocol.PDEModificationInfo>();
                foreach (Protocol.IProtocolDependentElement pde in expectedProtocol.DependentElements)
                {
                    // Expected PDEs not related to this element are skipped, and their measured
                    // counterparts stay in pdeToModify.
                    if (pde.IsRelatedToLoadableElement(element))
                    {
                        MethodResult localResult = MethodResult.OK;
                        Protocol.IProtocolDependentElement measuredPde =
                            measuredProtocol.GetMeasuredProtocolDependentElement(pde, ref localResult);
                        // No measured counterpart means the PDE has to be created.
                        if (measuredPde == null)
                        {
                            dependentElementsToModify.Add(pde);
                        }
                        else
                        {
                            // Claimed so it is not treated as a leftover measured PDE.
                            pdeToModify.Remove(measuredPde);
                            List<string> protocolDependentProperties = new List<string>();
                            foreach (var propName in pde.AllPropertyNames)
                            {
                                if (!pde.GetProperty(propName).Equals(measuredPde.GetProperty(propName)))
                                {
                                    protocolDependentProperties.Add(propName);
                                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Warning,
                                        "Modification detected in element {0} for pde {1}, name of the changed property {2}",
                                        element.Address, pde, propName);
                                }
                            }

                            // Only PDEs with at least one differing property are recorded for
                            // change.
                            if (protocolDependentProperties.Count > 0)
                            {
                                pdesToChangeInfo.Add(new Protocol.PDEModificationInfo(pde, measuredPde, protocolDependentProperties));
                            }
                        }
                    }
                }

                // Protocol-level property changes are combined before PDE changes, keeping that
                // order in the result.
                result.Combine(expectedProtocol.GetModifyNCElementScenarios(element, protocolPropertiesToModify, measuredModel));
                result.Combine(expectedProtocol.GetPDEModificationScenarios(element, dependentElementsToModify, pdeToModify, pdesToChangeInfo, measuredModel));

                // Gets the same PDE lists as the main scenario, so both describe one consistent
                // set of differences.
                preModificationResult.Combine(expectedProtocol.GetPDEPreModificationScenarios(element, dependentElementsToModify, pdeToModify, pdesToChangeInfo, measuredModel));
            }


            return new Tuple<Scenario, Scenario>(result, preModificationResult);
        }

        /// <summary>
        ///     Get protocol object from <paramref name="listToSearch" />, that has GUID defined in the parameter
        /// </summary>
        /// <param name="listToSearch">List of protocols (expected or measured)</param>
        /// <param name="guid">GUID of the looked for protocol</param>
        /// <returns></returns>
        private static Protocol.INCProtocol GetProtocolFromListByGuid(IEnumerable<Protocol.INCProtocol> listToSearch,
            Guid guid)
        {
            // Returns the first protocol with the GUID, or null when none matches.
            Protocol.INCProtocol retProtocol = null;
            foreach (Protocol.INCProtocol np in listToSearch)
            {
                if (np.Guid.Equals(guid))
                {
                    retProtocol = np;
                    break;
                }
            }
            return retProtocol;
        }

        /// <summary>
        ///     Load protocol to its container
        /// </summary>
        /// <param name="element">The element containing the protocol.</param>
        /// <param name="protocol">The protocol.</param>
        public static Scenario LoadProtocol(ILoadableElementNC element, INCProtocol protocol)
        {
            var result = new Scenario(element.Address);
            return result;
        }

        /// <summary>
        ///     Unload protocol to its container
        /// </summary>
        /// <param name="element">The element containing the protocol.</param>
        /// <param name="protocol">The protocol.</param>
        public static Scenario UnloadProtocol(ILoadableElementNC element, NCProtocol protocol)
        {
            var result = new Scenario(element.Address);
            return result;
        }

        public static string GetMeasuredProtocolTypeProperty(INode node, ProtocolType protocolType,
            string propName, IMeasuredModel measuredModel)
        {
            // The measured copy is looked up by the expected type's address, so both must share an
            // address.
            ProtocolType measuredtype = measuredModel.FindNetworkElement<ProtocolType>(protocolType.Address);
            MethodResult localResult = MethodResult.OK;
            // Any error in localResult is not passed back to the caller.
            string data = measuredtype.GetPropertyDataAsString(propName, ref localResult);

            return data;
        }

        /// <summary>
        ///     Load PDE. No PDE attributes are changed.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="dependentElement"></param>
        /// <param name="dependentProtocol"></param>
        public static Scenario LoadProtocolDependentElement(ILoadableElementNC element,
            Protocol.IProtocolDependentElement dependentElement, Protocol.NCProtocol dependentProtocol)
        {
            var mr = new Scenario(element.Address);
            return mr;
        }

        /// <summary>
        ///     Load PDE. No PDE attributes are changed.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="dependentElement"></param>
        /// <param name="dependentProtocol"></param>
        public static Scenario LoadProtocolDependentElement(INode node,
            Protocol.IProtocolDependentElement dependentElement, Protocol.NCProtocol dependentProtocol)
        {
            var mr = new Scenario(node.Address);
            return mr;
        }

        /// <summary>
        ///     Unload PDE for all protocols (Load the DynamicVariables placeholder).
        /// </summary>
        /// <param name="element"></param>
        /// <param name="dependentElement"></param>
        public static Scenario UnloadProtocolDependentElementForAllProtocols(ILoadableElementNC element,
            Protocol.IProtocolDependentElement dependentElement)
        {
            var mr = new Scenario(element.Address);
            return mr;
        }

        /// <summary>
        ///     Unload PDE. Replaced by a dynamic PDE placeholder.
        /// </summary>
        /// <param name="node"></param>
        /// <param name="dependentElement"></param>
        /// <param name="nCProtocol"></param>
        public static Scenario UnloadProtocolDependentElement(INode node,
            Protocol.IProtocolDependentElement dependentElement, Protocol.NCProtocol nCProtocol)
        {
            var mr = new Scenario(node.Address);
            return mr;
        }


        private static int GetPropertyIndex(INCProtocol protocol, string propName)
        {
            // Stays -1 when the name is neither a default PDE property nor a specific property,
            // since IndexOf returns -1.
            var propIndex = -1;
            if (DefaultPdeProperties.Contains(propName))
            {
                propIndex = DEFAULT_PDE_PROPERTY_INDEX + DefaultPdeProperties.IndexOf(propName);
            }
            else
            {
                // Index is the position in the protocol's specific property name list, so
                // reordering that list changes every index.
                propIndex = protocol.GetSpecificDDMibPropertyNames().IndexOf(propName);
            }
            return propIndex;
        }

        /// <summary>
        /// Gets the PDE default mib value.
        /// </summary>
        /// <param name="pde">The pde.</param>
        /// <param name="propName">Name of the property.</param>
        /// <param name="ddmibVersion">The Mib version.</param>
        /// <returns></returns>
        private static S GetDefaultDDMibValue<S>(Protocol.IProtocolDependentElement pde, string propName,
            int ddmibVersion)
        {
            // Unknown default PDE properties keep default(S).
            S defaultPropValue = default(S);
            if (DefaultPdeProperties.Contains(propName))
            {
                if (propName == PROPNAME_SHAREDPDE)
                {
                    // Shared PDE defaults to false; ChangeType throws if S cannot take a bool.
                    defaultPropValue = (S) Convert.ChangeType(false, typeof(S));
                }
            }
            else
            {
                // Non-default properties take their default from the PDE's owning protocol for the
                // given DDMib version.
                defaultPropValue =   pde.OwnerProtocol.GetDefaultDDMibPropertyValue<S>(pde, propName, ddmibVersion);
            }
            return defaultPropValue;
        }

        /// <summary>
        ///     Sets a PDE property by its value type (string, int, bool or list of strings).
        /// </summary>
        /// <param name="element">The element containing the PDE</param>
        /// <param name="pde">The PDE</param>
        /// <param name="property">The expected property</param>
        /// <param name="measuredProperty">The measured property (optional)</param>
        public static Scenario SetProtocolDependentProperty(ILoadableElementNC element,
            Protocol.IProtocolDependentElement pde, IProperty property, IProperty measuredProperty = null)
        {
            var mr = new Scenario(element.Address);
            // Dispatches on the declared value type; types other than string, int, bool and
            // List<string> yield an empty scenario.
            var valueType = property.ValueType;
            if (valueType == typeof(string))
            {
                MethodResult localResult = MethodResult.OK;
                mr.Combine(SetProtocolDependentProperty<string>(element, pde, property.Name,
                    property.GetPropertyValue<string>(Selection.Configured, ref localResult)));
            }
            else if (valueType == typeof(int))
            {
                MethodResult localResult = MethodResult.OK;
                mr.Combine(SetProtocolDependentProperty<int>(element, pde, property.Name,
                    property.GetPropertyValue<int>(Selection.Configured, ref localResult)));
            }
            else if (valueType == typeof(bool))
            {
                MethodResult localResult = MethodResult.OK;
                mr.Combine(SetProtocolDependentProperty<bool>(element, pde, property.Name,
                    property.GetPropertyValue<bool>(Selection.Configured, ref localResult)));
            }
            else if (valueType == typeof(List<string>))
            {
                // A list-typed property that is not GenericNCSequentialListProperty<string> makes
                // listProperty null and throws at the call below.
                var listProperty = property as GenericNCSequentialListProperty<string>;
                var measuredListProperty = measuredProperty as GenericNCSequentialListProperty<string>;
                // The measured list stays null when no measured property is given, or it is of
                // another type.
                List<string> measuredValues = null;
                if (measuredListProperty != null)
                {
                    measuredValues = measuredListProperty.ValueList;
                }
                mr.Combine(SetProtocolDependentPropertyList(element, pde, listProperty.Name, listProperty.ValueList, measuredValues));
            }
            return mr;
        }

        public static Scenario SetProtocolDependentProperty<S>(ILoadableElementNC element,
            Protocol.IProtocolDependentElement pde, string propName, S propValue)
        {
            var mr = new Scenario(element.Address);
            return mr;
        }

        public static Scenario SetProtocolDependentProperty<S>(INode node,
            Protocol.IProtocolDependentElement pde, string propName, S propValue)
        {
            var mr = new Scenario(node.Address);
            return mr;
        }

        public static Scenario SetProtocolDependentPropertyList(ILoadableElementNC element,
            Protocol.IProtocolDependentElement pde, string propName, List<string> propValue,
            List<string> measuredPropValue = null)
        {
            var mr = new Scenario(element.Address);
            return mr;
        }

        public static Scenario ClearProtocolDependentProperty(ILoadableElementNC element,
            Protocol.IProtocolDependentElement pde, string propertyName, List<string> value)
        {
            var mr = new Scenario(element.Address);
            return mr;
        }

        /// <summary>
        ///     Helper for setting of of the DDMib properties (DDMib and String). This method does not change the Measured
        ///     properties. Use this for the expected properties that will be written to the PDE.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="element">The element containing the PDE</param>
        /// <param name="pdeAddress">The address of the PDE</param>
        /// <param name="protocol"></param>
        /// <param name="value">The new value</param>
        /// <param name="result"></param>
        /// <param name="shared">PDE shared flag</param>
        public static Scenario SetProtocolDependentProperty<S>(string propertyName,
            ILoadableElementNC element, Address pdeAddress, Protocol.NCProtocol protocol, S value, ref MethodResult result, bool shared = false)
        {
            var elementAddress = element.Address;
            // Errors from the lookup go into result, but setting still goes ahead with whatever
            // PDE is returned.
            Protocol.IProtocolDependentElement pde = protocol.GetProtocolDependentElement(pdeAddress, ref result, shared);           
            var mr = new Scenario(elementAddress);
            mr.Combine(SetProtocolDependentProperty(element, pde, propertyName, value));
            return mr;
        }

        /// <summary>
        ///     Helper for setting of of the DDMib properties (DDMib and String). This method does not change the Measured
        ///     properties. Use this for the expected properties that will be written to the PDE.
        /// </summary>
        /// <param name="propertyName"></param>
        /// <param name="node">The node containing the PDE</param>
        /// <param name="pdeAddress">The address of the PDE</param>
        /// <param name="protocol"></param>
        /// <param name="value">The new value</param>
        /// <param name="result"></param>
        /// <param name="shared">PDE shared flag</param>
        public static Scenario SetProtocolDependentProperty<S>(string propertyName, INode node,
            Address pdeAddress, Protocol.NCProtocol protocol, S value, ref MethodResult result, bool shared = false)
        {
            var elementAddress = node.Address;
            Protocol.IProtocolDependentElement pde = protocol.GetProtocolDependentElement(pdeAddress, ref result, shared);
            var mr = new Scenario(elementAddress);
            mr.Combine(SetProtocolDependentProperty(node, pde, propertyName, value));
            return mr;
        }

        public static Scenario SetDependentPropertyList(string propertyName, ILoadableElementNC element, Protocol.IProtocolDependentElement pde, Protocol.NCProtocol protocol, List<string> value)
        {
            var mr = new Scenario(element.Address);
            // The PDE is loaded first so the list set afterwards applies to a loaded element.
            mr.Combine(LoadProtocolDependentElement(element, pde, protocol));
            mr.Combine(SetProtocolDependentPropertyList(element, pde, propertyName, value));
            return mr;
        }

        public static Scenario ClearDependentPropertyList(string propertyName, ILoadableElementNC element, Protocol.IProtocolDependentElement pde, Protocol.NCProtocol protocol, List<string> value)
        {
            var mr = new Scenario(element.Address);
            // Loaded first, same as in SetDependentPropertyList, before the clear.
            mr.Combine(LoadProtocolDependentElement(element, pde, protocol));
            mr.Combine(ClearProtocolDependentProperty(element, pde, propertyName, value));
            return mr;
        }
    }
}
