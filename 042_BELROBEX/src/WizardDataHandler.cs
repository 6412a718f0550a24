using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using BELROBEX.Common;

namespace BELROBEX
{
	/// <summary>
	/// Primary class for storing and handling data for wizards.  Port-independent version.
	/// </summary>
	public class WizardDataHandler : IPortDependentWizardDataHandler, IWizardDataHandler
	{
		#region Private members

		private WCFWizardData wizardData;
		#endregion Private members


		#region Constructors
		
		/// <summary>
		/// Constructor using existing wizard data
		/// </summary>
		public WizardDataHandler(WCFWizardData data)
		{
			// Goes through the virtual LoadWizardData, so an override runs before a derived
			// constructor body has run and must not rely on that subclass's own fields being set.
			LoadWizardData(data);
		}

		/// <summary>
		/// Default constructor without parameters
		/// </summary>
		public WizardDataHandler() 
		{
			// The empty type string is handed straight to CreateWizardDataForType, which a
			// subclass may override to build its own data type.
			WCFWizardData loadData = CreateWizardDataForType("");
			LoadWizardData(loadData);
		}
		
		/// <summary>
		/// Constructor creating wizard data for the given wizard type
		/// </summary>
		protected WizardDataHandler(string wizardType) 
		{
			// For subclasses that know their wizard type up front; the virtual factory picks the
			// concrete data object.
			WCFWizardData loadData = CreateWizardDataForType(wizardType);
			LoadWizardData(loadData);
		}
		#endregion Constructors
		

		#region Base class property wrappers
		/// <summary>
		/// The wizard data handled by this class.
		/// </summary>
		public WCFWizardData WizardData 
		{
			get { return wizardData; }
			set { wizardData = value; }
		}

		/// <summary>
		/// First of the MethodResults of the EM's LoadTasks
		/// </summary>
		public MethodResult LoadResult 
		{
			get
			{
				MethodResult loadResult = null;
				// Only the first result counts as the load result. With no results the getter
				// returns null rather than throwing.
				List<MethodResult> results = WizardData.GetMethodResults();
				if (results.Count > 0) 
				{
					loadResult = results[0];
				}
				return loadResult;
			}
			set
			{
				// Clearing first means the setter replaces every earlier result, so at most one
				// load result is kept from here.
				WizardData.ClearMethodResults();
				WizardData.AddMethodResult(value);
			}
		}
		
		/// <summary> Property accessor for LoadBehavior </summary>
		public LoadBehavior LoadBehavior
		{
			get { return WizardData.LoadBehavior; }
			set { WizardData.LoadBehavior = value; }
		}

		/// <summary> Property accessor for PersistConfiguration </summary>
		public bool? PersistConfiguration
		{
			get { return WizardData.PersistConfiguration; }
			set { WizardData.PersistConfiguration = value; }
		}
		#endregion Base class property wrappers
		

		#region property getters and setters
		/// <summary> Property accessor for LoadToNetwork </summary>
		public bool LoadToNetwork
		{
			get { return LoadBehavior == LoadBehavior.LoadToNetwork; }
			// Setting false always selects CreateInModel, even if LoadBehavior held some other
			// value before.
			set { LoadBehavior = value ? LoadBehavior.LoadToNetwork : LoadBehavior.None; }
		}
		
		/// <summary>
		/// Inserted ports
		/// </summary>
		public virtual List<Address> InsertedPorts
		{
			// Inserted ports live in the default, unnamed involved-element list, kept apart from
			// the "Available Ports" list.
			get { return WizardData.GetInvolvedElements<Address>(); } 
			set 
			{ 
				// Replaces the whole list. Each port goes through the virtual InsertPort, so
				// subclass per-port handling also runs on bulk assignment.
				ClearInsertedPorts();
				foreach(Address address in value)
				{
					InsertPort(address);
				}
			}
		}

		/// <summary>
		/// Available ports for insert
		/// </summary>
		public List<Address> AvailablePorts
		{
			// The "Available Ports" key must match ClearAvailablePorts and the setter below, or
			// reads and writes hit different lists.
			get { return WizardData.GetInvolvedElements<Address>("Available Ports"); } 
			set 
			{ 
				ClearAvailablePorts();
				foreach(Address address in value)
				{
					// Adds directly rather than through InsertPort, so available ports never land
					// in the inserted list.
					WizardData.AddInvolvedElement("Available Ports", address);
				}
			}
		}

