/*
 * Provides base classes for wizards that change element property values rather than the network
 * structure. A PropertyWizard picks a typed data handler and a PropertyWizardStepHandler, lets the
 * step write the modified and default values to the element managers, then builds one load
 * scenario per node from those same values. The step handler keeps per-address defaults between
 * SetDefaults and the later set and load calls. It reads and writes values through the element
 * managers while mirroring them in each element's property cache. ToEmDictionary turns plain
 * property lists into the PropertyData-to-SetTo maps those calls take.
 */
using BELROBEX.IWCF;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IWCF;
using BELROBEX.NetworkConfigurator.ExtensionMethods;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.Scenarios;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.NetworkConfigurator.Wizard
{
    public abstract class PropertyWizard<T> : WizardBase, IPropertyWizard where T : IWizardDataHandler
    {
        protected PropertyWizard(INetworkConfigurator owner) : base(owner) { }

        public override WCFWizardData HandleWizardData(WCFWizardData input, IConfigDbAccess database, int transactionId, Cookie cookie, ref MethodResult result, out Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> scenarios)
        {
            // This starts as an empty dictionary, so callers always get a non-null map, which is
            // filled only when the data handler asks for a load to the network.
            scenarios = new Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>>();
            T wizardDataHandler = GetWizardDataHandler(input);
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "Wizard {0} handling wizard data {1}", WizardName, wizardDataHandler);
            PropertyWizardStepHandler<T> stepHandler = FindHandler(wizardDataHandler);
            if (stepHandler == null)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.noHandlerFoundForWizardData, input.ToString()));
            }
            else
            {
                stepHandler.HandleThisStep(wizardDataHandler, cookie, ref result);
                // Load scenarios are built only after a successful step; a failed step leaves the
                // returned scenarios empty and LoadScenarios untouched.
                if (result.Success)
                {
                    // GetLoadPropertyScenarios re-reads the modified values from the data handler
                    // and the defaults stored in the step handler, so it must use the same step
                    // handler instance that ran HandleThisStep.
                    Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> loadScenarios = stepHandler.GetLoadPropertyScenarios(wizardDataHandler);
                    // The data handler always receives the built scenarios, even when they are not
                    // returned for loading.
                    wizardDataHandler.LoadScenarios = new List<KeyValuePair<Scenario, MethodResult>>(loadScenarios.Values);
                    foreach (KeyValuePair<IElementNc, KeyValuePair<Scenario, MethodResult>> cp in loadScenarios)
                    {
                        Scenario scenario = cp.Value.Key;
                        scenario.TraceAllSteps(cp.Key.ToString(), KnownTracer.NetworkConfigurator, TracingLevel.Debug);
                        // Each scenario is traced before the persist step is appended, so the
                        // trace shows only the generated load steps; the scenario is then written
                        // out together with its sub-scenarios.
                        scenario.AddPeristStep();
                        IWCF.ScenarioExtensions.WriteScenariosAndSubScenariosToFilesAndCreateStrippedScenario(cp.Value);
                    }
                    if (wizardDataHandler.LoadToNetwork)
                    {
                        scenarios = loadScenarios;
                    }
                }
                // The step handler's outcome is logged whether or not the step succeeded.
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, " --> Step handler {0}: {1}", stepHandler.GetType().Name, result);
            }
            return input;
        }

        public abstract PropertyWizardStepHandler<T> FindHandler(T wizardDataHandler);
        public abstract T GetWizardDataHandler(WCFWizardData wizardData);

        public virtual bool ShowAsPropertyWizardInGui
        {
            // Returns true unless a subclass overrides it.
            get { return true; }
        }

        /// <summary>
        /// Get the <c>PropertyData</c> for a given element and PID. First looks in the local cache.
        /// If it cannot be found the value is obtained from the corresponding element manager.
        /// </summary>
        /// <param name="element">Element to get the property for</param>
        /// <param name="propertyIdentifier">Property identifier</param>
        /// <param name="useCache">Whether the local cache should be used or not</param>
        /// <returns></returns>
        public static PropertyData GetPropertyData(IElementNc element, PropertyIdentifier propertyIdentifier, bool useCache = true)
        {
            // With useCache false the element's cache is neither read nor written, and the value
            // always comes from the element manager.
            PropertyData propertyData = null;

            //First try cached property values
            if (useCache) { propertyData = element.GetCachedPropertyValue(propertyIdentifier); }

            //Not found in cache? Get it from the element manager
            if (propertyData == null)
            {
                // This is reached only on a cache miss or when the cache is bypassed; an element
                // without an element manager yields null.
                IWCFElementManager elementManager = element.GetElementManager();
                if (elementManager != null)
                {
                    // The element manager's result is not inspected; a null return simply leaves
                    // propertyData null, and nothing is cached.
                    MethodResult result;
                    //Get the current as is (SELECTED) property value from the element manager
                    propertyData = elementManager.GetPropertyValue(element.Address, propertyIdentifier, Selection.Configured, new Cookie(), out result);
                    //If found, add to local cache
                    if (useCache && propertyData != null) { element.AddCachedPropertyValue(propertyData); }
                }
            }

            return propertyData;
        }

        /// <summary>
        /// Get the <c>PropertyData</c> for a given element and PID. First looks in the local cache.
        /// If it cannot be found the value is obtained from the corresponding element manager.
        /// </summary>
        /// <param name="element">Element to get the property for</param>
        /// <param name="propertyIdentifier">Full property identifier</param>
        /// <param name="useCache">Whether the local cache should be used or not</param>
        /// <returns></returns>
        public static PropertyData GetPropertyData(IElementNc element, FullPropertyIdentifier propertyIdentifier, bool useCache = true)
        {
            // Only the Property part of the full identifier is used; the element comes from the
            // element argument, not from the identifier's address.
            return GetPropertyData(element, propertyIdentifier.Property, useCache);
        }

    }

    /// <summary>
    /// Each step handler keeps the defaults collected during one step: SetDefaults fills them, and
    /// both SetModifiedProperties and GetLoadPropertyScenarios apply them after the supplied
    /// values.
    /// </summary>
    public abstract class PropertyWizardStepHandler<T> where T : IWizardDataHandler
    {
        /// <summary>
        /// This Dictionary will be structured as follows:
        /// Key: Element address
        /// Value:
        /// -Key: Property
        /// -Value: SetDefaults action (always UNDO)
        /// </summary>
        private readonly Dictionary<Address, Dictionary<PropertyData, SetTo>> defaultValues =
            new Dictionary<Address, Dictionary<PropertyData, SetTo>>();

        protected PropertyWizardStepHandler(INetworkConfigurator nc)
        {
            NetworkConfigurator = nc;
        }

        protected INetworkConfigurator NetworkConfigurator { get; set; }

        public abstract void HandleThisStep(T wizardDataHandler, Cookie cookie, ref MethodResult result);

        /// <summary>
        /// Find an element in the network.
        /// </summary>
        /// <typeparam name="U">Convert the found element to class U. If conversion is not possible, null will be returned.</typeparam>
        /// <param name="address">Address of the element.</param>
        /// <returns>The element if found, otherwise null.</returns>
        protected U FindElement<U>(Address address) where U : class, IElementNc
        {
            return NetworkConfigurator.FindElement<U>(address);
        }

        /// <summary>
        /// Find elements in the network.
        /// </summary>
        /// <typeparam name="U">Convert the found elements to class U. Elements, which cannot be converted will not be returned and will return an error code in the result if the find fails.</typeparam>
        /// <param name="addressList">A list of addresses to look for.</param>
        /// <param name="result">Error codes will be added when one or more addresses are not found.</param>
        /// <returns>Returns all found elements, address which are not in the network or not of the requested type will not be returned.</returns>
        protected List<U> FindElements<U>(ICollection<Address> addressList, ref MethodResult result) where U : class, IElementNc
        {
            return NetworkConfigurator.FindElements<U>(addressList, ref result);
        }

        /// <summary>
        /// Adds a LogEvent
        /// </summary>
        /// <param name="cookie">Indicates who called the function.</param>
        /// <param name="logEventCode">A combination of activity and phase.</param>
        /// <param name="involvedAddress">The address of the element that the log is created for.</param>
        /// <param name="parameters">Error code specific parameters to embed in a complete error message.</param>
        protected void AddLogEvent(Cookie cookie, LogEventCode logEventCode, Address involvedAddress, params object[] parameters)
        {
            LogHelper.AddLogEvent(cookie, logEventCode, involvedAddress, parameters);
        }

        /// <summary>
        /// Add a set of properties which should be set to the element default at the end of the save.
        /// </summary>
        /// <param name="element">The element for which we should undo the properties.</param>
        /// <param name="defaults">The properties which should be set to the element default.</param>
        protected void SetDefaults(IElementNc element, Dictionary<PropertyData, SetTo> defaults)
        {
            //If dictionary doesn't exist create it
            if (!defaultValues.ContainsKey(element.Address))
            {
                // Each call replaces any earlier defaults for the same address instead of merging.
                // The caller's dictionary is stored by reference, so later changes to it are seen
                // by the set and load calls.
                defaultValues.Add(element.Address, new Dictionary<PropertyData, SetTo>());
            }
            //Replace the dictionary
            defaultValues[element.Address] = defaults;
        }

        /// <summary>
        /// Get real time properties from their element managers.
        /// </summary>
        /// <param name="pids"></param>
        /// <returns></returns>
        protected List<KeyValuePair<Address, PropertyData>> RetrieveProperties(List<FullPropertyIdentifier> pids, bool useCache = true)
        {
            // Identifiers are grouped by element manager so that each manager gets one
            // GetPropertyValues call. For example, A.x, A.y and B.z, where elements A and B share
            // manager M, become a single call to M with all three identifiers.
            List<KeyValuePair<Address, PropertyData>> retval = new List<KeyValuePair<Address, PropertyData>>();
            Dictionary<IWCFElementManager, List<FullPropertyIdentifier>> splittedPropertyIdentifiers = SplitPropertiesByElementManager(pids);
            // Reads use a fresh cookie marked trusted, and each call's MethodResult is not
            // inspected.
            Cookie cookie = new Cookie {IsTrusted = true};

            foreach (KeyValuePair<IWCFElementManager, List<FullPropertyIdentifier>> kvp in splittedPropertyIdentifiers)
            {
                MethodResult result;
                foreach (KeyValuePair<Address, PropertyData> p in kvp.Key.GetPropertyValues(kvp.Value, Selection.Configured, cookie, out result))
                {
                    retval.Add(p);
                    if (useCache)
                    {
                        // Each value is cached on the element found by its address; values whose
                        // address is not in the model are still returned but not cached.
                        IElementNc element = FindElement<IElementNc>(p.Key);
                        if (element != null) { element.AddCachedPropertyValue(p.Value); }
                    }
                }
            }
            return retval;
        }

        private Dictionary<IWCFElementManager, List<FullPropertyIdentifier>> SplitPropertiesByElementManager(
            IEnumerable<FullPropertyIdentifier> properties)
        {
            Dictionary<IWCFElementManager, List<FullPropertyIdentifier>> retval = new Dictionary<IWCFElementManager, List<FullPropertyIdentifier>>();
            Dictionary<Address, IWCFElementManager> addressTao = new Dictionary<Address, IWCFElementManager>();

            foreach (FullPropertyIdentifier fullPid in properties)
            {
                IWCFElementManager ewi = null;
                if (!addressTao.ContainsKey(fullPid.ElementAddress))
                {
                    ewi = FindElement<IElementNc>(fullPid.ElementAddress).GetElementManager();
                }
                else
                {
                    ewi = addressTao[fullPid.ElementAddress];
                }

                // An identifier whose element has no element manager is dropped from the grouping
                // and never reaches the returned values.
                if (ewi == null) { continue; }
                if (!retval.ContainsKey(ewi)) { retval.Add(ewi, new List<FullPropertyIdentifier>()); }
                retval[ewi].Add(fullPid);
            }
            return retval;
        }

        /// <summary>
        /// Get real time properties from their element managers.
        /// </summary>
        /// <param name="elements"></param>
        /// <param name="pids"></param>
        /// <returns></returns>
        protected Dictionary<TT, List<PropertyData>> RetrieveProperties<TT>(List<TT> elements, List<PropertyIdentifier> pids, bool useCache = true) where TT : class, IElementNc
        {
            // Elements without an element manager are left out of the returned dictionary, and
            // listing the same element twice makes Add throw an ArgumentException.
            Dictionary<TT, List<PropertyData>> retval = new Dictionary<TT, List<PropertyData>>();
            Cookie cookie = new Cookie {IsTrusted = true};

            foreach (TT element in elements)
            {
                IWCFElementManager elementManager = element.GetElementManager();

                if (elementManager != null)
                {
                    MethodResult result;
                    Address elementAddress = element.Address;
                    // All pids for one element go to its manager in a single call, using the
                    // configured selection.
                    List<PropertyData> propertyData = elementManager.GetPropertyValues(elementAddress, pids, Selection.Configured,
                                                                                              cookie, out result);
                    if (useCache)
                    {
                        foreach (PropertyData pd in propertyData)
                        {
                            element.AddCachedPropertyValue(pd);
                        }
                    }

                    retval.Add(element, propertyData);
                }
            }

            return retval;
        }

        /// <summary>
        /// Will set the modified properties & defaults.
        /// </summary>
        /// <param name="wizardDataHandler">The wizard data containing the modified properties.</param>
        /// <param name="cookie">The cookie to use when setting the properties.</param>
        /// <param name="result">The result</param>
        protected void SetModifiedProperties(T wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Supplied values are written first and the stored defaults second, with errors from
            // both collected in the same result.
            SetModifiedProperties(ConvertModifiedProperties(wizardDataHandler.GetModifiedPropertyValues()), cookie, ref result);
            SetModifiedProperties(defaultValues, cookie, ref result);
        }

        private Dictionary<Address, Dictionary<PropertyData, SetTo>> ConvertModifiedProperties(
            Dictionary<Address, List<PropertyData>> modifiedProperties)
        {
            Dictionary<Address, Dictionary<PropertyData, SetTo>> retval = new Dictionary<Address, Dictionary<PropertyData, SetTo>>();
            foreach (KeyValuePair<Address, List<PropertyData>> modifiedProperty in modifiedProperties)
            {
                // Every supplied value is marked SuppliedValueAndWrite, and a PropertyData listed
                // twice for one address makes the inner Add throw.
                retval.Add(modifiedProperty.Key, new Dictionary<PropertyData, SetTo>());
                foreach (PropertyData pd in modifiedProperty.Value)
                {
                    retval[modifiedProperty.Key].Add(pd, SetTo.SuppliedValueAndWrite);
                }
            }
            return retval;
        }

        /// <summary>
        /// Will set the properties.
        /// </summary>
        /// <param name="properties">Specifies which properties should be set.</param>
        /// <param name="cookie">The cookie to use when setting the properties.</param>
        /// <param name="result">The result</param>
        private void SetModifiedProperties(Dictionary<Address, Dictionary<PropertyData, SetTo>> properties, Cookie cookie, ref MethodResult result)
        {
            foreach (var id in properties)
            {
                Address address = id.Key;
                IElementNc element = FindElement<IElementNc>(address);
                IWCFElementManager em = element.GetElementManager();
                
                // An address whose element or element manager is missing is skipped without adding
                // an error.
                if (element != null && em != null)
                {
                    cookie.IsTrusted = true;
                    List<MethodResult> res;
                    em.SetPropertyValues(address, id.Value,
                                         false, cookie, out res);
                    // Every per-property result is merged into the shared result, and the cache is
                    // updated only while that shared result is still successful. After any earlier
                    // failure, including one from a previous address or from the supplied-values
                    // pass, nothing more is cached.
                    foreach (MethodResult r in res)
                    {
                        result.AddErrorCodes(r);
                    }

                    if (result.Success)
                    {
                        foreach (PropertyData propertyData in id.Value.Keys)
                        {
                            // The PropertyData objects just sent are cached as they are, not
                            // values read back from the manager.
                            element.AddCachedPropertyValue(propertyData);
                        }
                    }
                    
                }
            }
        }

        /// <summary>
        /// This function returns which scenarios should be loaded.
        /// </summary>
        /// <param name="wizardDataHandler">Contains the information about which properties should be loaded.</param>
        /// <returns>The generated scenarios.</returns>
        public virtual Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> GetLoadPropertyScenarios(
            T wizardDataHandler)
        {
            // Scenarios are keyed by node, so every address under one node shares one scenario.
            // Supplied values are added before defaults, and FixLoadScenario runs once per node
            // after all steps are in place.
            Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> retval = new Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>>();
            GetLoadPropertyScenarios(ConvertModifiedProperties(wizardDataHandler.GetModifiedPropertyValues()), retval);
            GetLoadPropertyScenarios(defaultValues, retval);
            foreach (KeyValuePair<IElementNc, KeyValuePair<Scenario, MethodResult>> scenario in retval)
            {
                FixLoadScenario(scenario.Key, scenario.Value.Key, wizardDataHandler);
            }
            return retval;
        }

        /// <summary>
        /// This function returns which scenarios should be loaded.
        /// </summary>
        /// <param name="properties">Contains the information about which properties should be loaded.</param>
        /// <param name="scenarios">The scenarios that will be loaded</param>
        private void GetLoadPropertyScenarios(Dictionary<Address, Dictionary<PropertyData, SetTo>> properties,
                                              Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> scenarios)
        {
            foreach (var id in properties)
            {
                Address address = id.Key;
                IElementNc element = FindElement<IElementNc>(address);
                INode node = element.GetNode();

                if (element != null && node != null)
                {
                    Scenario scenario = null;
                    // The first address seen for a node creates its scenario. The node's load
                    // helpers are asked for their measured model, and only if all of them succeed
                    // are the PreLoad and Load sub-scenarios added.
                    if (!scenarios.ContainsKey(node))
                    {
                        //Add a new (empty) scenario with a subscenario for deferring and performing the load
                        scenario = new Scenario(node.Address, true);
                        MethodResult localResult = MethodResult.OK;
                        //Look for a Load Helper for the Node and obtain the measured model.
                        foreach (ILoadHelper loadHelper in node.LoadHelpers)
                        {
                            MethodResult mr = new MethodResult();
                            loadHelper.GetMeasuredModel(ref mr);
                            localResult.AddErrorCodes(mr);
                        }

                        if (localResult.Success)
                        {
                            // The PreLoad sub-scenario carries a PreLoadElementStep for the node,
                            // while the Load sub-scenario starts empty and receives the property
                            // steps below.
                            SubScenario subScenario = new SubScenario(node.Address, SubScenarioAction.PreLoad, node.Address);
                            subScenario.AddStep(new PreLoadElementStep(node.Address));
                            scenario.AddSubScenario(subScenario);
                            scenario.AddSubScenario(new SubScenario(node.Address, SubScenarioAction.Load,
                                                                    node.Address));
                        }

                        // The scenario is stored with its load-helper result even on failure, so
                        // later addresses under the same node reuse that entry instead of
                        // rebuilding it.
                        scenarios.Add(node, new KeyValuePair<Scenario, MethodResult>(scenario, localResult));
                    }

                    scenario = scenarios[node].Key;

                    // The Load sub-scenario sits at index 1 because PreLoad is always added before
                    // it. A failed load-helper result means no sub-scenarios exist, which is why
                    // this check guards the indexing.
                    if (scenarios[node].Value.Success)
                    {
                        //Only proceed if available
                        SubScenario propertyScenario = scenario.SubScenarios[1];
                        // Each property accepted by ShouldLoadProperty gets a SetPropertyStep in
                        // the Load sub-scenario with the same SetTo; only SuppliedValueAndWrite
                        // and DefaultAndWrite produce a step, and any other SetTo is skipped.
                        foreach (PropertyData pd in id.Value.Keys)
                        {
                            //Check if property should be loaded depending on its name
                            if (ShouldLoadProperty(node, pd))
                            {
                                //Check the property which SetTo should be set.
                                if (id.Value[pd] == SetTo.SuppliedValueAndWrite)
                                {
                                    propertyScenario.AddStep(new SetPropertyStep(address, pd, SetTo.SuppliedValueAndWrite));
                                }
                                if (id.Value[pd] == SetTo.DefaultAndWrite)
                                {
                                    propertyScenario.AddStep(new SetPropertyStep(address, pd,
                                    SetTo.DefaultAndWrite));
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Can be overridden to fix a load scenario if necessary.
        /// </summary>
        /// <param name="node">The node for which the scenario was generated.</param>
        /// <param name="scenario">The scenario that was generated for the node.</param>
        /// <param name="wizardDataHandler"></param>
        protected virtual void FixLoadScenario(IElementNc node, Scenario scenario, T wizardDataHandler)
        {
        }

        /// <summary>
        /// Can be overridden to determine which properties should be loaded.
        /// </summary>
        /// <param name="node">The node for which the properties should be loaded.</param>
        /// <param name="propertyData">Contains the name of the property.</param>
        /// <returns>true if the property should be loaded, false if not.</returns>
        protected virtual bool ShouldLoadProperty(INode node, PropertyData propertyData)
        {
            // By default every property is loaded; an override can filter per node.
            return true;
        }                
    }

    /// <summary>
    /// This class contains extension functions for scenario classes.
    /// </summary>
    public static class Extensions
    {
        /// <summary>
        /// From a collection that contains propery data items create a EM ready dictionary with the supplied set to value.
        /// Additional properties can be included in the original collection.
        /// </summary>
        /// <param name="properties">The properties to transform into an EM ready dictionary.</param>
        /// <param name="setto">The SetTo to set all properties to. Default value is SELECTED.</param>
        /// <param name="extraProperties">Extra properties to be added to the created dictionary.</param>
        /// <returns>An EM ready dictionary.</returns>
        public static Dictionary<PropertyData, SetTo> ToEmDictionary(this IEnumerable<PropertyData> properties,
                                                                     SetTo setto = SetTo.SuppliedValueAndWrite, Dictionary<PropertyData, SetTo> extraProperties = null)
        {
            // All properties get the same setto, then extraProperties overwrite entries with the
            // same key or add new ones. For example, properties p1 and p2 with setto S plus extras
            // p2→D and p3→D give p1→S, p2→D, p3→D. A property repeated within properties makes Add
            // throw.
            Dictionary<PropertyData, SetTo> retval = new Dictionary<PropertyData, SetTo>();

            foreach (PropertyData p in properties)
            {
                retval.Add(p, setto);
            }

            if (extraProperties != null)
            {
                foreach (var kvp in extraProperties)
                {
                    if (retval.ContainsKey(kvp.Key)) { retval.Remove(kvp.Key); }
                    retval.Add(kvp.Key, kvp.Value);
                }
            }

            return retval;
        }
    }

}
