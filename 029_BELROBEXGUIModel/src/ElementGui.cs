/*
 * Serves as the base for GUI-side network elements. Each instance wraps an Address and keeps its
 * properties in a property container plus named property tables. It tracks children in two
 * separate stores: an Address-keyed ItsChildren, used when exporting network data, and an
 * int-keyed children map, used by the add, remove and lookup methods. Property values are fetched
 * by background workers chosen by NdacServerId, and their done handlers route the returned lists
 * through GetProperty(table, row, name) into UpdatePropertyValue. Names the element doesn't know
 * become expert-group unknown properties only in debug mode, cached per element type for reuse.
 * Equality is per instance, through a GUID made in the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.Common.Util;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
	public abstract class ElementGui : IModelElement
	{
		/// <summary>
		/// Re-raised by OnGetChildrenDone with this element as sender once the worker started by
		/// AddChildsAsync reports completion.
		/// </summary>
		public event EventHandler GetChildrenDone;

		public bool HasLogFileToDownload
		{
			get
			{
				// The base element never offers a log file; the property is not virtual, so
				// subclasses cannot change this.
				return false;
			}
		}

		public virtual void SetExtraContent()
		{
		}

		#region Properties

		
		public int ElementManagerId
		{
			get
			{
				return elementManagerId;
			}
			set
			{
				elementManagerId = value;
			}
		}

		/// <summary>
		/// Starts at -1 until a manager id is assigned through the property.
		/// </summary>
		private int elementManagerId = -1;

		private WCFWizardData itsWizardData;
		/// <summary>
		/// The itsWizardData property is set by the WizardDataHandler.
		/// </summary>
		protected WCFWizardData ItsWizardData
		{
			get { return itsWizardData; }
			set { itsWizardData = value; }
		}

		/// <summary>
		/// Set to null if no wizard information exists
		/// </summary>
		protected WizardDataHandler ItsWizardDataHandler { get; set; }

		/// <summary>
		/// If the element (is a GUI element) is an delement, we don't want to count it in the number of
		/// elements (if we want to upgrade a system, et.c, to the first estimate)
		/// </summary>
		public virtual bool IsConfigured
		{
			get
			{
				return isConfigured;
			}
			set
			{
				isConfigured = value;
			}
		}

		/// <summary>
		/// Defaults to true, so an element counts as configured unless a subclass override or a
		/// caller says otherwise.
		/// </summary>
		private bool isConfigured = true;

		/// <summary>
		/// Elements who contain this node in there alarm queue.
		/// </summary>
		public ThreadsafeDictionary<Address, IElement> ContainingElements
		{
			get
			{
				return containingElements;
			}
            // The setter replaces the whole dictionary, so callers still holding the old instance
            // stop seeing changes made through this property.
            set
            {
                containingElements = value;
            }
		}

		private ThreadsafeDictionary<Address, IElement> containingElements = new ThreadsafeDictionary<Address, IElement>();

		/// <summary>
		/// Address-keyed children, used by GetNetworkElementData. The int-keyed children map behind
		/// AddToChildren, GetChildren and the id and name lookups is a separate store.
		/// </summary>
		public ThreadsafeDictionary<Address, IElement> ItsChildren
		{
			get
			{
				return itsChildren;
			}
            set
            {
                itsChildren = value;
            }
		}

		private ThreadsafeDictionary<Address, IElement> itsChildren = new ThreadsafeDictionary<Address, IElement>();

		#region PropertyContainerImpl

		protected IPropertyContainer PropertyContainerImpl
		{
			get
			{
				return propertyContainer;
			}
            set
            {
                propertyContainer = value;
            }
		}

		/// <summary>
		/// Every element starts with its own empty PropertyContainer; AddProperty, GetProperty and
		/// Properties all delegate to whatever this field holds.
		/// </summary>
		private IPropertyContainer propertyContainer = new PropertyContainer();

		#endregion PropertyContainerImpl

		/// <summary>
		/// Keyed by PropertyTable.TableName and filled only through AddPropertyTable.
		/// GetProperty(table, row, name) resolves every non-empty table name against this map.
		/// </summary>
		private Dictionary<string, PropertyTable> propertyTables = new Dictionary<string, PropertyTable>();

		#region UpdateTableViewSubscription stuff

		/// <summary>
		/// Counts IViewModelUpdate subscribers. The constructor wires its first-subscriber and
		/// no-subscribers-left events to the server subscribe and unsubscribe workers.
		/// </summary>
		private SubscriptionKeeper<IViewModelUpdate> propertyChangeSubscription = new SubscriptionKeeper<IViewModelUpdate>();

		#endregion UpdateTableViewSubscription stuff

		public bool ElementEnabled
		{
			get
			{
				return elementEnabled;
			}
			set
			{
				elementEnabled = value;
			}
		}

		private bool elementEnabled = true;

		public bool ElementChildrenLoaded
		{
			get
			{
				return elementChildrenLoaded;
			}
			set
			{
				elementChildrenLoaded = value;
			}
		}

		private bool elementChildrenLoaded = false;

		public EnumNdacServerId NdacServerId { get; set; }

		public EnumLedStatus ElementStatus
		{
			get
			{
				return elementStatus;
			}
			set
			{
				
				elementStatus = value;
			}
		}

		/// <summary>
		/// Hold the status of the element, one of EnumLedStatus,
		/// according to the alarms present in the alarm store.
		/// </summary>
		private EnumLedStatus elementStatus;

		public EnumLedStatus ElementAlarmStatus
		{
			get
			{
				return elementAlarmStatus;
			}
			set
			{
				elementAlarmStatus = value;
			}
		}

		/// <summary>
		/// Color according to your highest priority alarm
		/// </summary>
		private EnumLedStatus elementAlarmStatus = EnumLedStatus.Unreachable;

		/// <summary>
		/// The address of the element.
		/// </summary>
		public Address ElementAddress { get; set; }

		public int ElementId { get; set; }

		public int ElementDatabaseId { get; set; }

		public int ElementNumber { get; set; }

		public string ElementAddressName { get; set; }

		public string ElementShortName
		{
			get
			{
				// Computed on each read through the virtual GetShortName, so subclasses that
				// override it change what this returns.
				return GetShortName();
			}
		}

		public string ElementExtraContent { get; set; }

		public string ElementType
		{
			get
			{
				return elementType;
			}
			set
			{
				elementType = value;
			}
		}

		private string elementType;

		public IModelElement ElementParent { get; set; }

		public ThreadsafeDictionary<Address, IElement> GetContainingElements()
		{
			return ContainingElements;
		}

		public List<IElement> GetContainingElementsAsList()
		{
			// Returns a new list holding a snapshot of the values; later changes to the dictionary
			// don't show up in it.
			return new List<IElement>(ContainingElements.Values);
		}

		public ThreadsafeDictionary<Address, IElement> GetItsChildrenElements()
		{
			return ItsChildren;
		}

		public List<IElement> GetItsChildrenElementsAsList()
		{
			return new List<IElement>(ItsChildren.Values);
		}

		public IElement Parent
		{
			// Exposes ElementParent as IElement; it is null for children added under a NodeAddress
			// element, because AddToChildren clears their parent.
			get { return ElementParent; }
		}

		public virtual bool IsPromotable
		{
			get { return false; }
		}

		/// <summary>
		/// An element that is not promotable has nothing to promote; subclasses that are override this.
		/// </summary>
		public virtual void Promote(ref MethodResult result)
		{
		}

		/// <summary>
		/// The element's address and type, with its children's data when addChildren is set.
		/// </summary>
		public NetworkElementData GetNetworkElementData(bool addChildren)
		{
			// Recurses through ItsChildren, not the int-keyed children map. For an element with
			// two IModelElement children that each have one child, the result nests 2 entries,
			// each holding 1. Children that are not IModelElement are skipped.
			var data = new NetworkElementData(ElementAddress, ElementType);
			if (addChildren)
			{
				foreach (IElement child in ItsChildren.Values)
				{
					var modelChild = child as IModelElement;
					if (modelChild != null)
					{
						data.Children.Add(modelChild.GetNetworkElementData(true));
					}
				}
			}
			return data;
		}

		public virtual bool HasQosCounters
		{
			get { return false; }
		}

		public virtual bool HasCpuQosCounters
		{
			get { return false; }
		}

		public string TypeFromDatahandler
		{
			get
			{
				return typeFromDatahandler;
			}
			set
			{
				typeFromDatahandler = value;
			}
		}

		private string typeFromDatahandler;

		/// <summary>
		/// Elements external to the NE  are fetched from EM by request of the NM. This type of elements are not mirrored in the GUI Model.
		/// </summary>
		public bool IsExternalElement { get; set; }

		public virtual ElementFamilyType ElementFamilyType
		{
			// The base family is XTran; subclasses override this to report another family.
			get { return ElementFamilyType.XTran; }
		}

		public string UserDescription { get; set; }

		#endregion Properties

		/// <summary>
		/// The address must be non-null, since its name, type and id are read here. ElementId comes
		/// straight from address.Id, and AddToChildren rejects -1 ids.
		/// </summary>
		protected ElementGui(Address address)
		{
			this.ElementAddress = address;
			this.ElementAddressName = address.ToString();
			this.ElementType = address.AddressType.ToString();
			this.ElementId = address.Id;
			// Defaults to the network configurator, so ProcessElementProperties takes the
			// configured-only worker path unless this is changed.
			NdacServerId = EnumNdacServerId.eNdacNetworkConfigurator;
			// These handlers tie the server-side subscription to the keeper's subscriber count:
			// subscribe when the first view arrives, unsubscribe when the last one leaves.
			this.propertyChangeSubscription.FirstSubscriberAddedEvent += this.PropertyChangeSubscription_FirstSubscriberAddedEvent;
			this.propertyChangeSubscription.NoSubscribersLeftEvent += this.PropertyChangeSubscription_NoSubscribersLeftEvent;
			// A fresh GUID per instance is the sole key for Equals and GetHashCode. Two ElementGui
			// objects built from the same Address are therefore never equal.
			uuidKey = Guid.NewGuid().ToString();
		}

		/// <summary>
		/// Int-keyed by ElementId. AddChildsAsync clears it, and AddToChildren and
		/// RemoveFromChildren maintain it.
		/// </summary>
		private ThreadsafeDictionary<int, IModelElement> children = new ThreadsafeDictionary<int, IModelElement>();

		/// <summary>
		/// Use this method to insert received changed property values direct into type-specific element property.
		/// This method is called when a ModifyConfigurationData message is received.
		/// </summary>
		public void UpdateElementProperty(PropertyData propData, ChangedPropertyType type = ChangedPropertyType.eMeasuredProperty)
		{
			// Finds the target by table, row and name. Unlike the batch methods, an unknown
			// property is ignored here even in debug mode.
			IPropertyGui property = GetProperty(propData.TableName, propData.RowIndex, propData.PropertyName);
			if (property != null)
			{
				property.UpdatePropertyValue(propData, type, true, false);
			}
		}

		public void ProcessBothPropData(List<PropertyData> configuredPropData, List<PropertyData> measuredPropData)
		{
			MethodResult result = MethodResult.OK;
			// Pairs the lists by position: measuredPropData[i] is taken as the measured value of
			// configuredPropData[i], so the two lists must be aligned entry for entry.
			for (int i = 0; i < configuredPropData.Count; i++)
			{
				IPropertyGui prop = GetProperty(configuredPropData[i].TableName, configuredPropData[i].RowIndex, configuredPropData[i].PropertyName);
				if (prop != null)
				{
					ProcessPropertyBothValues(prop, configuredPropData[i], measuredPropData[i], out result);
				}
				//this is unknown property
				else if (Statics.ItsIModel.AppDebugEnabled)
				{
					ProcessUnknowProperty(configuredPropData[i], measuredPropData[i]);
				}
			}
		}

		public void ProcessconfiguredPropData(List<PropertyData> configuredPropData)
		{
			MethodResult result = MethodResult.OK;
			foreach (PropertyData data in configuredPropData)
			{
				// Null entries in the list are skipped instead of being looked up.
				if (data != null)
				{
					IPropertyGui prop = GetProperty(data.TableName, data.RowIndex, data.PropertyName);
					if (prop != null)
					{
						prop.UpdatePropertyValue(data, ChangedPropertyType.eConfiguredProperty);
					}
					//this is unknown property
					else if (Statics.ItsIModel.AppDebugEnabled)
					{
						ProcessUnknowProperty(data, null);
					}
				}
			}
		}

		public void ProcessMeasuredPropData(List<PropertyData> measuredPropData, bool isDirty, bool ignoreTableSettings = false)
		{
			// A null list is a no-op; properties not found on the element are skipped, with no
			// unknown-property handling on this measured-only path.
			if (measuredPropData != null)
			{
				foreach (PropertyData domeasuredData in measuredPropData)
				{
					IPropertyGui prop = GetProperty(domeasuredData.TableName, domeasuredData.RowIndex, domeasuredData.PropertyName);
					if (prop != null)
					{
						prop.UpdatePropertyValue(domeasuredData, ChangedPropertyType.eMeasuredProperty);
					}
				}
			}
		}

		public void ProcessMeasuredElementProperties(List<PropertyIdentifier> propIdList)
		{
			MethodResult result = MethodResult.OK;
			List<PropertyData> measuredPropData = new List<PropertyData>();
			// Runs asynchronously and returns before any values arrive; the measured values are
			// applied later by BwGetMeasuredPropertyValues_BwDoneEvent.
			BWGetPropertyValues backgroundWorker = new BWGetPropertyValues(propIdList, this, Selection.Measured, Statics.UserCookie, false);
			backgroundWorker.BwDoneEvent += this.BwGetMeasuredPropertyValues_BwDoneEvent;
			backgroundWorker.RunWorkerAsync();
		}

		private void BwGetMeasuredPropertyValues_BwDoneEvent(object sender, EventArgs e)
		{
			PropertyDataEventArgs dataEventArgs = e as PropertyDataEventArgs;
			// The event args must be PropertyDataEventArgs with a non-null list; anything else is
			// ignored without logging.
			if (dataEventArgs != null && dataEventArgs.PropData != null)
			{
				ProcessMeasuredPropData(dataEventArgs.PropData, dataEventArgs.IsDirty, false);
			}
		}

		public List<string> GetL3CardSlots()
		{
			// The base element has no L3 cards; each call returns a new empty list.
			return new List<string>();
		}

		public List<IElement> GetL3Cards()
		{
			return new List<IElement>();
		}

		public void ProcessElementProperties(List<PropertyIdentifier> propIdList, Selection selection = Selection.Configured)
		{
			MethodResult result = MethodResult.OK;
			// Picks the fetch by server. The element manager and ID_CARD paths fetch configured
			// and measured values together. The network configurator path fetches only the
			// requested selection. The network monitor path fetches nothing. Any other id throws
			// ArgumentOutOfRangeException.
			switch (NdacServerId)
			{
				// Also ID card attached to NCTEs may have configured info
				case EnumNdacServerId.eNdacElementManager:
					BWGetBothPropertyValues backgroundWorkerbothElement = new BWGetBothPropertyValues(propIdList, this, selection, Statics.UserCookie);
					backgroundWorkerbothElement.BwDoneEvent += this.BwGetBothPropertyValues_BwDoneEvent;
					backgroundWorkerbothElement.RunWorkerAsync();
					break;

				case EnumNdacServerId.eNdacNetworkConfigurator:
					BWGetPropertyValues bw = new BWGetPropertyValues(propIdList, this, selection, Statics.UserCookie, false);
					bw.BwDoneEvent += this.BwGetConfiguredPropertyValues_BwDoneEvent;
					bw.RunWorkerAsync();
					break;

				//For IDCARD of types NCTEP, NCTES e.g this IDCARD shouldnt been merged with  MEAS_IDCARD. 
				//Special in this case that IDCARD and MEAS_IDCARD belong to same EM but its only IDCARD that should get MEAS_IDCARD thru config properties. 
				case EnumNdacServerId.ID_CARD:
					BWGetBothPropertyValues backgroundWorkerboth = new BWGetBothPropertyValues(propIdList, this, selection, Statics.UserCookie);
					backgroundWorkerboth.BwDoneEvent += this.BwGetBothPropertyValues_BwDoneEvent;
					backgroundWorkerboth.RunWorkerAsync();
					break;

				case EnumNdacServerId.eNdacNetworkMonitor:
					break;

				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private void BwGetBothPropertyValues_BwDoneEvent(object sender, EventArgs e)
		{
			BothPropertyDataEventArgs dataEventArgs = e as BothPropertyDataEventArgs;
			if (dataEventArgs != null)
			{
				// Both lists must be present, because ProcessBothPropData indexes the measured
				// list by the configured list's positions; a half result is logged and discarded.
				if (dataEventArgs.MeasuredPropData != null && dataEventArgs.ConfiguredPropData != null)
				{
					ProcessBothPropData(dataEventArgs.ConfiguredPropData, dataEventArgs.MeasuredPropData);
				}
				else
				{
					Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ERROR: GetBothPropertyValues call from EM failed, measured data or configured data is null");
				}
			}
			else
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ERROR: GetBothPropertyValues call from EM failed args null");
			}
		}

		private void BwGetConfiguredPropertyValues_BwDoneEvent(object sender, EventArgs e)
		{
			PropertyDataEventArgs dataEventArgs = e as PropertyDataEventArgs;
			if (dataEventArgs != null)
			{
				if (dataEventArgs.PropData != null)
				{
					ProcessconfiguredPropData(dataEventArgs.PropData);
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

		private void ProcessPropertyBothValues(IPropertyGui guiProp, PropertyData configuredPropData, PropertyData measuredPropData, out MethodResult result)
		{
			// Applies the configured value before the measured one; result is always OK.
			result = MethodResult.OK;
			guiProp.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty);
			guiProp.UpdatePropertyValue(measuredPropData, ChangedPropertyType.eMeasuredProperty);
		}

		private void ProcessUnknowProperty(PropertyData configuredPropData, PropertyData measuredPropData)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "Reported property '{0}' for {1} not found ", configuredPropData.PropertyName, ElementAddress);
			MethodResult result = MethodResult.OK;
			// A return of -1 means this element type has no expert expander group yet, so one is
			// created before any unknown property is attached to it.
			if (Statics.ItsIModel.GetExpanderGroup(GetType(), Model.GROUP_EXPERT_KEY) == -1)
			{
				Statics.ItsIModel.AddExpanderGroup(GetType(), 99, Model.GROUP_EXPERT_KEY, Model.GROUP_EXPERT_KEY, true, true, true);
			}

			// First checks the per-type cache so that elements of the same ElementType share one
			// property definition for this name.
			IPropertyGui foundProp = Statics.ItsIModel.ScanForUnknowPropertyPerType(this, ElementType, configuredPropData.PropertyName);
			if (foundProp != null)
			{
				AddProperty(foundProp);
				if (measuredPropData == null)
				{
					foundProp.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty);
				}
				else
				{
					this.ProcessPropertyBothValues(foundProp, configuredPropData, measuredPropData, out result);
				}
			}
			else
			{
				EmType emType;
				PropertyType propType;
				Dictionary<int, string> dic;
				// When the model cannot classify the name, the property is dropped after the debug
				// log above.
				if (Statics.ItsIModel.InspectUnknowProperty(configuredPropData.PropertyName, NdacServerId, out emType, out propType, out dic) == true)
				{
					// Picks the value type from EmType: int and enum map to int, uint and
					// uintReadEnumWrite map to uint, ulong to ulong, string to string and boolean
					// to bool. Any other EmType falls back to int. Each branch adds the property
					// here, caches it for the type, and then applies the values.
					switch (emType)
					{
						case EmType.eint:
						case EmType.eenum:
							{
								GuiUnknownProperty<int> prop8 = new GuiUnknownProperty<int>(this, configuredPropData.PropertyName, this.GetType(), emType, propType, Model.GROUP_EXPERT_KEY, dic);
								AddProperty(prop8);
								// Caching under ElementType lets ScanForUnknowPropertyPerType find
								// this property for the next element of the same type.
								Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, prop8);
								if (measuredPropData == null)
								{
									prop8.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty);
								}
								else
								{
									this.ProcessPropertyBothValues(prop8, configuredPropData, measuredPropData, out result);
								}
								break;
							}

						case EmType.euint:
						case EmType.euintReadEnumWrite:
							{
								GuiUnknownProperty<uint> propu = new GuiUnknownProperty<uint>(this, configuredPropData.PropertyName, this.GetType(), emType, propType, Model.GROUP_EXPERT_KEY, dic);
								AddProperty(propu);
								Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, propu);
								if (measuredPropData == null)
								{
									propu.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty);
								}
								else
								{
									this.ProcessPropertyBothValues(propu, configuredPropData, measuredPropData, out result);
								}
								break;
							}

						case EmType.eulong:
							{
								GuiUnknownProperty<ulong> prop64 = new GuiUnknownProperty<ulong>(this, configuredPropData.PropertyName, this.GetType(), emType, propType, Model.GROUP_EXPERT_KEY, dic);
								AddProperty(prop64);
								Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, prop64);
								if (measuredPropData == null)
								{
									prop64.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty);
								}
								else
								{
									this.ProcessPropertyBothValues(prop64, configuredPropData, measuredPropData, out result);
								}
								break;
							}

						case EmType.estring:
							{
								GuiUnknownProperty<string> propString = new GuiUnknownProperty<string>(this, configuredPropData.PropertyName, this.GetType(), emType, propType, Model.GROUP_EXPERT_KEY, dic);
								AddProperty(propString);
								Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, propString);
								if (measuredPropData == null)
								{
									propString.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty);
								}
								else
								{
									this.ProcessPropertyBothValues(propString, configuredPropData, measuredPropData, out result);
								}
								break;
							}

						case EmType.eboolean:
							{
								GuiUnknownProperty<bool> propBool = new GuiUnknownProperty<bool>(this, configuredPropData.PropertyName, this.GetType(), emType, propType, Model.GROUP_EXPERT_KEY, dic);
								AddProperty(propBool);
								Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, propBool);
								if (measuredPropData == null)
								{
									propBool.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty);
								}
								else
								{
									this.ProcessPropertyBothValues(propBool, configuredPropData, measuredPropData, out result);
								}
								break;
							}

						default:
							{
								GuiUnknownProperty<int> propd = new GuiUnknownProperty<int>(this, configuredPropData.PropertyName, this.GetType(), emType, propType, Model.GROUP_EXPERT_KEY, dic);
								AddProperty(propd);
								Statics.ItsIModel.AddToUnknowPropertyPerType(ElementType, propd);
								if (measuredPropData == null)
								{
									propd.UpdatePropertyValue(configuredPropData, ChangedPropertyType.eConfiguredProperty);
								}
								else
								{
									this.ProcessPropertyBothValues(propd, configuredPropData, measuredPropData, out result);
								}
								break;
							}
					}
				}
			}
		}

		public void ProcessNetworkMonitorState()
		{
			// Asynchronous; the severity is applied when BWGetNetworkMonitorState_BwDoneEvent
			// runs.
			BWGetNetworkMonitorState backgroundWorker = new BWGetNetworkMonitorState(this, Statics.UserCookie);
			backgroundWorker.BwDoneEvent += this.BWGetNetworkMonitorState_BwDoneEvent;
			backgroundWorker.RunWorkerAsync();
		}

		private void BWGetNetworkMonitorState_BwDoneEvent(object sender, EventArgs e)
		{
			NetworkMonitorDataEventArgs dataEventArgs = e as NetworkMonitorDataEventArgs;
			if (dataEventArgs != null)
			{
				NetworkMonitorAlarmSeverityUpdate(dataEventArgs.AlarmSeverity);
			}
			else
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, "ERROR: GetState call from NM failed args null");
			}
		}

		public void NetworkMonitorAlarmSeverityUpdate(AlarmSeverity alarmSeverity)
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NetworkMonitorAlarmSeverityUpdate: Element {0},  old ElementStatus: {1}, NM severity: {2}", ElementAddress.ToString(), ElementStatus, alarmSeverity);
			EnumLedStatus oldStatus = ElementStatus;

			// None, Minor and Warning all show as Active. Major and Critical map to their alarm
			// states, and Indeterminate maps to Init. Any other severity leaves ElementStatus
			// unchanged.
			switch (alarmSeverity)
			{
				case AlarmSeverity.None:
				case AlarmSeverity.Minor:
				case AlarmSeverity.Warning:
					ElementStatus = EnumLedStatus.Active;
					break;

				case AlarmSeverity.Major:
					ElementStatus = EnumLedStatus.MajorAlarm;
					break;

				case AlarmSeverity.Critical:
					ElementStatus = EnumLedStatus.CriticalAlarm;
					break;
                
				case AlarmSeverity.Indeterminate:
					ElementStatus = EnumLedStatus.Init;
					break;
			}

			// Notifies only on a real change. An Active element getting Major becomes MajorAlarm
			// and is reported; a second Major update is not reported again.
			if (ElementStatus != oldStatus)
			{
				Statics.ItsIModel.NmElementsNotifier.ElementUpdated(this);
				Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "NetworkMonitorAlarmSeverityUpdate: Update Element {0},  new ElementStatus: {1}", ElementAddress.ToString(), ElementStatus);
			}
		}

		/// <summary>
		/// Get the parent in in GuiModel context with a specific type
		/// </summary>
		/// <typeparam name="T"></typeparam>
		/// <returns></returns>
		public T GetGuiModelParent<T>() where T : class, IModelElement
		{
			//no parent for generic nodes
			return null;
		}

		#region Not Implemented

		public bool IsDisposed { get; protected set; }

		protected virtual void Dispose(bool disposing)
		{
			// The guard makes repeated Dispose calls take effect once; subclasses override this to
			// release their own resources.
			if (!IsDisposed)
			{
				
				IsDisposed = true;
			}
		}

		public void Dispose()
		{
			Dispose(true);
		}

		public void AddChildsAsync()
		{
			// Children are cleared before the worker starts, so GetChildren returns an empty map
			// until the worker has run.
			children.Clear();
			BWGetChildren backgroundWorker = new BWGetChildren(this, Statics.UserCookie);
			backgroundWorker.GetChildrenDone += this.BW_GetChildrenDone;
			backgroundWorker.RunWorkerAsync();
		}

		private void BW_GetChildrenDone(object sender, EventArgs e)
		{
			OnGetChildrenDone();
		}

		public void OnGetChildrenDone()
		{
			// Copying the delegate to a local first means a handler removed on another thread
			// between the null check and the call cannot cause a null invocation.
			EventHandler handler = GetChildrenDone;
			if (handler != null)
			{
				handler(this, EventArgs.Empty);
			}
		}

		public BELROBEX.GuiRD.IPropertyGui FindPropertyOfType(Type type)  
		{
			foreach (IPropertyGui prop in PropertyContainerImpl.Properties)
			{
				// Matches the exact runtime type only, not subclasses; the first match in
				// container order wins and null means none.
				if (prop.GetType() == type)
				{
					return prop;
				}
			}
			return null;
		}

		public virtual List<IPropertyGui> GetCounterProperties(EnumCounterType counterType, out MethodResult result, List<string> propsDefs = null, string tableName = "", string rowIndex = "")
		{
			// The base element reports elementMonitoringNotSupported with an empty list;
			// subclasses with counters override this.
			result = MethodResult.OK;
			List<IPropertyGui> ret = new List<IPropertyGui>();
			result.AddErrorCode(new GuiMethodResult(GuiErrorCode.elementMonitoringNotSupported, new object[] { ElementAddress }));
			return ret;
		}

		public List<PropertyIdentifier> GetTreeViewPropertyIds()
		{
			List<PropertyIdentifier> ret = new List<PropertyIdentifier>();
			foreach (IPropertyGui prop in PropertyContainerImpl.Properties)
			{
				// A group expander of -1 means the property sits in no expander group, so it is
				// left out of the tree view ids.
				if (prop.GetGroupExpander() != -1)
				{
					PropertyIdentifier propid = new PropertyIdentifier(prop.TableName, prop.GetNetworkDefinition(), prop.TableRow);
					ret.Add(propid);
				}
			}
			return ret;
		}

		public Dictionary<string, string> GetViewPropertyTables()
		{
			Dictionary<string, string> ret = new Dictionary<string, string>();
			foreach (KeyValuePair<string, PropertyTable> pair in propertyTables)
			{
				// Only tables flagged UsedInTableView are listed, mapping each table key to its
				// view table name.
				if (pair.Value.UsedInTableView)
				{
					ret.Add(pair.Key, pair.Value.ViewTableName);
				}
			}
			return ret;
		}

		public PropertyTable GetFilledViewPropertyTable(string tableName)
		{
			return null;
		}

		public void EmptyViewPropertyTable(string tableName)
		{
			//  Do nothing
		}

		public void ProcessChildData(NetworkElementData parentData, bool informViewModel)
		{
			//  Does nothing
		}

		public virtual string GetElementName()
		{
			// Takes the last non-empty '/' segment: "net/node1/card3" gives "card3". A name with
			// no segments, such as "" or "//", is returned unchanged.
			var splittedName = this.ElementAddressName.Split(new[] {'/'}, StringSplitOptions.RemoveEmptyEntries);
			if (splittedName.Length == 0)
			{
				return this.ElementAddressName;
			}

			return splittedName.Last();
		}

		public virtual string GetShortName()
		{
			return GetElementName();
		}

		public virtual string GetToolTipText()
		{
			return string.Empty;
		}

		#endregion

		#region Child handling

		public Dictionary<int, IModelElement> GetChildren(ref MethodResult result)
		{
			// Returns a copy, so callers can iterate or hold it while the live map changes; the
			// result parameter is not touched.
			return new Dictionary<int, IModelElement>(children);
		}

		public List<IElement> GetListChildren(ref MethodResult result)
		{
			List<IElement> retVal = new List<IElement>();
			foreach (IModelElement el in children.Values)
			{
				retVal.Add(el);
			}
			return retVal;
		}

		public virtual void AddToChildren(IModelElement element, ref MethodResult result)
		{
			try
			{
				// An id of -1 marks an element without a valid id and is rejected with
				// invalidElementId.
				if (element != null && element.ElementId != -1)
				{
					IModelElement child = GetGuiModelChildById<IModelElement>(element.ElementId, ref result);

					if (child == null)
					{
						// The id lookup adds an elementNotFoundById code when nothing matches;
						// clearing result keeps that expected miss out of a successful add.
						result.Clear();
						child = GetGuiModelChildByName<IModelElement>(element.ElementAddressName, ref result);

						if (child == null)
						{
							result.Clear();
							// Children added under a NodeAddress element get their ElementParent
							// cleared; for any other address type the parent is left as it is.
							if (ElementAddress.AddressType == AddressType.NodeAddress)
							{
								element.ElementParent = null;
								children.Add(element.ElementId, element);
							}
							else
							{
								children.Add(element.ElementId, element);
							}
						}
						else
						{
							// The id is free but another child already has the same
							// ElementAddressName, so nothing is added.
							result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNameNotUnique));
						}
					}
					else
					{
						result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementIdNotUnique, element.ElementId));
					}
				}
				else
				{
					result.AddErrorCode(new CommonMethodResult(CommonErrorCode.invalidElementId));
				}
			}
			catch (ArgumentException e)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, "AddToChildren failed : {0}", e.ToString());
				result.AddErrorCode(new CommonMethodResult(CommonErrorCode.lockTimeout, new object[] { DEFINES.LOCK_TIMEOUT }));
			}
		}

		public virtual void RemoveFromChildren(IModelElement element, ref MethodResult result)
		{
			try
			{
				if (element != null && element.ElementId != -1)
				{
					// Removing an id that isn't present adds elementNotFoundById rather than
					// failing silently.
					if (children.ContainsKey(element.ElementId))
					{
						children.Remove(element.ElementId);
					}
					else
					{
						result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNotFoundById));
					}
				}
				else
				{
					result.AddErrorCode(new CommonMethodResult(CommonErrorCode.invalidElementId));
				}
			}
			catch (ArgumentException e)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Error, "RemoveFromChildren failed : {0}", e.ToString());
				result.AddErrorCode(new CommonMethodResult(CommonErrorCode.lockTimeout, new object[] { DEFINES.LOCK_TIMEOUT }));
			}
		}

		public void RemoveAllChildren(ref MethodResult result)
		{
			// Clears only the int-keyed children map; ItsChildren and ContainingElements are
			// untouched, and result is never changed.
			children.Clear();
		}

		public T GetGuiModelChildById<T>(int id, ref MethodResult result) where T : class, IModelElement
		{
			Dictionary<int, IModelElement> innerChildren = GetChildren(ref result);
			// If result already holds an error on entry, the lookup returns null without searching
			// or adding a code of its own.
			if (result.Success)
			{
				if (innerChildren.ContainsKey(id))
				{
					// A child whose type isn't T comes back as null, yet no error code is added
					// for it.
					return innerChildren[id] as T;
				}
				else
				{
					result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNotFoundById, this.ElementAddressName));
				}
			}
			return null;
		}

		public T GetGuiModelChildByName<T>(string name, ref MethodResult result) where T : class, IModelElement
		{
			// A null name skips the search and falls through to the not-found code below.
			if (name != null)
			{
				Dictionary<int, IModelElement> innerChildren = GetChildren(ref result);
				if (result.Success)
				{
					foreach (IModelElement el in innerChildren.Values)
					{
						// Exact, case-sensitive comparison on ElementAddressName; the first match
						// in the snapshot is returned.
						if (el.ElementAddressName == name)
						{
							return el as T;
						}
					}
				}
			}
			result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementNotFoundByName, name));
			return null;
		}

		public List<IElement> GetAllChildsOfType(AddressType type)
		{
			MethodResult result = MethodResult.OK;
			Dictionary<int, IModelElement> childs = this.GetChildren(ref result);
			List<IElement> toReturn = new List<IElement>();
			foreach (KeyValuePair<int, IModelElement> child in childs)
			{
				// Compares the enum names as strings.
				if (child.Value.ElementAddress.AddressType.ToString() == type.ToString())
				{
					toReturn.Add(child.Value);
				}
			}
			return toReturn;
		}

		#endregion Child handling

		#region Other containers

		/// <summary>
		/// Adds a property to the container. Original implementation will be overriden.
		/// </summary>
		/// <param name="property">The property to be added.</param>
		public void AddProperty(IProperty property)
		{
			this.PropertyContainerImpl.AddProperty(property);
		}

		public IProperty GetProperty(string propertyName)
		{
			return PropertyContainerImpl.GetProperty(propertyName);
		}

		public IProperty GetProperty(string propertyName, ref MethodResult result)
		{
			return PropertyContainerImpl.GetProperty(propertyName, ref result);
		}

		public IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result)
		{
			return PropertyContainerImpl.GetProperty(propertyIdentifier, ref result);
		}

		public NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection)
		{
			return PropertyContainerImpl.GetPropertyValue<T>(propertyName, selection);
		}

		public bool SetPropertyValue(PropertyData data, SetTo setTo, ref MethodResult result)
		{
			return PropertyContainerImpl.SetPropertyValue(data, setTo, ref result);
		}

		public List<IProperty> GetProperties(List<string> propertyNames)
		{
			List<IProperty> properties = PropertyContainerImpl.Properties;

			List<IProperty> retList = new List<IProperty>();

			// We need to add unknown properties to the element
			if (Statics.ItsIModel.AppDebugEnabled)
			{
				List<IPropertyGui> unkProps = Statics.ItsIModel.GetUnknownPropertiesForType(this, this.ElementType);

				// Add unknown expert properties that we did not find
				foreach (IPropertyGui unkProp in unkProps)
				{
					if (!properties.Contains(unkProp))
					{
						PropertyContainerImpl.AddProperty(unkProp);
						properties.Add(unkProp);
					}
				}
			}

			// First copy properties
			foreach (IProperty prop in properties)
			{
				// A null name list returns every property; an empty list returns none.
				if (propertyNames != null)
				{
					if (propertyNames.Contains(prop.Name))
					{
						retList.Add(prop);
					}
				}
				else
				{
					retList.Add(prop);
				}
			}

			return retList;
		}

		public List<IProperty> Properties
		{
			get
			{
				return PropertyContainerImpl.Properties;
			}
		}

		public List<string> GetPropertyNames()
		{
			return PropertyContainerImpl.GetPropertyNames();
		}

		public virtual void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier)
		{
			PropertyContainerImpl.CompletePropertyIdentifier(ref propertyIdentifier);
		}

		#endregion Other containers

		#region Wizard

		public virtual WizardDataHandler GetDatahandler(bool createNew = false)
		{
			return null;
		}

		public virtual WCFWizardData GetItsWizardData()
		{
			return ItsWizardData;
		}

		public virtual void SetDatahandler(WCFWizardData wcfWizardData)
		{
		}

		#endregion Wizard

		#region PropertyTables

		public void AddPropertyTable(PropertyTable table)
		{
			// Dictionary.Add throws ArgumentException if a table with the same TableName was
			// already added.
			propertyTables.Add(table.TableName, table);
		}

		public PropertyTable GetPropertyTable(string tableName)
		{
			// The indexer throws KeyNotFoundException for a missing name; the overload with a
			// result reports an error code instead.
			return propertyTables[tableName];
		}

		public PropertyTable GetPropertyTable(string tableName, out MethodResult result)
		{
			result = MethodResult.OK;

			// A missing table yields null, a tableNotFound code and an error log line under the
			// ElementManager tracer.
			if (propertyTables.ContainsKey(tableName))
			{
				return (propertyTables[tableName]);
			}
			result.AddErrorCode(new EMMethodResult(EMErrorCode.tableNotFound));
			Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "GetPropertyTable: Table {0} not found.", tableName);
			return null;
		}

		public void CreatePropertyTableRow(string tableName, string rowIndex, out MethodResult result)
		{
			result = MethodResult.OK;
			try
			{
				PropertyTable table = GetPropertyTable(tableName, out result);
				if (result.Success)
				{
					// Add row
					table.AddToRows(rowIndex, out result);
				}
			}
			catch (Exception e)
			{
				result.AddErrorCode(new EMMethodResult(EMErrorCode.addRowFailed, new object[] { e.ToString() }));
			}
		}

		/// <summary>
		/// Sökfunktion för properties.
		/// </summary>
		/// <param name="tableName">Tomt om det ska kollas i elementets parameterContainer, annars tabellnamnet.</param>
		/// <param name="rowIndex">Tomt om parameterContainer används. Annars radnamnet.</param>
		/// <param name="name">Propertynamn.</param>
		/// <returns>Den önskade propertyn.</returns>
		public IPropertyGui GetProperty(string tableName, string rowIndex, string name)
		{
			// Only the exact empty string selects the element's own container; any other table
			// name is resolved through the property tables and the row index.
			if (tableName == "")
			{
				return GetProperty(name) as IPropertyGui;
			}
			else
			{
				MethodResult rs;
				PropertyTable table = GetPropertyTable(tableName, out rs);
				if (rs.Success)
				{
					return table.GetProperty(rowIndex, name, ref rs) as IPropertyGui;
				}
				// A missing table gives null here, so callers treat it like an unknown property.
				return null;
			}
		}

		#endregion PropertyTables

		#region UpdateTableViewSubscription stuff for properties

		private void PropertyChangeSubscription_FirstSubscriberAddedEvent()
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "PropertyChangeSubscription_FirstSubscriberAddedEvent for element {0}", ElementAddress);
			// Runs when the keeper gets its first subscriber and asks the server for measured
			// property change notifications for this element.
			BWElementSubscribe backgroundWorker = new BWElementSubscribe(this, false, NotificationProfile.MeasuredPropertyChanges, Statics.UserCookie);
			backgroundWorker.BwDoneEvent += this.BwSubscribe_BwDoneEvent;
			backgroundWorker.RunWorkerAsync();
		}

		private void PropertyChangeSubscription_NoSubscribersLeftEvent()
		{
			Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "PropertyChangeSubscription_NoSubscribersLeftEvent for element {0}", ElementAddress);
			BWElementUnSubscribe backgroundWorker = new BWElementUnSubscribe(this, false, NotificationProfile.MeasuredPropertyChanges, Statics.UserCookie);
			backgroundWorker.BwDoneEvent += this.BwUnSubscribe_BwDoneEvent;
			backgroundWorker.RunWorkerAsync();
		}

		/// <summary>
		/// Only the first subscriber triggers the server subscription through the keeper's event;
		/// later subscribers just join the keeper.
		/// </summary>
		public void SubscribeAllPropertyChanges(IViewModelUpdate subscriber)
		{
			MethodResult result = new MethodResult();
			this.propertyChangeSubscription.AddSubscriber(subscriber, ref result);
		}

		public void UnsubscribeAllPropertyChanges(IViewModelUpdate subscriber)
		{
			MethodResult result = new MethodResult();
			this.propertyChangeSubscription.RemoveSubscriber(subscriber, ref result);
		}

		private void BwSubscribe_BwDoneEvent(object sender, EventArgs e)
		{
			BWResultEventArgs BWResult = e as BWResultEventArgs;
			if (BWResult != null)
			{
				// A failed subscribe is only logged, with the first error code's text; nothing is
				// retried.
				if (BWResult.Result.Success == false)
				{
					Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "Subscribe failed: {0}", ((e as BWResultEventArgs).Result.ErrorCodes[0]).ErrorText.ToString());
				}
			}
		}

		private void BwUnSubscribe_BwDoneEvent(object sender, EventArgs e)
		{
			BWResultEventArgs BWResult = e as BWResultEventArgs;
			// A failed unsubscribe is logged unless its first error is elementNotFoundById, so an
			// element already gone on the server passes without a warning. A null Result makes the
			// comparison false, so nothing is logged either.
			if ((e is BWResultEventArgs) && BWResult.Result?.Success == false && (e as BWResultEventArgs).Result.ErrorCodes[0].SimpleCode != (int)CommonErrorCode.elementNotFoundById)
			{
				Logging.Write(KnownTracer.GUI, TracingLevel.Warning, "UnSubscribe failed: {0}", ((e as BWResultEventArgs).Result.ErrorCodes[0]).ErrorText.ToString());
			}
		}

		public override bool Equals(object obj)
		{
			ElementGui element = obj as ElementGui;
			if (element == null)
			{
				return false;
			}
			// Compares only the per-instance GUIDs, so an element equals itself and nothing else.
			// This affects List.Contains and dictionary keys holding elements.
			return uuidKey.Equals(element.uuidKey);
		}

		public override int GetHashCode()
		{
			return uuidKey.GetHashCode();
		}

		#endregion UpdateTableViewSubscription stuff for properties

		private string uuidKey;
	}
}