		public List<KeyValuePair<Scenario, MethodResult> > LoadScenarios
		{
			get{return WizardData.LoadScenarios;}
			set
			{
				WizardData.LoadScenarios = value;
			}
		}

		#endregion property getters and setters

		/// <summary>
		/// Overridable method called after loading the WizardData.
		/// </summary>
		virtual public void LoadWizardData(WCFWizardData wizardData) 
		{
			WizardData = wizardData;
		}

		/// <summary>
		/// Creates and returns an instance of WCFWizardData specific to wizardType 
		/// </summary>
		/// <param name="type">the wizard type</param>
		virtual public WCFWizardData CreateWizardDataForType(string type) 
		{
			return new WCFWizardData(type);
		}

		/// <summary> 
		/// Set a single value as the involved element
		/// </summary>
		/// <param name="name">the key name</param>
		/// <param name="value">the value</param>
		protected void SetSingleInvolvedElement(string name, Address value)
		{
			// Clearing before adding keeps the named list to exactly one entry, which
			// GetSingleInvolvedElement relies on.
			WizardData.ClearInvolvedElementList(name);
			WizardData.AddInvolvedElement(name, value);
		}

		/// <summary> 
		/// Get a single value from the list of involved elements
		/// </summary>
		/// <param name="name">the key name</param>
		/// <returns>the value</returns>
		protected T GetSingleInvolvedElement<T>(string name) where T : Address
		{
			// Unlike other members, this one tolerates a missing WizardData and yields null.
			if (WizardData == null)
			{
				return null;
			}

			List<T> addressList = WizardData.GetInvolvedElements<T>(name);
			if (addressList.Count > 0)
			{
				// Only the first entry is returned; an empty list gives null.
				return addressList[0];
			}
			return null;
		}


		#region Port Methods

		/// <summary>
		/// Inserts a port hardware device
		/// </summary>
		/// <param name="portAddress">Address of the hardware device to insert</param>
		virtual public void InsertPort(Address portAddress)
		{
			WizardData.AddInvolvedElement(portAddress);
		}

		/// <summary>
		/// Removes the port from the list of Inserted ports
		/// </summary>
		/// <param name="portAddress">Address of the device to remove</param>
		virtual public void RemovePort(Address portAddress)
		{
			WizardData.RemoveInvolvedElement(portAddress);
		}

		/// <summary>
		/// Removes all ports from the list of InsertedPorts
		/// </summary>
		virtual public void ClearInsertedPorts()
		{
			WizardData.ClearInvolvedElementList();
		}
		#endregion Port Methods



		#region Property Accessors
		public PropertyData GetPropertyByName(Address address, string propertyName)
		{
			return WizardData.GetEmPropertyByPropertyName(address, propertyName);
		}
		
		public T GetPropertyValueByName<T>(Address address, string propertyName)
		{
			T retVal = default(T);
			// A property stored under a different generic type fails the cast and yields
			// default(T), not an exception.
			GenericPropertyData<T> gpd = GetPropertyByName(address, propertyName) as GenericPropertyData<T>;
			if (gpd != null)
			{
				retVal = gpd.Value;
			}
			return retVal;
		}
		
		public PropertyData GetPropertyByKey(Address address, string propertyKey)
		{
			return WizardData.GetEmPropertyByPropertyKey(address, propertyKey);
		}

		public Dictionary<Address, PropertyData> GetAllPropertiesByKey(string propertyKey)
		{
        	return WizardData.GetAllPropertiesByKey(propertyKey);
		}

		public T GetPropertyValueByKey<T>(Address address, string propertyKey)
		{
			T retVal = default(T);
			// Same rule as by name: a missing or mistyped property returns default(T).
			GenericPropertyData<T> gpd = GetPropertyByKey(address, propertyKey) as GenericPropertyData<T>;
			if (gpd != null)
			{
				retVal = gpd.Value;
			}
			return retVal;
		}
		
		public void SetProperty(Address address, string propertyKey, PropertyData value)
		{
			WizardData.SetEmProperty(address, propertyKey, value);
		}
		
