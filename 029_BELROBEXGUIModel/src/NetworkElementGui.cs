/*
 * Wraps a server-side network element for the GUI. It exposes view-model properties, keeps
 * GUI-only state such as property tables, group dependencies and a log-file flag, and applies
 * configured and measured property values fetched from the element manager. Values arrive through
 * background workers (ProcessElementProperties, ProcessMeasuredElementProperties) or direct WCF
 * calls (UserDescription, GetFilledViewPropertyTable). They are matched to property objects by
 * table, row and name through GetProperty. In debug mode, names with no matching property get
 * placeholder properties in an expert group. When the first view-model subscriber arrives, the
 * element subscribes to measured changes on the server, and it unsubscribes when the last one
 * leaves. Equality rests on a GUID created per instance.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;
using System.Reflection;

/*This is the GUI wrapper for Model element. GUI model allow's the GUI to store stuff to which the server has no access
  and to have its own model representation.*/
namespace BELROBEX.GUIModel
{
    public abstract class NetworkElementGui : NetworkElement, IModelElement, IElement
    {
        /// <summary>
        /// Carries the element whose property load finished; BwGetBothPropertyValues_BwDoneEvent
        /// passes one to ProcessPropertiesDoneEvent handlers.
        /// </summary>
        public class ProcessPropertiesEventArgs : EventArgs
        {
            private NetworkElement element;
            public NetworkElement Element
            {
                get { return element; }
            }

            public ProcessPropertiesEventArgs(NetworkElement element)
            {
                this.element = element;
            }
        }

        /// <summary>
        /// Random GUID set in both constructors; it is the only input to Equals and GetHashCode, so
        /// two wrappers for the same address are never equal.
        /// </summary>
        private string uuidKey;
        private bool hasLogFileToDownload;
        /// <summary>
        /// Property tables keyed by table name; AddPropertyTable uses Dictionary.Add, so adding a
        /// second table with the same name throws ArgumentException.
        /// </summary>
        private Dictionary<string, PropertyTable> propertyTables = new Dictionary<string, PropertyTable>();
        /// <summary>
        /// View-model subscribers; its FirstSubscriberAddedEvent and NoSubscribersLeftEvent are
        /// wired in the constructors to the server subscribe and unsubscribe workers.
        /// </summary>
        private SubscriptionKeeper<IViewModelUpdate> propertyChangeSubscription = new SubscriptionKeeper<IViewModelUpdate>();

        /// <summary>
        /// Raised at the end of BwGetBothPropertyValues_BwDoneEvent whether or not the fetch
        /// succeeded, so listeners cannot treat it as proof of success.
        /// </summary>
        public event EventHandler ProcessPropertiesDoneEvent;
        /// <summary>
        /// Raised by OnGetChildrenDone, either directly or through BW_GetChildrenDone.
        /// </summary>
        public event EventHandler GetChildrenDone;

        #region element viewmodel properties

        public bool HasLogFileToDownload { get { return hasLogFileToDownload; } }

        // General properties
        public string ElementType { get; set; }

        public bool ElementEnabled { get; set; }
        public bool ElementChildrenLoaded { get; set; }
        public EnumLedStatus ElementStatus { get; set; }
        public EnumNdacServerId NdacServerId { get; set; }
        public EnumLedStatus ElementAlarmStatus { get; set; }

        /// <summary>
        /// Each of these address-based getters calls GetElementAddress again on every access rather
        /// than caching an address.
        /// </summary>
        public int ElementId
        {
            get { return ElementAddress.Id; }
        }

        public int ElementDatabaseId
        {
            get { return DatabaseId; }
        }

        public int ElementNumber
        {
            get { return ElementAddress.Number; }
        }

        public Address ElementAddress
        {
            get { return GetElementAddress(); }
        }

        /// <summary>
        /// The setter casts with 'as', so a value that is not an INetworkElement sets the base
        /// parent to null instead of throwing.
        /// </summary>
        public IModelElement ElementParent
        {
            get { return base.Parent as IModelElement; }
            set { base.Parent = value as INetworkElement; }
        }

        /// <summary>
        /// Always returns a new empty collection, so callers see no contained elements at this
        /// level.
        /// </summary>
        public ThreadsafeDictionary<Address, IElement> GetContainingElements()
        {
            return new ThreadsafeDictionary<Address, IElement>();
        }

        public List<IElement> GetContainingElementsAsList()
        {
            return new List<IElement>();
        }

        //Parent is of type IElement and defined in NetworkElement
        public new IElement Parent
        {
            get { return base.Parent as IElement; }
        }

        /// <summary>
        /// The getter formats the full address; GetElementName and GetShortName build on this
        /// string.
        /// </summary>
        public string ElementAddressName
        {
            get
            {
                return ElementAddress.ToString();
            }
            set
            {
                // Only the Name part of the parsed address is applied through SetName, and the
                // result of SetName is not checked afterwards.
                MethodResult result = MethodResult.OK;
                Address addr = Address.FromString(value);
                this.SetName(addr.Name, ref result);
            }
        }

        public string ElementShortName
        {
            get
            {
                return GetShortName();
            }
        }

        /// <summary>
        /// Returns the EMId of the nearest ancestor-or-self whose address is a card address, if
        /// that element is a ConfiguredNode; otherwise -1, which is also returned when the walk
        /// runs out of parents.
        /// </summary>
        public int ElementManagerId
        {
            get
            {
                NetworkElementGui elm = this;
                // Search up untill card -> get parent node -> onfigurednode
                while (elm != null && elm.ElementAddress.AddressType != AddressType.CardAddress)
                    elm = elm.GetParent<NetworkElementGui>();
                // Reached with elm null when no card address was found on the way up, or with a
                // card that is not a ConfiguredNode; both give -1.
                if (elm != null && elm is ConfiguredNode)
                    return (elm as ConfiguredNode).EMId;

                return -1;
            }
        }

        public string ElementExtraContent { get; set; }


