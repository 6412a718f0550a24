/*
 * Startup registration, database transaction handling, user-rights checks, disposal, and the
 * subscribe and property get/set entry points of the network configurator service. At startup,
 * type names from the registered type collections are written to the database as network element
 * types, wizards are created with this instance as their argument, link types are handed to
 * LinkFactory, and the element factory loads its assemblies. Each public entry point locks the
 * instance, finds the element by address with FindElement, records failures in a MethodResult
 * instead of throwing, and logs how long it took. A property write runs a fixed sequence: rights
 * check, CreateDatabaseTransaction, SetPropertyData, Serialize, then CloseDatabaseTransaction and
 * EndNotifications with the same commit flag. The lastTransactionId and deleteTransactionId fields
 * carry the open transaction between these steps, and -1 means no transaction.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Diagnostics;
using System.ServiceModel;
using System.Linq;

using BELROBEX.Common;
using BELROBEX.Common.Property;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.UserManagement.BE;
using BELROBEX.NetworkConfigurator.Connection;
using BELROBEX.Common.Util;

namespace BELROBEX.NetworkConfigurator
{
    public partial class NetworkConfigurator : WCFNetworkConfiguratorServer, Interface.INetworkConfigurator
    {
        #region fields...

        /// <summary>
        /// Read-only on purpose: the value changes only through SetScenariosAreRunning, which also
        /// raises the started or finished notification and commits callbacks.
        /// </summary>
        public bool ScenariosAreRunning
        {
            get { return scenariosAreRunning; }
        }

        /// <summary>
        /// Static defaults, set once before any instance is created: BfdSessionInterval starts at
        /// 10000 and UseBfdOffload starts off. Because the settings are static, changing them
        /// affects every configurator instance.
        /// </summary>
        static NetworkConfigurator()
        {
            BfdSessionInterval = 10000;
            UseBfdOffload = false;
        }

        /// <summary>This method loads the type definitions from passed collection and adds a record for each of them to the
        /// databse.
        /// </summary>

        void RegisterKnownNodeTypesInDatabase()
        {
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Known types: ");
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "-----------------");


            // One result is passed by ref to every insert in this method. Failures are only
            // logged, so registration carries on with the next type and the method never reports
            // an error to its caller.
            MethodResult result = MethodResult.OK;
            Belrobex_Networkelement_Type networkElementType = new Belrobex_Networkelement_Type();
            networkElementType.NetworkElement_Type_Descr = "Root";
            // The root record is inserted first and uses AddressType.RootAddress. The -1 passed as
            // first argument is the same value that CloseDatabaseTransaction treats as meaning no
            // transaction.
            Database.InsertNetworkElementType(-1, networkElementType, AddressType.RootAddress, ref result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Type Root database write returned error {0}", result);
            }

            // Node types
            foreach (string typeName in typeCollection.GetAllKnownTypeNames())
            {
                // Node types come from the typeCollection field, while port and card types below
                // come from new RegisteredTypeCollection instances built per destination. Each
                // category is stored with its own AddressType (Node, Port or Card).
                Belrobex_Networkelement_Type astype = new Belrobex_Networkelement_Type();
                astype.NetworkElement_Type_Descr = typeName;
                Database.InsertNetworkElementType(-1, astype, AddressType.NodeAddress, ref result);
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "NodeType {0} database write returned error {1}", typeName, result);
                }
                // Only node type names are written to the known-types list. Port and card names
                // reach the log only when their insert fails.
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, typeName);
            }

            // Port types
            RegisteredTypeCollection porttypes = new RegisteredTypeCollection(TypeDestination.NetworkConfiguratorPort);
            foreach (string typeName in porttypes.GetAllKnownTypeNames())
            {
                Belrobex_Networkelement_Type ptype = new Belrobex_Networkelement_Type();
                ptype.NetworkElement_Type_Descr = typeName;
                Database.InsertNetworkElementType(-1, ptype, AddressType.PortAddress, ref result);
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "PortType {0} database write returned error {1}", typeName, result);
                }
            }
            // Card types
            RegisteredTypeCollection cardtypes = new RegisteredTypeCollection(TypeDestination.NetworkConfiguratorCard);
            foreach (string typeName in cardtypes.GetAllKnownTypeNames())
            {
                Belrobex_Networkelement_Type ptype = new Belrobex_Networkelement_Type();
                ptype.NetworkElement_Type_Descr = typeName;
                Database.InsertNetworkElementType(-1, ptype, AddressType.CardAddress, ref result);
                if (!result.Success)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "CardType {0} database write returned error {1}", typeName, result);
                }
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "Known wizard types: ");
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "-----------------");

            RegisteredTypeCollection wizards = new RegisteredTypeCollection(TypeDestination.NetworkConfiguratorWizard);
            foreach (string wizardType in wizards.GetAllKnownTypeNames())
            {
                // A wizard type must have a public constructor taking exactly one
                // INetworkConfigurator. GetConstructor with a Type array finds only public
                // instance constructors, so a type without such a constructor is skipped here
                // without any log entry.
                ConstructorInfo ci = wizards.GetType(wizardType).GetConstructor(new Type[] { typeof(Interface.INetworkConfigurator) });
                if (ci == null)
                {
                    continue;
                }
                // The new wizard receives this configurator. If the created object is not a
                // WizardBase, the `as` cast yields null and the object is dropped without being
                // registered or logged.
                var witem = ci.Invoke(new Object[] { this }) as Wizard.WizardBase;
                if (witem != null)
                {
                    AddWizard(witem);
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, wizardType);
                }
            }

            RegisteredTypeCollection links = new RegisteredTypeCollection(TypeDestination.NetworkConfiguratorLink);
            foreach (string LinkType in links.GetAllKnownTypeNames())
            {
                // Link types get neither a database record nor a log line; they are only handed to
                // LinkFactory as a Type.
                Type lt = links.GetType(LinkType);
                LinkFactory.AddLinkType(lt);
            }

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "-----------------");
        }

        /// <summary>This method loads the protocol definitions from passed collection and adds a record for each of them to the
        /// databse.
        /// </summary>

        void RegisterProtocolTypesInDatabase()
        {
            // Each registered protocol type serializes itself with transaction id -1. The shared
            // result is not inspected after the loop.
            MethodResult result = MethodResult.OK;
            foreach (Protocol.ProtocolType type in ProtocolFactory.RegisteredProtocolTypes)
            {
                type.Serialize(database, -1, ref result);
            }
        }

        void PopulateNetworkElementFactory()
        {
            // Assigning a new factory replaces any earlier one, so calling this method again
            // discards types loaded before. The factory is bound to this configurator instance.
            networkElementFactory = new NCNetworkElementFactory(this);
            networkElementFactory.LoadAssemblies(TypeDestination.NetworkConfiguratorNode);
            networkElementFactory.LoadAssemblies(TypeDestination.NetworkConfiguratorPort);
            networkElementFactory.LoadAssemblies(TypeDestination.NetworkConfiguratorCard);

            // Port-link combinations are loaded only after node, port and card assemblies have all
            // been loaded.
            networkElementFactory.LoadPortLinkCombinations();
        }

        public INCNetworkElementFactory NetworkElementFactory
        {
            get
            {
                return networkElementFactory;
            }
        }

        /// <summary>
        /// Returns the connectionList dictionary itself rather than a copy, so changes made by a
        /// caller are seen by this class.
        /// </summary>
        internal Dictionary<int, IConnection> ConnectionDictionary { get { return connectionList; } }

        internal Dictionary<int, Protocol.INCProtocol> ProtocolDictionary { get; private set; }


        public static void AddToPreviousDirtyElements(IElementNc element)
        {
            // Elements are recorded only while the static previousDirtyElements collection exists,
            // and only if they are not measured. Entries are keyed by element address.
            if (previousDirtyElements != null
            && element.IsMeasured() == false)
            {
                previousDirtyElements.AddIfNotExists(element.Address, element);
            }
        }

        /// This method SHOULD NOT call BELROBEX.Common.Logging.LogEnter() because we are out of the command and we can't call LogExit()

        private void SetScenariosAreRunning(bool value, Cookie cookie)
        {
            // Returning early on an unchanged value means repeated calls raise no duplicate
            // started or finished notification and commit no callbacks.
            if (value == ScenariosAreRunning)
            {
                return;
            }
            scenariosAreRunning = value;
            if (ScenariosAreRunning)
            {
                notificationHandler.RunScenariosStarted(cookie);
            }
            else
            {
                notificationHandler.RunScenariosFinished(cookie);
            }
            // Callbacks are committed right here, because this method is not followed by the
            // CloseDatabaseTransaction and EndNotifications pair that ends a command.
            EndNotifications(commit: true);
        }

        private int CreateDatabaseTransaction(ref MethodResult result)
        {
            // The new id is stored in lastTransactionId so the current transaction is visible on
            // the instance. It is reset to -1 only in the finally block of
            // CloseDatabaseTransaction.
            lastTransactionId = database.CreateTransactionContext(ref result, true);
            return lastTransactionId;
        }

        // this will commit the transaction in the database if commit is 'true' (roll back otherwise) and end notification.
        // Also, it will clean up the transaction context, no matter what.
        // This should be called only at the very end of a command, as commit or rollback affects all the transaction started by the command,
        private void CloseDatabaseTransaction(int transactionID, bool commit, ref MethodResult result)
        {
            // Trace for commit = true with a successful result: FixElementsThatNeedSerialization
            // runs, then the commit. If either step leaves result failed, the third branch rolls
            // back and reloads the previously dirty elements. With commit = false the method goes
            // straight to rollback. The rollback outcome is kept in rollbackResult so it cannot
            // overwrite the caller's error, but ReloadPreviouslyDirtyElements writes into result.
            // A transactionID of -1 skips everything except logging an exception.
            try
            {
                MethodResult rollbackResult = MethodResult.OK;
                if (transactionID != -1)
                {
                    if (commit && result.Success)
                    {
                        FixElementsThatNeedSerialization(transactionID, ref result);
                    }
                    if (commit && result.Success)
                    {
                        database.CommitTransactionContext(transactionID, ref result);
                    }
                    if (!commit || !result.Success)
                    {
                        database.RollbackTransactionContext(transactionID, ref rollbackResult);
                        ReloadPreviouslyDirtyElements(ref result);
                    }
                }
            }
            catch (Exception e)
            {
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "Exception in CloseDatabaseTransaction({0}, {1}): {2}", transactionID, commit, e.ToString());
                // If an exception happens on the commit path, the method calls itself again with
                // commit = false to roll back instead. With commit = false an exception is only
                // logged, which stops the recursion at one extra level.
                if (commit)
                {
                    CloseDatabaseTransaction(transactionID, false, ref result);
                }
            }
            finally
            {
                // destroying transaction context
                if (transactionID != -1)
                {
                    // Destroy uses its own result so a destroy failure cannot change what the
                    // caller sees. Because it sits in finally, it runs even after an exception,
                    // and lastTransactionId returns to -1.
                    MethodResult destroyResult = MethodResult.OK;
                    database.DestroyTransactionContext(transactionID, ref destroyResult);
                    lastTransactionId = -1;
                }
            }

        }

        private void EndNotifications(bool commit)
        {
            // commit = true delivers the queued callbacks and false discards them. These are
            // static calls on the generic NotificationHandler type, not calls on this instance's
            // notificationHandler field.
            if (commit)
            {
                NotificationHandler<IWCFNetworkConfiguratorCallback>.CommitCallbacks();
            }
            else
            {
                NotificationHandler<IWCFNetworkConfiguratorCallback>.ClearCallbacks();
            }
        }

        // check if the session has admin rights (which are needed to modify the configuration). If not, there should be a claim on the involvedElement.
        public bool CheckUserRights(Cookie cookie, IElementNc involvedElement, ref MethodResult result)
        {
            // Wraps the single element in an array so both overloads follow one path.
            return CheckUserRights(cookie, new IElementNc[] { involvedElement }, ref result);
        }

        // same as above but check rights on all elements in the collection.
        public bool CheckUserRights(Cookie cookie, ICollection<IElementNc> involvedElements, ref MethodResult result)
        {
            // Admin sessions pass at once and result is left untouched. Other sessions are checked
            // per user-management address, not per element. Example: element X yields components
            // {A, B} and element Y yields {B}, so two ResourceClaims are built, one for A and one
            // for B, each with Children = false.
            bool gotResult = false;
            if (cookie.IsAdmin)
            {
                gotResult = true;
            }
            else
            {
                List<Address> umElements = BreakupInUMElements(involvedElements);

                // When UMServer is null the check fails with umserverNotFound, and non-admin
                // sessions are always refused.
                if (UMServer != null)
                {
                    var claimList = new List<BELROBEX.UserManagement.Claim>();
                    foreach (var umElem in umElements)
                    {
                        var resourceClaim = new ResourceClaim();
                        resourceClaim.Address = umElem;
                        resourceClaim.Children = false;

                        claimList.Add(resourceClaim);
                    }

                    // Because result is an out argument here, GetClaims replaces whatever the
                    // caller had put into result before this call.
                    var userClaims = UMServer.GetClaims(cookie.SessionId, claimList, out result);

                    // Check there are no claims

                    if (userClaims.Count == 0)
                    {
                        // An empty returned list means the session may modify the elements. If any
                        // claim comes back, access is refused and only the first claim's text is
                        // placed in the error.
                        gotResult = true;
                    }
                    else
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.insufficientRights, userClaims[0].ToString()));
                    }

                }
                else
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.umserverNotFound));
                }
            }

            return gotResult;
        }

        private List<Address> BreakupInUMElements(ICollection<IElementNc> involvedElements)
        {
            // Removes duplicate addresses while keeping them in first-seen order. Contains is a
            // linear scan, so the cost grows with the square of the number of components.
            List<Address> umElements = new List<BELROBEX.Common.Address>();
            foreach (var element in involvedElements)
            {
                var elementUmList = element.GetUserManagementComponents();
                foreach (var umComp in elementUmList)
                {
                    if (!umElements.Contains(umComp))
                    {
                        umElements.Add(umComp);
                    }
                }
            }
            return umElements;
        }

        #region Implementation of IDisposable

        public bool IsDisposed { get; protected set; }
        /// <summary>
        /// The IsDisposed guard makes a second call do nothing. With disposing = false only the
        /// flag is set. The managed path stops the model deserializer thread, clears the alarm
        /// state, disposes the database, marks the configurator as not started, disposes every
        /// element manager and finally the thread manager.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    StopModelDeserializerThread();

                    wcfCommunicationAlarmState.Clear();


                    if (database != null)
                    {
                        database.Dispose();
                    }

                    started = false;

                    foreach (IWCFElementManager elementManager in elementManagersById.Values)
                    {
                        elementManager.Dispose();
                    }

                    threadManager.Dispose();
                }
                IsDisposed = true;
            }
        }


        public override void Dispose()
        {
            // The public Dispose always takes the managed path.
            Dispose(true);
        }

        #endregion
        #endregion

        #region IManage Implementation
        #region Queries & Notifications

        public override void Subscribe(Address address,
                                    NotificationProfile profile,
                                    Cookie cookie,
                                    out MethodResult result)
        {
            result = MethodResult.OK;

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: Subscribe({0}, {1})", address, profile.ToString());
            Stopwatch watch = Stopwatch.StartNew();
            // Subscribe, Unsubscribe and every property method below lock the whole instance, so
            // calls into the model run one at a time.
            lock (this)
            {
                try
                {
                    List<IElementNc> subjectList = new List<IElementNc>();
                    // For AllNodesAddress the handler-wide subscription is changed first, and then
                    // each node in NodeList is subscribed on its own. Any other address subscribes
                    // the single element found at it.
                    if (address.AddressType == AddressType.AllNodesAddress)
                    {
                        result = MethodResult.OK;
                        notificationHandler.ChangeSubscription(profile, SubscriptionType.Subscribe);

                        foreach (Node node in NodeList)
                        {
                            subjectList.Add(node);
                        }
                    }
                    else
                    {
                        IElementNc subject = this.FindElement<IElementNc>(address);
                        if (subject == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                        }
                        else
                        {
                            subjectList.Add(subject);
                        }
                    }

                    // The loop stops at the first subject that fails and adds subscriptionError.
                    // Subjects handled before that one stay subscribed. If the element was not
                    // found, the list is empty and the elementNotFound error stands alone.
                    foreach (IElementNc subject in subjectList)
                    {
                        subject.ChangeSubscriptionNC(profile, SubscriptionType.Subscribe, ref result);
                        if (!result.Success)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.subscriptionError));
                            break;
                        }
                    }
                }
                catch (Exception e)
                {
                    // Exceptions are turned into an unknownException error carrying the exception
                    // text, so callers across the service boundary get a MethodResult instead of a
                    // fault.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }
            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: Subscribe({0}, {1}): result = {2} ({3} ms)", address, profile.ToString(), result, watch.ElapsedMilliseconds);
        }

        public override void Unsubscribe(Address address,
                                    NotificationProfile profile,
                                    Cookie cookie,
                                    out MethodResult result)
        {
            result = MethodResult.OK;

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: Unsubscribe({0}, {1})", address, profile.ToString());
            Stopwatch watch = Stopwatch.StartNew();
            lock (this)
            {
                try
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.subscriptionError));

                    // Unlike Subscribe, AllNodesAddress here only changes the handler-wide
                    // subscription and does not visit each node.
                    if (address.AddressType == AddressType.AllNodesAddress)
                    {
                        result = MethodResult.OK;
                        notificationHandler.ChangeSubscription(profile, SubscriptionType.Unsubscribe);
                    }
                    // Get Element
                    else
                    {
                        IElementNc subject = this.FindElement<IElementNc>(address);
                        if (subject == null)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                        }
                        else
                        {
                            subject.ChangeSubscriptionNC(profile, SubscriptionType.Unsubscribe, ref result);
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }
            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: Unsubscribe({0}, {1}): result = {2} ({3} ms)", address, profile.ToString(), result, watch.ElapsedMilliseconds);
        }

        #endregion
        #region Property handling

        public override PropertyData GetPropertyValue(BELROBEX.Common.Address address, string name, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetPropertyValue({0}, {1})", address, name);
            Stopwatch watch = Stopwatch.StartNew();

            PropertyData foundProperty = null;
            lock (this)
            {
                try
                {
                    // Root addresses are served from the network-wide properties without any
                    // element lookup.
                    if (address.AddressType == AddressType.RootAddress)
                    {
                        foundProperty = GetNetworkWideProperty(name);
                    }
                    else
                    {
                        // Get Element
                        IElementNc element = this.FindElement<IElementNc>(address);
                        if (element == null && address.AddressType != AddressType.RootAddress)
                        {
                            result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                        }
                        else if (element != null)
                        {
                            foundProperty = element.GetPropertyData(name, ref result);
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }
            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetPropertyValue({0}, {1}): result = {2} (time in method: {3} ms)", address, name, result, watch.ElapsedMilliseconds);
            // Returns null when the element is not found or an exception is thrown. Callers must
            // check result.
            return foundProperty;
        }

        /// <summary>
        /// Requests the value of NC properties.
        /// </summary>
        /// <param name="address">Address of the Element</param>
        /// <param name="propertyNames">names of the Property</param>
        /// <param name="cookie"> BELROBEX.Common.Cookie holding the session id may be null</param>
        /// <param name="result">BELROBEX.Common.MethodResult holding additional information on the return value</param>
        ///<returns>value of the PropertyCollection is only filled with Manage-known property names</returns>
        public override List<PropertyData> GetPropertyValues(BELROBEX.Common.Address address, ICollection<string> propertyNames, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetPropertyValue({0}, {1})", address, propertyNames);
            Stopwatch watch = Stopwatch.StartNew();
            // The list starts empty, so this overload returns an empty list, not null, when the
            // element is missing or an exception is thrown.
            List<PropertyData> properties = new List<PropertyData>();
            lock (this)
            {
                try
                {
                    // Get Element
                    IElementNc element = this.FindElement<IElementNc>(address);



                    if (element == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                    }
                    else
                    {
                        properties = element.GetPropertyData(propertyNames, ref result);
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }
            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetPropertyValue({0}, {1}): result = {2} (time in method: {3} ms)", address, propertyNames, result, watch.ElapsedMilliseconds);
            return properties;
        }

        /// <summary>
        /// Requests the value of INSS-known properties.
        /// </summary>
        /// <param name="address">Address of the Element</param>
        /// <param name="propertyIdentifiers">identifiers of the Property</param>
        /// <param name="cookie"> BELROBEX.Common.Cookie holding the session id may be null</param>
        /// <param name="result">BELROBEX.Common.MethodResult holding additional information on the return value</param>
        /// <returns>value of the PropertyCollection</returns>
        public override List<PropertyData> GetPropertyValues(BELROBEX.Common.Address address, ICollection<PropertyIdentifier> propertyIdentifiers, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Debug, "NC: GetPropertyValues({0}, {1})", address, ((System.Collections.ICollection)propertyIdentifiers).ToCommaSeparatedString());
            Stopwatch watch = Stopwatch.StartNew();

            List<PropertyData> properties = new List<PropertyData>();
            lock (this)
            {
                try
                {
                    // Only identifiers with a null or empty TableName are passed on, and others
                    // are dropped silently. Example: ("", "Speed") and ("T1", "X") give only
                    // "Speed", so fewer properties can come back than were asked for.
                    List<string> propNames = new List<string>();
                    foreach (PropertyIdentifier propID in propertyIdentifiers)
                    {
                        if (string.IsNullOrEmpty(propID.TableName))
                        {
                            propNames.Add(propID.PropertyName);
                        }
                    }

                    // Get Element
                    IElementNc element = this.FindElement<IElementNc>(address);



                    if (element == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                    }
                    else
                    {
                        properties = element.GetPropertyData(propNames, ref result);
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
            }
            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: GetPropertyValues({0}, {1}): result = {2} (time in method: {3} ms)", address, propertyIdentifiers, result, watch.ElapsedMilliseconds);
            return properties;
        }

        public override void SetPropertyValue(Address address, string propertyName, string propertyValue, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            // Log start of call
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: SetPropertyValue({0}, {1}", address, propertyValue);
            Stopwatch watch = Stopwatch.StartNew();

            // variable to record case where a configuration change has happened.
            bool configurationChanged = false;

            // Log to file, serialized using NetDataContractSerializer
            lock (Log2File.Locker)
            {
                try
                {
                    var o = new SetPropertyValueForScriptingDto();
                    o.Address = address;
                    o.PropertyName = propertyName;
                    o.PropertyValue = propertyValue;

                    var objectToSerialize = o as object;
                    // NetDataContractSerializer writes the .NET type information into the XML, so
                    // the file can be read back into a SetPropertyValueForScriptingDto.
                    var serializer = new System.Runtime.Serialization.NetDataContractSerializer();
                    string xmlstring = Common.Serialization.GetXMLSerializedValue(objectToSerialize, serializer);

                    Log2File.Write2FileWithTimestamp("NCSetPropertyValueForScripting", xmlstring, XtranTracingPath, NetworkConfigurator.WizardStepsDirectory, ".wdxml");
                }
                catch (Exception e)
                {
                    Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "SetPropertyValue exception writing wdxml file : {0}", e.ToString());
                }
            }

            lock (this)
            {
                try
                {
                    // Get Element
                    IElementNc element = this.FindElement<IElementNc>(address);


                    if (element == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, address));
                    }
                    else
                    {
                        // Resets result to OK once the element is found, before the rights check
                        // adds any errors.
                        result = MethodResult.OK;
                    }

                    if (result.Success)
                    {
                        // Check user rights
                        CheckUserRights(cookie, element, ref result);
                    }

                    if (result.Success)
                    {
                        // The id is kept in the deleteTransactionId field. If an earlier step
                        // failed, the field keeps the -1 that the finally block left from the
                        // previous call, so CloseDatabaseTransaction skips database work.
                        deleteTransactionId = CreateDatabaseTransaction(ref result);
                    }

                    // Set data
                    if (result.Success)
                    {
                        element.SetPropertyData(propertyName, propertyValue, ref result);
                    }

                    // Store changes in config DB
                    if (result.Success)
                    {
                        // The element is serialized inside the transaction just opened, so it is
                        // committed or rolled back together with everything else the call did.
                        element.Serialize(database, deleteTransactionId, ref result);
                    }

                    // On success update the network state
                    if (result.Success)
                    {
                        configurationChanged = true;
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                }
                finally
                {
                    // The same configurationChanged flag decides both the database commit and
                    // whether notifications are delivered, so a failure in any step before
                    // Serialize gives a rollback and discarded callbacks. deleteTransactionId is
                    // reset afterwards so the next call starts with no transaction.
                    CloseDatabaseTransaction(deleteTransactionId, configurationChanged, ref result); // commit changes if the property was set successfully

                    EndNotifications(commit: configurationChanged);
                    deleteTransactionId = -1;
                }
            }

            watch.Stop();
            Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Information, "NC: SetPropertyValue({0}, {1}): result = {2} (time in method: {3} ms)", address, propertyValue, result, watch.ElapsedMilliseconds);
        }

        /// <summary>
        /// Unlike the other getters, this method writes no log and takes no time. It returns ""
        /// when the element is missing, when the read fails, or when an exception is thrown, so
        /// callers must check result to tell an empty value from a failure.
        /// </summary>
        public override string GetPropertyValueAsString(Address networkAddress, string propertyName, Cookie cookie, out MethodResult result)
        {
            result = MethodResult.OK;

            lock (this)
            {
                try
                {
                    // Get Element
                    IElementNc element = this.FindElement<IElementNc>(networkAddress);



                    if (element == null)
                    {
                        result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, networkAddress));
                    }
                    else
                    {
                        string resultValue = element.GetPropertyDataAsString(propertyName, ref result);
                        if (result.Success)
                        {
                            return resultValue;
                        }
                    }
                }
                catch (Exception e)
                {
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.unknownException, e.ToString()));
                    return "";
                }
            }
            return "";
        }


        public override void SetPropertyValue(Address address, List<PropertyData> data, Cookie cookie, out MethodResult result)
        {
            // Forwards to the overload that takes an extra bool, passing false.
            SetPropertyValue(address, data, cookie, false, out result);
        }

        #endregion

        #endregion
    }
}