		public void SetPropertyValue<T>(Address address, string propertyKey, string propertyName, T value)
		{
			// Always wraps the value in a new GenericPropertyData<T>, so reading it back needs the
			// same T in GetPropertyValueByKey/ByName.
			GenericPropertyData<T> newPd = new GenericPropertyData<T>();
			newPd.PropertyName = propertyName;
			newPd.Value = value;
			
			SetProperty(address, propertyKey, newPd);
		}
		
		public void SaveOriginalPropertyValues()
		{
			WizardData.SaveOriginalPropertyValues();
		}
		
		public Dictionary<Address, List<PropertyData>> GetModifiedPropertyValues()
		{
			return WizardData.GetModifiedPropertyValues();
		}

		/// <summary>
		/// Clears the available ports
		/// </summary>
		virtual public void ClearAvailablePorts()
		{
			WizardData.ClearInvolvedElementList("Available Ports");
		}

		/// <summary>
		/// Gets the available ports contained within the specified node
		/// </summary>
		/// <param name="nodeAddress">Address of the node containing the ports</param>
		/// <returns>list of available ports on the Node</returns>
		virtual public List<Address> GetAvailablePorts(Address nodeAddress)
		{
			List<Address> ports = new List<Address>();

			// Keeps only the available ports that nodeAddress contains; the order of
			// AvailablePorts is kept.
			foreach (Address emAddress in AvailablePorts)
			{
				if (nodeAddress.Contains(emAddress))
				{
					ports.Add(emAddress);
				}
			}
			return ports;
		}
		#endregion Property Accessors

		#region Report properties
		/// <summary> Primary port associated with the original host program, like a Protocol Converter host. </summary>
		/// <remarks><para>
		/// EM Hosted Ports might include:
		///	FrameHandler, ProtocolConverter, PumpMissDetScan 
		/// </para><para>
		/// NC Hosted Ports might include:
		///	HubController, IntersectionController, RampMeteringCabinet 
		/// </para></remarks>
		virtual public Address ResultingAddress
		{
			get
			{
				// Every wizard subclass must override this; FinishedReport depends on it and
				// throws too if it is not overridden.
				throw new NotImplementedException("This method must be overriden in the inheriting class!");
			}
		}

		virtual public string FinishedReport
		{
			get
			{
				return "created or modified: " + ResultingAddress;
			}
		}
		#endregion Report properties

		#region Data Table/Dictionary Extensions

		protected List<T> GetListFromTable<T>(string tableName) where T : new()
		{
			DataTable dataTable = WizardData.GetDataTable(tableName);
			if (dataTable != null)
			{
				return dataTable.ToList<T>();
			}
			return new List<T>();
		}

		protected List<Address> GetAddressListFromTable(string tableName)
		{
			DataTable dataTable = WizardData.GetDataTable(tableName);
			if (dataTable != null)
			{
				return dataTable.ToAddressList();
			}
			return new List<Address>();
		}

		protected DataTable SaveListToTable<T>(List<T> value, string tableName, bool setPK)
		{
			DataTable dataTable = null;

			// The runtime check routes address lists to the address-specific ToDataTable overload;
			// the cast through object is needed because T is open here.
			if (value is List<Address>)
			{
				dataTable = ((List<Address>)(object)value).ToDataTable(tableName, setPK);
			}
			else
			{
				dataTable = value.ToDataTable(tableName, setPK);
			}
				

			// Removing by the resulting table name before adding replaces any stored table of the
			// same name instead of adding a duplicate.
			WizardData.RemoveDataTable(dataTable.TableName);
			WizardData.AddDataTable(dataTable);

			return dataTable;
		}

		protected DataTable SaveAddressListToTable(List<Address> addressList, string tableName)
		{
            DataTable dataTable = addressList.ToDataTable(tableName, true);
			WizardData.RemoveDataTable(dataTable.TableName);
			WizardData.AddDataTable(dataTable);

			return dataTable;
		}

		public DataTable SaveDictionaryToSerializedTable<U, T>(Dictionary<U, T> value, string tableName, Type[] extraTypes)
		{
			DataTable dataTable = value.ToSerializedDataTable(tableName, extraTypes);

			WizardData.RemoveDataTable(dataTable.TableName);
			WizardData.AddDataTable(dataTable);
			return dataTable;
		}