        /// <summary>
        /// True only for an unconfigured element whose address cannot be resolved in the configured
        /// root; configured elements are never promotable.
        /// </summary>
        public bool IsPromotable
        {
            get
            {
                if (!IsConfigured)
                {
                    MethodResult result = new MethodResult();
                    // The lookup is used only for its result code; the element it returns is
                    // discarded.
                    Statics.ItsIModel.ConfiguredRoot.GetElement<INetworkElement>(GetElementAddress(), ref result);
                    // if node is unconfigured and not in measured root then, the "foreign" card may become configured so we should give the option to promote
                    if (!result.Success)
                        return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Nothing to promote here; element types that can be promoted override this.
        /// </summary>
        public virtual void Promote(ref MethodResult result)
        {
        }

        /// <summary>
        /// Defaults for the element family and counters; derived types override them.
        /// </summary>
        public virtual bool HasQosCounters { get { return true; } }
        public virtual bool HasCpuQosCounters { get { return false; } }

        /// <summary>
        /// Elements start as configured; IsPromotable only does its lookup after this is set to
        /// false.
        /// </summary>
        private bool isConfigured = true;
        public bool IsConfigured
        {
            get { return isConfigured; }
            set { isConfigured = value; }
        }

        public bool IsExternalElement
        {
            get { return false; }
        }

        /// <summary>
        /// Defaults to XTran; derived types override it to report another family.
        /// </summary>
        public virtual ElementFamilyType ElementFamilyType
        {
            get { return ElementFamilyType.XTran; }
        }

        /// <summary>
        /// The cached measured PortInfo value comes first. Only when it is null or empty does the
        /// getter make a synchronous call to the element manager found through ElementManagerId.
        /// With no manager client, data stays null and the empty cached value is returned.
        /// </summary>
        public string UserDescription
        {
            get
            {
                // cached version:
                var portInfo = GetPropertyValue<string>("PortInfo", Selection.Measured);
                string result =  portInfo.Value;
                if (string.IsNullOrEmpty(result))
                {
                    // when the user descrtiption is empty, fall back to server value.
                    MethodResult tempResult = MethodResult.OK;
                    IEM_WCF_Client emControl = Statics.ItsIModel.GetElementManagerWCF(ElementManagerId);
                    PropertyIdentifier propname = new PropertyIdentifier();
                    propname.PropertyName = "PortInfo";
                    PropertyData data = emControl != null ? emControl.GetPropertyValue(ElementAddress, propname, Selection.Measured, Statics.UserCookie, out tempResult) : null;
                    // tempResult starts as OK, so this check depends on data being non-null and
                    // valid rather than on whether a call was made.
                    if (tempResult.Success && data != null && !data.ValueNotValid)
                        result = data.GetValue().ToString();
                }
                return result;
            }
        }

        /// <summary>
        /// With propertyNames null, all properties are returned; otherwise only those whose Name is
        /// in the list. Names with no matching property are silently skipped.
        /// </summary>
        public List<IProperty> GetProperties(List<String> propertyNames)
        {
            List<IProperty> allProperties = this.PropertyContainerImpl.Properties;
            // In debug mode, unknown properties that the model has registered for this ElementType
            // are merged into the element's container before filtering. They then stay on the
            // element for later calls.
            if (Statics.ItsIModel.AppDebugEnabled)
            {
                List<IPropertyGui> allUnknownProperties = Statics.ItsIModel.GetUnknownPropertiesForType(this, ElementType);
                foreach (IPropertyGui property in allUnknownProperties)
                {
                    if (!allProperties.Contains((IProperty)property))
                    {
                        PropertyContainerImpl.AddProperty((IProperty)property);
                        allProperties.Add((IProperty)property);
                    }
                }
            }
            List<IProperty> result = new List<IProperty>();
            foreach (IProperty property in allProperties)
            {
                if (propertyNames != null)
                {
                    if (propertyNames.Contains(property.Name))
                        result.Add(property);
                }
                else
                    result.Add(property);
            }
            return result;
        }

        #endregion

        #region Self defining data

        /// <summary>
        /// GUI-only list of group dependencies; the getter returns the live list, so callers change
        /// it in place.
        /// </summary>
        private List<IPropertyGroupDependency> groupDependencies = new List<IPropertyGroupDependency>();
        public List<IPropertyGroupDependency> GroupDependencies
        {
            get { return groupDependencies; }
        }

        #endregion

        #region Constructor

        /// <summary>
        /// Copies the server type into ElementType and sets default status values. The subscription
        /// handlers are attached here so that the first view-model subscriber triggers a server
        /// subscription.
        /// </summary>
        protected NetworkElementGui(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData)
        {
            ElementType = networkElementData.Type;
            // Init properties
            ElementStatus = EnumLedStatus.Active;
            ElementEnabled = true;
            NdacServerId = EnumNdacServerId.Unknown;
            // Without these two handlers, AddSubscriber and RemoveSubscriber would never reach the
            // server.
            propertyChangeSubscription.FirstSubscriberAddedEvent += PropertyChangeSubscription_FirstSubscriberAddedEvent;
            propertyChangeSubscription.NoSubscribersLeftEvent += PropertyChangeSubscription_NoSubscribersLeftEvent;
            
            // A fresh GUID per instance gives each wrapper its own identity for Equals and
            // GetHashCode.
            uuidKey = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Parameterless variant. It leaves ElementType and NdacServerId unset, unlike the data
        /// constructor.
        /// </summary>
        protected NetworkElementGui()
            : base()
        {
            // Init properties
            ElementStatus = EnumLedStatus.Active;
            ElementEnabled = true;

            uuidKey = Guid.NewGuid().ToString();

            propertyChangeSubscription.FirstSubscriberAddedEvent += PropertyChangeSubscription_FirstSubscriberAddedEvent;
            propertyChangeSubscription.NoSubscribersLeftEvent += PropertyChangeSubscription_NoSubscribersLeftEvent;

        }

        /// <summary>
        /// Guarded by IsDisposed so a second call does nothing. Only managed disposal (disposing
        /// true) disposes each property, casting it to IDisposable before calling the base dispose.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!this.IsDisposed)
            {
                if (disposing)
                {
                    MethodResult result = new MethodResult();

                    //dispose the properties
                    foreach (IProperty property in this.Properties)
                        ((IDisposable)property).Dispose();
                }
                base.Dispose(disposing);
                // Set after base.Dispose so a repeated call skips both the property loop and the
                // base call.
                this.IsDisposed = true;
            }
        }

        #endregion

        #region Element functions

        /// <summary>
        /// Only stores the flag; HasLogFileToDownload reports it back.
        /// </summary>
        public void SetHasDownloadableLogFile(bool hasDownloadableLogFile)
        {
            hasLogFileToDownload = hasDownloadableLogFile;
        }

        /// <summary>
        /// Looks the property up by the table, row and name in propData. Note that GetProperty adds
        /// a missing row to an existing table. Unknown names are ignored here, unlike
        /// ProcessBothPropData.
        /// </summary>
        public void UpdateElementProperty(PropertyData propData, ChangedPropertyType type = ChangedPropertyType.eMeasuredProperty)
        {
            IPropertyGui property = GetProperty(propData.TableName, propData.RowIndex, propData.PropertyName);
            if (property != null)
                property.UpdatePropertyValue(propData, type, true, false);
        }

        /// <summary>
        /// Disposes every property in Properties.
        /// </summary>
        public void ClearElementProperties()
        {
            foreach (IProperty prop in Properties)
                ((IDisposable)prop).Dispose();
        }

        #endregion

        #region Init

        /// <summary>
        /// The two lists are paired by index: item i of configuredPropData and item i of
        /// measuredPropData must describe the same property. A count mismatch, for example 12
        /// configured and 11 measured, logs an error and applies nothing.
        /// </summary>
        public void ProcessBothPropData(List<PropertyData> configuredPropData, List<PropertyData> measuredPropData)
        {
            MethodResult result = MethodResult.OK;
            PropertyData configData;
            PropertyData measData;

            if (configuredPropData.Count != measuredPropData.Count)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ProcessBothPropData number of configured properties {0} is not the same as the number of measured properties {1}.",
                    configuredPropData.Count, measuredPropData.Count);
                return;
            }

            // Lookup uses the configured entry's table, row and name. With three entries where the
            // second is unknown, entries 1 and 3 get both values and entry 2 goes to
            // ProcessUnknowProperty only in debug mode.
            for (int i=0; i < configuredPropData.Count; i++)
            { 
                // just take one of the combinations of table+ row + name to search for the property ( they are all the same)
                // in the properties list from the NeGui class
                IPropertyGui property = GetProperty(configuredPropData[i].TableName, configuredPropData[i].RowIndex, configuredPropData[i].PropertyName);
                if (property != null)
                {
                    configData = configuredPropData[i];
                    measData = measuredPropData[i];
                    ProcessPropertyBothValues(property, configData, measData, out result);
                }
                else
                {
                    // only report the error if debug is enabled
                    if (Statics.ItsIModel.AppDebugEnabled)
                        ProcessUnknowProperty(configuredPropData[i], measuredPropData[i]);
                }
            }
        }

        /// <summary>
        /// Applies configured values only; unknown names are passed to ProcessUnknowProperty with
        /// no measured data in debug mode.
        /// </summary>
        public void ProcessconfiguredPropData(List<PropertyData> configuredPropData)
        {
            MethodResult result = MethodResult.OK;
            foreach (PropertyData data in configuredPropData)
            {
                // just take one of the combinations of table+ row + name to search for the property ( they are all the same)
                // in the properties list from the NeGui class
                IPropertyGui property = GetProperty(data.TableName, data.RowIndex, data.PropertyName);
                if (property != null)
                    property.UpdatePropertyValue(data, ChangedPropertyType.eConfiguredProperty, false, false);
                else
                {
                    // only report the error if debug is enabled
                    if (Statics.ItsIModel.AppDebugEnabled)
                        ProcessUnknowProperty(data, null);
                }
            }
        }

        /// <summary>
        /// A null list is ignored. Unknown names are dropped silently, with no debug handling.
        /// isDirty is forwarded unchanged to each property update.
        /// </summary>
        public void ProcessMeasuredPropData(List<PropertyData> measuredPropData, bool isDirty, bool ignoreTableSetting = false)
        {
            // Only set the measured values
            if (measuredPropData != null)
            {
                foreach (PropertyData data in measuredPropData)
                {
                    IPropertyGui property = null;
                    // With ignoreTableSetting, table and row are ignored and the property is
                    // looked up by name alone.
                    if (ignoreTableSetting)
                    {
                        property = GetProperty("", "", data.PropertyName);
                    }
                    else
                    {
                        property = GetProperty(data.TableName, data.RowIndex, data.PropertyName);
                    }

                    if (property == null)
                    {
                        // It should be enough to do GetProperty(...), but NtpPeers are put in a table 
                        // without a rowIndex for some reason
                        property = GetProperty("", "", data.PropertyName);
                    }
                    if (property != null)
                        property.UpdatePropertyValue(data, ChangedPropertyType.eMeasuredProperty, false, isDirty);
                }
            }
        }

        /// <summary>
        /// Returns at once; the values are applied later on the worker's done event.
        /// </summary>
        public void ProcessMeasuredElementProperties(List<PropertyIdentifier> propIdList)
        {
            MethodResult result = MethodResult.OK;
            List<PropertyData> measuredPropData = new List<PropertyData>();

            // The worker is built with Selection.Measured and its results are applied as
            // measured values in the done handler below.
            BWGetPropertyValues getMeasuredPropertyValuesBW = new BWGetPropertyValues(propIdList, this, Selection.Measured, Statics.UserCookie, false);
            getMeasuredPropertyValuesBW.BwDoneEvent += BwGetMeasuredPropertyValues_BwDoneEvent;
            getMeasuredPropertyValuesBW.RunWorkerAsync();           
        }

        private void BwGetMeasuredPropertyValues_BwDoneEvent(object sender, EventArgs e)
        {
            // Done events carrying some other EventArgs type are ignored.
            var data = e as PropertyDataEventArgs;
            // Non-null data is passed to ProcessMeasuredPropData with its IsDirty flag, honouring
            // table settings.
            if (data != null && data.PropData != null)
                this.ProcessMeasuredPropData(data.PropData, data.IsDirty, false);
        }

        /// <summary>
        /// Here we will search for all the L3 cards this card is serving.
        /// </summary>
        public virtual List<string> GetL3CardSlots() { return new List<string>(); }

        /// <summary>
        /// Here we will search for all the L3 cards this card is serving.
        /// </summary>
        public virtual List<IElement> GetL3Cards() { return new List<IElement>(); }

        /// <summary>
        /// Fetches configured and measured values in the background.
        /// BwGetBothPropertyValues_BwDoneEvent applies them and then raises
        /// ProcessPropertiesDoneEvent.
        /// </summary>
        public void ProcessElementProperties(List<PropertyIdentifier> propIdList, Selection selection = Selection.Measured)
        {
            MethodResult result = MethodResult.OK;
            BWGetBothPropertyValues boardgetPropertyValuesBW = new BWGetBothPropertyValues(propIdList, this, selection, Statics.UserCookie);
            boardgetPropertyValuesBW.BwDoneEvent += BwGetBothPropertyValues_BwDoneEvent;
            boardgetPropertyValuesBW.RunWorkerAsync();
        }

        /// <summary>
        /// Values are applied only when both lists arrived; otherwise an error is logged. In every
        /// case ProcessPropertiesDoneEvent fires afterwards.
        /// </summary>
        private void BwGetBothPropertyValues_BwDoneEvent(object sender, EventArgs e)
        {
            var data = e as BothPropertyDataEventArgs;
            if (data != null)
            {
                if (data.MeasuredPropData != null && data.ConfiguredPropData != null)
                    this.ProcessBothPropData(data.ConfiguredPropData, data.MeasuredPropData);
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ERROR: GetBothPropertyValues call from EM failed, measured data or configured data is null");
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ERROR: GetBothPropertyValues call from EM failed args null");
            }

            ProcessPropertiesDoneEvent?.Invoke(this, new ProcessPropertiesEventArgs(this));
        }

        /// <summary>
        /// Configured-only counterpart of the measured handler; it applies data through
        /// ProcessconfiguredPropData and logs when the args or data are null.
        /// </summary>
        private void BwGetConfiguredPropertyValues_BwDoneEvent(object sender, EventArgs e)
        {
            var data = e as PropertyDataEventArgs;
            if (data != null)
            {
                if (data.PropData != null)
                {
                    ProcessconfiguredPropData(data.PropData);
                }
                else
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ERROR: GetConfiguredPropertyValues call from EM failed, data is null");
                }
            }
            else
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ERROR: GetConfiguredPropertyValues call from EM failed args null");
            }

        }

        /// <summary>
        /// Writes both values into the property's typed value holders and then calls
        /// UpdatePropertyValue for each. The casts to GenericPropertyData&lt;T&gt; assume the
        /// server data has the same T as the property's ValueType.
        /// </summary>
        private void ProcessPropertyBothValues(IPropertyGui guiProp, PropertyData configuredPropData, PropertyData measuredPropData, out MethodResult result)
        {
            try
            {
                // A ValueType other than int, uint, ulong, string or bool skips the typed writes
                // and gets only the two UpdatePropertyValue calls.
                result = MethodResult.OK;

                // add the property to the IPropertyImplementationGUI, there is no other way
                if (guiProp.ValueType == typeof(int))
                {
                    guiProp.GetConfiguredValue<int>().Set(new NullableValue<int>(((GenericPropertyData<int>)configuredPropData).Value, false), ref result);
                    guiProp.GetMeasuredValue<int>().Set(new NullableValue<int>(((GenericPropertyData<int>)measuredPropData).Value, false), ref result);
                }
                else if (guiProp.ValueType == typeof(uint))
                {
                    guiProp.GetConfiguredValue<uint>().Set(new NullableValue<uint>(((GenericPropertyData<uint>)configuredPropData).Value, false), ref result);
                    guiProp.GetMeasuredValue<uint>().Set(new NullableValue<uint>(((GenericPropertyData<uint>)measuredPropData).Value, false), ref result);
                }
                else if (guiProp.ValueType == typeof(ulong))
                {
                    guiProp.GetConfiguredValue<ulong>().Set(new NullableValue<ulong>(((GenericPropertyData<ulong>)configuredPropData).Value, false), ref result);
                    guiProp.GetMeasuredValue<ulong>().Set(new NullableValue<ulong>(((GenericPropertyData<ulong>)measuredPropData).Value, false), ref result);
                }
                else if (guiProp.ValueType == typeof(string))
                {
                    // For strings, a null value leaves that holder untouched, so a previous
                    // configured or measured value stays.
                    if (((GenericPropertyData<string>)configuredPropData).Value != null)
                        guiProp.GetConfiguredValue<string>().Set(new NullableValue<string>(((GenericPropertyData<string>)configuredPropData).Value, false), ref result);

                    if (((GenericPropertyData<string>)measuredPropData).Value != null)
                        guiProp.GetMeasuredValue<string>().Set(new NullableValue<string>(((GenericPropertyData<string>)measuredPropData).Value, false), ref result);
                }
                else if (guiProp.ValueType == typeof(bool))
                {
                    guiProp.GetConfiguredValue<bool>().Set(new NullableValue<bool>(((GenericPropertyData<bool>)configuredPropData).Value, false), ref result);
                    guiProp.GetMeasuredValue<bool>().Set(new NullableValue<bool>(((GenericPropertyData<bool>)measuredPropData).Value, false), ref result);
                }
                // and reset everything after its done
                guiProp.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty, false, false);
                guiProp.UpdatePropertyValue(measuredPropData, ChangedPropertyType.eMeasuredProperty, false, false);
            }
            catch (Exception ex)
            {
                // A failed cast or update is logged with the property name, and result is still
                // set to OK.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ERROR: ProcessPropertyBothValues for property {0} failed, exception {1}", guiProp.Name, ex.Message);
                result = MethodResult.OK;
            }
        }

        // This functions adds all the properties who have the gui type enable or disable
        public List<PropertyIdentifier> GetTreeViewPropertyIds()
        {
            // Collects identifiers for properties that belong to an expander group
            // (GetGroupExpander not -1). The network definition is used as the identifier's name.
            List<PropertyIdentifier> propIdList = new List<PropertyIdentifier>();

            //check on all the uiproperties (IProperties)
            foreach (IPropertyGui prop in this.PropertyContainerImpl.Properties)
            {
                //check the gui type
                if (prop.GetGroupExpander() != -1)
                {
                    PropertyIdentifier id = new PropertyIdentifier(prop.TableName, prop.GetNetworkDefinition(), prop.TableRow);
                    propIdList.Add(id);
                }
            }

            return propIdList;
        }

        /// <summary>
        /// First match wins, compared by exact runtime type of either the property or its
        /// implementation; subclasses of type do not match. Returns null if nothing matches.
        /// </summary>
        public IPropertyGui FindPropertyOfType(Type type)
        {
            foreach (IPropertyGui propertyGui in this.PropertyContainerImpl.Properties)
            {
                if (propertyGui.GetType() == type || propertyGui.PropertyImplementationGUI.GetType() == type)
                    return propertyGui;
            }
            return null;
        }

        /// <summary>
        /// Reached only in debug mode. It first reuses a property the model already knows for this
        /// ElementType. Otherwise it asks the model to inspect the name and builds a placeholder of
        /// the reported type in the expert group. When inspection fails, nothing is added.
        /// </summary>
        private void ProcessUnknowProperty(PropertyData configuredPropData, PropertyData measuredPropData)
        {
            MethodResult result = MethodResult.OK;
            // The expert group is created for this runtime type with order 99 the first time it is
            // missing; later calls find it and skip creation.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Reported property '{0}' for {1} not found ", configuredPropData.PropertyName, this.ElementAddress);

            // check if there is an expert unknown properties group
            // if not make one
            if (Statics.ItsIModel.GetExpanderGroup(GetType(), Model.GROUP_EXPERT_KEY) == -1)
                Statics.ItsIModel.AddExpanderGroup(GetType(), 99, Model.GROUP_EXPERT_KEY, Model.GROUP_EXPERT_KEY, true, true, true);

            // first look if the property is added to the model, only then add to the node properties
            IPropertyGui property = Statics.ItsIModel.ScanForUnknowPropertyPerType(this, ElementType, configuredPropData.PropertyName);
            // A property found by the model scan is added to this element, then filled with
            // configured data alone or with both values.
            if (property != null)
            {
                AddProperty((IProperty)property);
                if (measuredPropData == null)
                    property.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty, false, false);
                else
                    ProcessPropertyBothValues(property, configuredPropData, measuredPropData, out result);
            }
            else
            {
                // These initial values are overwritten by InspectUnknowProperty's out parameters.
                EmType emType = EmType.eint;
                PropertyType type = PropertyType.DatabaseProperty;
                Dictionary<Int32, String> idNameMapping = new Dictionary<int, string>();
                if (Statics.ItsIModel.InspectUnknowProperty(configuredPropData.PropertyName, this.NdacServerId, out emType, out type, out idNameMapping))
                {
                    // Each branch adds the new placeholder to this element and registers it with
                    // the model for ElementType. It then fills it the same way as the reused case:
                    // configured only when measuredPropData is null, otherwise both values.
                    switch (emType)
                    {
                        // Enum-valued names are held as Int32 placeholders, as are unknown and
                        // unlisted types in the default branch.
                        case EmType.eint:
                        case EmType.eenum:
                            GuiUnknownProperty<Int32> unknownInt32Property = new GuiUnknownProperty<Int32>(this, configuredPropData.PropertyName, this.GetType(), emType, type, Model.GROUP_EXPERT_KEY, idNameMapping);
                            AddProperty(unknownInt32Property);
                            Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, unknownInt32Property);
                            if (measuredPropData == null)
                                unknownInt32Property.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty, false, false);
                            else
                                ProcessPropertyBothValues(unknownInt32Property, configuredPropData, measuredPropData, out result);
                            break;
                        // euintReadEnumWrite shares the UInt32 placeholder with euint.
                        case EmType.euint:
                        case EmType.euintReadEnumWrite:
                            GuiUnknownProperty<UInt32> unknownUInt32Property = new GuiUnknownProperty<UInt32>(this, configuredPropData.PropertyName, this.GetType(), emType, type, Model.GROUP_EXPERT_KEY, idNameMapping);
                            AddProperty(unknownUInt32Property);
                            Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, unknownUInt32Property);
                            if (measuredPropData == null)
                                unknownUInt32Property.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty, false, false);
                            else
                                ProcessPropertyBothValues(unknownUInt32Property, configuredPropData, measuredPropData, out result);
                            break;
                        case EmType.eulong:
                            GuiUnknownProperty<UInt64> unknownUInt64Property = new GuiUnknownProperty<UInt64>(this, configuredPropData.PropertyName, this.GetType(), emType, type, Model.GROUP_EXPERT_KEY, idNameMapping);
                            AddProperty(unknownUInt64Property);
                            Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, unknownUInt64Property);
                            if (measuredPropData == null)
                                unknownUInt64Property.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty, false, false);
                            else
                                ProcessPropertyBothValues(unknownUInt64Property, configuredPropData, measuredPropData, out result);
                            break;
                        case EmType.estring:
                            GuiUnknownProperty<String> unknownStringProperty = new GuiUnknownProperty<String>(this, configuredPropData.PropertyName, this.GetType(), emType, type, Model.GROUP_EXPERT_KEY, idNameMapping);
                            AddProperty(unknownStringProperty);
                            Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, unknownStringProperty);
                            if (measuredPropData == null)
                                unknownStringProperty.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty, false, false);
                            else
                                ProcessPropertyBothValues(unknownStringProperty, configuredPropData, measuredPropData, out result);
                            break;
                        case EmType.eboolean:
                            GuiUnknownProperty<bool> unknownBoolProperty = new GuiUnknownProperty<bool>(this, configuredPropData.PropertyName, this.GetType(), emType, type, Model.GROUP_EXPERT_KEY, idNameMapping);
                            AddProperty(unknownBoolProperty);
                            Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, unknownBoolProperty);
                            if (measuredPropData == null)
                                unknownBoolProperty.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty, false, false);
                            else
                                ProcessPropertyBothValues(unknownBoolProperty, configuredPropData, measuredPropData, out result);
                            break;
                        case EmType.eunknown:
                        default:
                            property = new GuiUnknownProperty<Int32>(this, configuredPropData.PropertyName, this.GetType(), emType, type, Model.GROUP_EXPERT_KEY, idNameMapping);
                            AddProperty((IProperty)property);
                            Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, property);
                            if (measuredPropData == null)
                                property.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty, false, false);
                            else
                                ProcessPropertyBothValues(property, configuredPropData, measuredPropData, out result);
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Both methods are empty and have no effect when called.
        /// </summary>
        public void ProcessNetworkMonitorState()
        {
        }

        public void AddChildsAsync()
        {
        }

        /// <summary>
        /// Forwards a worker completion to OnGetChildrenDone.
        /// </summary>
        private void BW_GetChildrenDone(object sender, EventArgs e)
        {
            OnGetChildrenDone();
        }

        /// <summary>
        /// Raises GetChildrenDone with empty args when it has subscribers.
        /// </summary>
        public void OnGetChildrenDone()
        {
            if (GetChildrenDone != null)
                GetChildrenDone(this, EventArgs.Empty);
        }

        #endregion

        #region Other functions

        /// <summary>
        /// Finds the child as NetworkElementGui and returns null when it is not of type T.
        /// </summary>
        public T GetGuiModelChildById<T>(int id, ref MethodResult result) where T : class, IModelElement
        {
            return GetChildById<NetworkElementGui>(id, ref result) as T;
        }

        /// <summary>
        /// Uses propertyDefinitions when given, otherwise the model's monitoring definitions for
        /// counterType. Each property found is switched to the MonitoringChart GUI type. If none
        /// are found, an untabled lookup is retried before adding propertyNotFound to result.
        /// </summary>
        public virtual List<IPropertyGui> GetCounterProperties(EnumCounterType counterType, out MethodResult result, List<string> propertyDefinitions = null, string tableName = "", string rowIndex = "")
        {
            var properties = new List<IPropertyGui>();
            List<string> allProps = new List<string>();
            result = MethodResult.OK;

            if (propertyDefinitions != null)
            {
                allProps = propertyDefinitions;
            } else
            {
                allProps = Statics.ItsIModel.GetMonitoringPropertyDefinitions(counterType);
            }

            foreach (string propName in allProps)
            {
                IPropertyGui prop = this.GetProperty(tableName, rowIndex, propName);

                if (prop != null)
                {
                    // With a non-empty tableName, the found property's TableName and TableRow are
                    // overwritten with the requested values.
                    if (!string.IsNullOrEmpty(tableName))
                    {
                        prop.TableName = tableName;
                        prop.TableRow = rowIndex;
                    }

                    prop.PropertyImplementationGUI.SetGuiType(IPropertyImplementationGUI.EGuiType.MonitoringChart);
                    properties.Add(prop);
                }
            }

            // Fallback pass. Since the table name is empty, GetProperty ignores the "-1" row and
            // looks up by name alone.
            if (properties.Count == 0)
            {
                foreach (string propName in allProps)
                {
                    IPropertyGui prop = this.GetProperty("", "-1", propName);

                    if (prop != null)
                    {
                        if (!string.IsNullOrEmpty(tableName))
                        {
                            prop.TableName = tableName;
                            prop.TableRow = rowIndex;
                        }

                        prop.PropertyImplementationGUI.SetGuiType(IPropertyImplementationGUI.EGuiType.MonitoringChart);
                        properties.Add(prop);
                    }
                }
            }

            if (properties.Count == 0)
                result.AddErrorCode(new GuiMethodResult(GuiErrorCode.propertyNotFound));

            return properties;
        }


        /// <summary>
        /// Empty by default; derived types override it to handle child data.
        /// </summary>
        public virtual void ProcessChildData(NetworkElementData networkElementData, bool informViewModel)
        {

        }

        /// <summary>
        /// Returns null when there is no parent or the parent is not of type T.
        /// </summary>
        public T GetGuiModelParent<T>() where T : class, IModelElement
        {
            return GetParent<NetworkElementGui>() as T;
        }

        public T GetGuiModelChildByName<T>(string name, ref MethodResult result) where T : class, IModelElement
        {
            return GetChildByName<NetworkElementGui>(name, ref result) as T;
        }

        public virtual void SetExtraContent()
        {
        }

        /// <summary>
        /// Returns the last non-empty '/'-separated segment of the address name: "a/b/c" gives "c".
        /// A name made only of slashes, such as "/", is returned whole.
        /// </summary>
        public virtual string GetElementName()
        {
            char[] splitter = new char[1] { '/' };

            string[] temp = ElementAddressName.Split(splitter, StringSplitOptions.RemoveEmptyEntries);

            if (temp.Length == 0)
                return ElementAddressName;
            else
                return temp.Last();
        }

        /// <summary>
        /// Names of up to 9 characters are returned as is. Longer ones are cut to 9 characters plus
        /// "...": "NodeAlphaBeta" (13) gives "NodeAlpha...".
        /// </summary>
        public virtual string GetShortName()
        {
            string tmp = GetElementName();
            if (tmp.Length <= 9)
                return tmp;

            return tmp.Substring(0, 9) + "...";
        }

        public virtual string GetToolTipText()
        {
            return string.Empty;
        }

        /// <summary>
        /// Copies the base children into a new list of IElement; errors are reported through
        /// result.
        /// </summary>
        public List<IElement> GetListChildren(ref MethodResult result)
        {
            List<IElement> list = new List<IElement>();
            foreach (IElement el in GetChildren<INetworkElement>(ref result))
                list.Add(el);
            return list;
        }

        /// <summary>
        /// The 'as' cast passes null to the base method when element is not an INetworkElement; the
        /// same holds for RemoveFromChildren.
        /// </summary>
        public virtual void AddToChildren(IModelElement element, ref MethodResult result)
        {
            base.AddToChildren(element as INetworkElement, ref result);
        }

        public virtual void RemoveFromChildren(IModelElement element, ref MethodResult result)
        {
            base.RemoveFromChildren(element as INetworkElement, ref result);
        }

        #endregion

        #region Other Helper Functions

        /// <summary>
        /// Filters the direct children by address type, ignoring any error from GetListChildren.
        /// </summary>
        public List<IElement> GetAllChildsOfType(AddressType type)
        {
            MethodResult result = MethodResult.OK;
            List<IElement> allChilds = GetListChildren(ref result);
            List<IElement> returnList = new List<IElement>();

            foreach (IElement element in allChilds)
            {
                // The two address types are compared by their names, so two enum values with the
                // same name match.
                if (element.ElementAddress.AddressType.ToString() == type.ToString())
                    returnList.Add(element);
            }

            return returnList;
        }

        #endregion

        #region property tables

        /// <summary>
        /// Keyed by table.TableName; a duplicate name throws, and GetProperty uses this key to
        /// reach the table.
        /// </summary>
        public void AddPropertyTable(PropertyTable table)
        {
            propertyTables.Add(table.TableName, table);
        }

        /// <summary>
        /// Indexer lookup: an unknown name throws KeyNotFoundException. Use the overload with a
        /// MethodResult for a null return instead.
        /// </summary>
        public PropertyTable GetPropertyTable(string tableName)
        {
            return propertyTables[tableName];
        }

        // get a specific property table.
        public PropertyTable GetPropertyTable(string tableName, out MethodResult result)
        {
            // A missing table returns null, adds tableNotFound to result and is logged.
            result = MethodResult.OK;
            if (propertyTables.ContainsKey(tableName))
                return propertyTables[tableName];

            result.AddErrorCode(new EMMethodResult(EMErrorCode.tableNotFound));
            Logging.Write(KnownTracer.GUI, TracingLevel.Error, "GetPropertyTable: Table {0} not found.", tableName);
            return null;
        }

        /// <summary>
        /// Maps table name to view table name, only for tables flagged UsedInTableView.
        /// </summary>
        public Dictionary<string, string> GetViewPropertyTables()
        {
            Dictionary<string, string> viewTables = new Dictionary<string, string>();
            foreach (KeyValuePair<string, PropertyTable> pair in propertyTables)
            {
                if (pair.Value.UsedInTableView)
                    viewTables.Add(pair.Key, pair.Value.ViewTableName);
            }
            return viewTables;
        }

        /// <summary>
        /// Fills a table for a table view. It asks the element manager for the current rows, adds
        /// any row key the local table lacks, and loads both values for all table properties. It
        /// then subscribes to measured changes on them. EmptyViewPropertyTable undoes the
        /// subscription and rows. Without a manager client, the table is returned as is.
        /// </summary>
        public PropertyTable GetFilledViewPropertyTable(string tableName)
        {
            MethodResult result;

            PropertyTable propTable = GetPropertyTable(tableName);
            IEM_WCF_Client emControl = Statics.ItsIModel.GetElementManagerWCF(ElementManagerId);
            List<PropertyData> measuredPropData = new List<PropertyData>();
            List<PropertyData> configuredPropData = new List<PropertyData>();

            if (emControl != null)
            {
                // The table fetch uses a new cookie, while the value fetch and subscription below
                // use Statics.UserCookie.
                Cookie Cookie = new Cookie();
                Cookie.IsTrusted = true;

                DataTable emTable = new DataTable();
                emTable.TableName = tableName;
                DataColumn col = new DataColumn();
                col.ColumnName = "RowIndex";
                col.DataType = typeof(string);
                emTable.Columns.Add(col);
                // The EM fills emTable, whose first column is the string RowIndex column created
                // above.
                emControl.GetPropertyTable(this.GetElementAddress(), tableName, ref emTable, Selection.Measured, Cookie, out result);
                foreach (DataRow row in emTable.Rows)
                {
                    // Only missing row keys are added, so rows already present keep their
                    // properties.
                    if (!propTable.GetRows(ref result).ContainsKey(row[0].ToString()))
                    {
                        propTable.AddToRows(row[0].ToString(), out result);
                    }
                }

                //get all the properties with value and subscribe on changes
                List<PropertyIdentifier> propIds = propTable.GetPropertyIds(ref result);
                // A synchronous fetch; the lists must be index-aligned for ProcessBothPropData.
                emControl.GetBothPropertyValues(this.GetElementAddress(), propIds, out configuredPropData, out measuredPropData, Statics.UserCookie, out result);
                if (measuredPropData != null && configuredPropData != null)
                    ProcessBothPropData(configuredPropData, measuredPropData);
                // Subscribes to measured changes for exactly the property ids loaded above.
                emControl.SubscribeProperties(propIds, this.GetElementAddress(), NotificationProfile.MeasuredPropertyChanges, false, Statics.UserCookie, out result);
            }

            return propTable;
        }

        /// <summary>
        /// Reverses GetFilledViewPropertyTable: it unsubscribes the table's properties from
        /// measured changes, then removes each row from the measured selection. The indexer lookup
        /// throws for an unknown table name.
        /// </summary>
        public void EmptyViewPropertyTable(string tableName)
        {
            MethodResult result = MethodResult.OK;

            // search for a table with name stored in the dictionairiy if it exits remove it.
            PropertyTable propTable = GetPropertyTable(tableName);

            IEM_WCF_Client emControl = Statics.ItsIModel.GetElementManagerWCF(ElementManagerId);
            // The ids are read before any rows are removed, so the unsubscribe covers the same
            // properties the fill subscribed.
            List<PropertyIdentifier> propIds = propTable.GetPropertyIds(ref result);

            if (emControl != null)
                emControl.UnsubscribeProperties(propIds, this.GetElementAddress(), NotificationProfile.MeasuredPropertyChanges, false, Statics.UserCookie, out result);

            if (propTable != null)
            {
                foreach (KeyValuePair<string, PropertyTableRow> pair in propTable.GetRows(ref result))
                {
                    propTable.RemoveFromRows(pair.Key.ToString(), Selection.Measured, out result);
                }
            }
        }

        /// <summary>
        /// A missing table leaves the not-found error in result and adds nothing. Exceptions are
        /// turned into an unknownException error holding the exception text.
        /// </summary>
        public void CreatePropertyTableRow(string tableName, string rowIndex, out MethodResult result)
        {
            result = MethodResult.OK;
            try
            {
                PropertyTable propTable = GetPropertyTable(tableName, out result);
                if (result.Success)
                    propTable.AddToRows(rowIndex, out result);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new EMMethodResult(EMErrorCode.unknownException, ex.ToString()));
            }
        }

        #endregion

        #region GUIModel properties

        /// <summary>
        /// An empty table name looks the property up by name in the element's own container.
        /// Otherwise the named table is used, and a missing table gives null.
        /// </summary>
        public IPropertyGui GetProperty(string tableName, string rowIndex, string name)
        {
            if (tableName == "")
                return GetProperty(name) as IPropertyGui;
            else
            {
                MethodResult result;

                PropertyTable propTable = GetPropertyTable(tableName, out result);
                if (result.Success)
                {
                    // When the row does not yield a property, the row is created and the lookup
                    // repeated, so reading a property can add rows to an existing table.
                    if (!(propTable.GetProperty(rowIndex, name, ref result) is IPropertyGui))
                        propTable.AddToRows(rowIndex, out result);
                
                    return propTable.GetProperty(rowIndex, name, ref result) as IPropertyGui;
                }
                else
                    return null;
            }
        }

        #endregion

        #region Subscribe
        /// <summary>
        /// Runs when the subscription keeper raises its first-subscriber event. It subscribes only
        /// this element, not its branch, for measured property changes in a background worker.
        /// </summary>
        private void PropertyChangeSubscription_FirstSubscriberAddedEvent()
        {
            //we are not allowed to subscribe the whole branch, this will cause the EM to make a list with all elements,
            //so we subscribe on every element
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug,
                                "PropertyChangeSubscription_FirstSubscriberAddedEvent for element {0}", this.ElementAddress);
            // The false argument goes with the per-element subscription described above; the
            // unsubscribe worker uses the same value.
            BWElementSubscribe subscribeBw = new BWElementSubscribe(this, false, NotificationProfile.MeasuredPropertyChanges, Statics.UserCookie);
            subscribeBw.BwDoneEvent += BwSubscribe_BwDoneEvent;
            subscribeBw.RunWorkerAsync();
        }

        /// <summary>
        /// Counterpart of the first-subscriber handler; it unsubscribes this element from measured
        /// changes in the background.
        /// </summary>
        private void PropertyChangeSubscription_NoSubscribersLeftEvent()
        {
            //we are not allowed to subscribe the whole branch, this will cause the EM to make a list with all elements,
            //so we subscribe on every element
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug,
                                "PropertyChangeSubscription_NoSubscribersLeftEvent for element {0}", this.ElementAddress);
            BWElementUnSubscribe unSubscribeBw = new BWElementUnSubscribe(this, false, NotificationProfile.MeasuredPropertyChanges, Statics.UserCookie);
            unSubscribeBw.BwDoneEvent += BwUnSubscribe_BwDoneEvent;
            unSubscribeBw.RunWorkerAsync();

        }

        /// <summary>
        /// Errors from adding or removing a subscriber are kept in a local result and not reported.
        /// </summary>
        public void SubscribeAllPropertyChanges(IViewModelUpdate subscriber)
        {
            MethodResult result = new MethodResult();
            propertyChangeSubscription.AddSubscriber(subscriber, ref result);
        }

        public void UnsubscribeAllPropertyChanges(IViewModelUpdate subscriber)
        {
            MethodResult result = new MethodResult();
            propertyChangeSubscription.RemoveSubscriber(subscriber, ref result);
        }

        /// <summary>
        /// Logs a warning with the text of the first error code when the subscribe worker reports
        /// failure.
        /// </summary>
        private void BwSubscribe_BwDoneEvent(object sender, EventArgs e)
        {
            var data = e as BWResultEventArgs;
            if (data != null && data.Result.Success == false)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Subscribe failed: {0}", (e as BWResultEventArgs).Result.ErrorCodes[0].ErrorText.ToString());
            }
        }

        private void BwUnSubscribe_BwDoneEvent(object sender, EventArgs e)
        {
            if (e != null)
            {
                var data = e as BWResultEventArgs;
                if (data != null && data.Result != null && data.Result.Success == false)
                {
                    // Failures whose first error has SimpleCode 5 are not logged; others are
                    // logged as warnings.
                    if ((e as BWResultEventArgs).Result.ErrorCodes[0].SimpleCode != 5)
                        Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "UnSubscribe failed: {0}", (e as BWResultEventArgs).Result.ErrorCodes[0].ErrorText.ToString());
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Equal only to a NetworkElementGui with the same uuidKey, which in practice means the
        /// same instance; null and other types give false.
        /// </summary>
        public override bool Equals(object obj)
        {
            NetworkElementGui other = obj as NetworkElementGui;
            if (other == null)
                return false;
            else
                return this.uuidKey.Equals(other.uuidKey);
        }

        /// <summary>
        /// Consistent with Equals because both use only uuidKey.
        /// </summary>
        public override int GetHashCode()
        {
            return this.uuidKey.GetHashCode();
        }
        #endregion
    }
}