		public DataTable SaveDictionaryToTable<U, T>(Dictionary<U, T> value, string tableName)
		{
			bool serializeKey = false;
			return SaveDictionaryToTable(value, tableName, serializeKey);
		}

		public DataTable SaveDictionaryToTable<U, T>(Dictionary<U, T> value, string tableName, 
			bool serializeKey)
		{
			DataTable dataTable = value.ToDataTable(tableName, serializeKey);
			WizardData.RemoveDataTable(dataTable.TableName);
			WizardData.AddDataTable(dataTable);

			return dataTable;
		}

		public DataTable SaveDictionaryToTable<U, T>(Dictionary<U, T> value, string tableName, 
			List<string> ignoreProperties, bool serializeKey, List<string> columnsToSerialize)
		{
			DataTable dataTable = value.ToDataTable(tableName, ignoreProperties, serializeKey, columnsToSerialize);
			WizardData.RemoveDataTable(dataTable.TableName);
			WizardData.AddDataTable(dataTable);

			return dataTable;
		}

		protected DataTable SaveDictionaryToTable<U, T>(Dictionary<U, T> value)
		{
			// The default table name is the value type's name, so two dictionaries with the same
			// value type share, and overwrite, one table.
			string tableName = typeof(T).Name;
			return SaveDictionaryToTable(value, tableName);
		}

		public Dictionary<U, T> GetDictionaryFromTable<U, T>(string tableName) where T : new()
		{
			bool serializeKey = false;
			return GetDictionaryFromTable<U, T>(tableName, serializeKey);
		}

		public Dictionary<U, T> GetDictionaryFromSerializedTable<U, T>(string tableName, Type[] extraTypes)
		{
			DataTable dataTable = WizardData.GetDataTable(tableName);
			if (dataTable != null)
			{
				return dataTable.ToDeserializedDictionary<U, T>(extraTypes);
			}
			// A missing table gives an empty dictionary, never null.
			return new Dictionary<U, T>();
		}

		public Dictionary<U, T> GetDictionaryFromTable<U, T>(string tableName, bool serializeKey) where T : new()
		{
			DataTable dataTable = WizardData.GetDataTable(tableName);
			if (dataTable != null)
			{
				return dataTable.ToDictionary<U, T>(serializeKey);
			}
			return new Dictionary<U, T>();
		}

		protected Dictionary<U, T> GetDictionaryFromTable<U, T>() where T : new()
		{
			// Must pair with SaveDictionaryToTable<U, T>(value), which names the table the same
			// way.
			string tableName = typeof(T).Name;
			return GetDictionaryFromTable<U, T>(tableName);
		}

		protected DataTable SaveListToTable<T>(List<T> value, string tableName)
		{
			// Lists are saved with a primary key by default.
			return SaveListToTable<T>(value, tableName, true);
		}

		

		#endregion Data Table/Dictionary Extensions

		#region Default Method Warnings
		public List<MethodResult> Warnings
		{
			get { return WizardData.GetMethodResults("Warnings"); }
		}

		/// <summary>
		/// Gets or sets a value indicating if this wizard is modifying an existing network element in the database
		/// </summary>
		public bool IsModifying
		{
			// Defaults to false when the wizard data holds no "IsModifying" entry.
			get { return WizardData.GetProperty("IsModifying", false); }
			set { WizardData.SetProperty("IsModifying", value); }
		}
		
		/// <summary>
		/// Adds a warning MethodResult to the list of warnings.
		/// Note: These warnings are not returned as part of the LoadResult.
		/// </summary>
		/// <param name="result">the warning MethodResult</param>
		public void AddWarning(MethodResult result)
		{
			// Warnings use their own "Warnings" result list, so LoadResult and its setter leave
			// them untouched.
			WizardData.AddMethodResult("Warnings", result);
		}

		/// <summary>
		/// Clears the warning MethodResults
		/// </summary>
		public void ClearWarnings()
		{
			WizardData.ClearMethodResults("Warnings");
		}
		#endregion Default Method Warnings
	}
}
