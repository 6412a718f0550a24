/*
 * Holds the state of one wizard run as a data-contract object that can be serialized and copied
 * between wizard steps. The state consists of typed name/value bags (int, string, bool and lists
 * of these), named lists of element addresses and method results, a DataSet of named tables,
 * scenario and remark lists, and two maps of per-element property data. SaveOriginalPropertyValues
 * copies the current property map into the original map, and GetModifiedPropertyValues later
 * compares the two. ClearAllData, ImportData and the two Clone methods create, reset or duplicate
 * the whole state. Several getters return the stored collection itself, so changes made through
 * them change this object.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Runtime.Serialization;
using BELROBEX.Common;
using System.IO;
using BELROBEX.Common.Extensions;
using BELROBEX.Common.Util;

namespace BELROBEX
{
    [DataContract(Namespace = "BELROBEX")]
    [KnownType("GetKnownTypes")]
    public partial class WCFWizardData
    {

        #region Members

        /// <summary>
        /// Identifies the wizard. ClearAllData does not reset it, so it survives a reset and is
        /// carried over by ImportData and Clone().
        /// </summary>
        [DataMember]
        string wizardType;

        /// <summary>
        /// ClearAllData sets this to -1, before any step is set. ToString reports it through
        /// WizardStep.
        /// </summary>
        [DataMember]
        int currentWizardStep;

        /// <summary>
        /// Lists of addresses keyed by an element type name. The overloads without a type name use
        /// the "(default)" key.
        /// </summary>
        [DataMember]
        Dictionary<string, List<Address>> involvedElements;

        [DataMember]
        Dictionary<string, List<MethodResult>> methodResults;

        [DataMember]
        Dictionary<string, int> intProperties;

        [DataMember]
        Dictionary<string, string> stringProperties;

        [DataMember]
        Dictionary<string, bool> boolProperties;

        [DataMember]
        Dictionary<string, List<int>> intListProperties;

        [DataMember]
        Dictionary<string, List<string>> stringListProperties;

        [DataMember]
        Dictionary<string, List<bool>> boolListProperties;

        /// <summary>
        /// Snapshot taken by SaveOriginalPropertyValues. GetModifiedPropertyValues compares
        /// changedEmProperties against it.
        /// </summary>
        [DataMember]
        Dictionary<Address, Dictionary<string, PropertyData>> originalEmProperties;

        /// <summary>
        /// Live per-element properties, keyed by address and then by property key. All public Em
        /// property getters and setters work on this map only.
        /// </summary>
        [DataMember]
        Dictionary<Address, Dictionary<string, PropertyData>> changedEmProperties;

        /// <summary>
        /// Named tables are kept in one DataSet, so they travel with the data contract.
        /// DataSet.Tables[name] gives null for an unknown name, which GetDataTable relies on.
        /// </summary>
        [DataMember]
        DataSet datasetProperties;

        [DataMember]
        List<KeyValuePair<Scenario, MethodResult>> loadScenarios;

        [DataMember]
        List<BELROBEX.Common.ErrorCode> errorCodesRemarks;

        #endregion

        /// <summary>
        /// Shared fallback key for involved elements and for method results when the caller gives
        /// no type or list name.
        /// </summary>
        private static readonly string DEFAULT_ELEMENT_TYPE = "(default)";

        #region Constructors

        /// <summary>
        /// Runs ClearAllData after storing the type, so every collection is a new empty instance
        /// and the step is -1.
        /// </summary>
        protected internal WCFWizardData(string wizardType)
        {
            this.wizardType = wizardType;
            this.ClearAllData();
        }

        /// <summary>
        /// If sourceData is null, ImportData returns at once and the fields keep their language
        /// defaults: null references and step 0.
        /// </summary>
        protected internal WCFWizardData(WCFWizardData sourceData)
        {
            this.ImportData(sourceData);
        }

        #endregion

        #region Public Setters

        /// <summary>
        /// Copies every field from the source. Each collection is replaced by the result of a copy
        /// helper, so this object does not reuse the source's collection instances. A null
        /// collection in the source stays null here because of the ?. operator.
        /// </summary>
        public virtual void ImportData(WCFWizardData sourceData)
        {
            if (sourceData == null)
            {
                return;
            }
            this.wizardType = sourceData.wizardType;
            this.currentWizardStep = sourceData.currentWizardStep;
            this.involvedElements = sourceData.involvedElements?.CopyDictionaryOfList<string, Address>();
            this.methodResults = sourceData.methodResults?.CopyDictionaryOfList<string, MethodResult>();
            this.intProperties = sourceData.intProperties?.CopyToDictionary<string, int>();
            this.stringProperties = sourceData.stringProperties?.CopyToDictionary<string, string>();
            this.boolProperties = sourceData.boolProperties?.CopyToDictionary<string, bool>();
            this.intListProperties = sourceData.intListProperties?.CopyDictionaryOfList<string, int>();
            this.stringListProperties = sourceData.stringListProperties?.CopyDictionaryOfList<string, string>();
            this.boolListProperties = sourceData.boolListProperties?.CopyDictionaryOfList<string, bool>();
            this.originalEmProperties = sourceData.originalEmProperties?.CopyDictionaryOfDictionary<Address, string, PropertyData>();
            this.changedEmProperties = sourceData.changedEmProperties?.CopyDictionaryOfDictionary<Address, string, PropertyData>();
            // DataSet.Copy copies both the table structure and the rows.
            this.datasetProperties = sourceData.datasetProperties.Copy();
            this.loadScenarios = sourceData.loadScenarios?.CopyToList();
            this.errorCodesRemarks = sourceData.errorCodesRemarks?.CopyToList();
        }

        /// <summary>
        /// Adds a one-column table under tableName and returns it.
        /// </summary>
        public DataTable AddDataTable(string tableName, string columnName, Type columnType, bool replaceIfExists)
        {
            // An existing table is dropped only when replaceIfExists is true. Otherwise
            // AddDataTable(DataTable) finds the name already present and skips the add, so the
            // returned table is not part of the DataSet.
            if (GetDataTable(tableName) != null && replaceIfExists)
            {
                this.datasetProperties.Tables.Remove(tableName);
            }
            DataTable table = new DataTable(tableName);
            table.Columns.Add(columnName, columnType);
            AddDataTable(table);
            return table;
        }

        /// <summary>
        /// Replaces every collection with a new instance instead of clearing it. References
        /// obtained earlier from InvolvedElements, Remarks or LoadScenarios then no longer point at
        /// this object's data.
        /// </summary>
        public virtual void ClearAllData()
        {
            this.currentWizardStep = -1;
            this.involvedElements = new Dictionary<string, List<Address>>();
            this.methodResults = new Dictionary<string, List<MethodResult>>();
            this.intProperties = new Dictionary<string, int>();
            this.stringProperties = new Dictionary<string, string>();
            this.boolProperties = new Dictionary<string, bool>();
            this.intListProperties = new Dictionary<string, List<int>>();
            this.stringListProperties = new Dictionary<string, List<string>>();
            this.boolListProperties = new Dictionary<string, List<bool>>();
            this.originalEmProperties = new Dictionary<Address, Dictionary<string, PropertyData>>();
            this.changedEmProperties = new Dictionary<Address, Dictionary<string, PropertyData>>();
            this.datasetProperties = new DataSet();
            this.loadScenarios = new List<KeyValuePair<Scenario, MethodResult>>();
            this.errorCodesRemarks = new List<BELROBEX.Common.ErrorCode>();
        }

        #endregion

        #region Public properties

        public String WizardType
        {
            get { return this.wizardType; }
            set { this.wizardType = value; }
        }


        public int WizardStep
        {
            get { return this.currentWizardStep; }
            set { this.currentWizardStep = value; }
        }

        /// <summary>
        /// The getter returns the stored list itself. The setter refills that same list instead of
        /// storing value, so references taken earlier stay in sync with this object.
        /// </summary>
        public List<KeyValuePair<Scenario, MethodResult>> LoadScenarios
        {
            get
            {
                return loadScenarios;
            }
            set
            {
                loadScenarios.Clear();
                loadScenarios.AddRange(value);
            }
        }

        /// <summary>
        /// Stored as an int in the int bag under the key "LoadBehavior". A missing entry reads as 0
        /// cast to the enum.
        /// </summary>
        public LoadBehavior LoadBehavior
        {
            get { return (LoadBehavior)this.GetProperty<int>("LoadBehavior", 0); }
            set { this.SetProperty("LoadBehavior", (int)value); }
        }

        /// <summary>
        /// Three states are packed into one int property: 1 means true, 2 means false, and 0 (also
        /// the default when the key is missing) means null. For example, setting false stores 2,
        /// and reading 2 returns false. Any other stored number also reads as null.
        /// </summary>
        public bool? PersistConfiguration
        {
            get
            {
                int value = this.GetProperty<int>("PersistConfiguration", 0);
                switch (value)
                {
                    case 1:
                        return true;
                    case 2:
                        return false;
                    default:
                        return null;
                }
            }
            set
            {
                this.SetProperty("PersistConfiguration", (value.HasValue ? (value.Value ? 1 : 2) : 0));
            }
        }

        /// <summary>
        /// Kept in the string-list bag under the key "OldNodes". A missing key reads as a new empty
        /// list that is not stored.
        /// </summary>
        public List<string> LoadableElementsBeforeChanges
        {
            get { return this.GetPropertyList<string>("OldNodes"); }
            set { this.SetPropertyList("OldNodes", value); }
        }

        /// <summary>
        /// Returns the live dictionary. Changes made through it change this object directly.
        /// </summary>
        public Dictionary<string, List<Address>> InvolvedElements
        {
            get
            {
                return involvedElements;
            }
        }

        /// <summary>
        /// Gets all involved elements of the default element type, if any elements are involved.
        /// </summary>
        /// <typeparam name="T">Expected type of the elements.</typeparam>
        public List<T> GetInvolvedElements<T>() where T : Address
        {
            // Delegates with the "(default)" key, so only elements added without a type name are
            // found.
            return GetInvolvedElements<T>(DEFAULT_ELEMENT_TYPE);
        }

        /// <summary>
        /// Gets the involved elements of the given type that are of type T; an unknown type gives
        /// an empty list.
        /// </summary>
        public List<T> GetInvolvedElements<T>(string type) where T : Address
        {
            // OfType filters as well as casts. Addresses that are not T are dropped, not thrown
            // on. For example, if the list holds one T and one other Address, the result has one
            // item. The result is a new list, so changing it does not change the stored one.
            return involvedElements.ContainsKey(type) ? involvedElements[type].OfType<T>().ToList() : new List<T>();
        }

        /// <summary>
        /// Creates the list for an unknown type on first use. The same address can be added more
        /// than once.
        /// </summary>
        public void AddInvolvedElement(string type, Address elementAddress)
        {
            if (!involvedElements.ContainsKey(type))
            {
                involvedElements.Add(type, new List<Address>());
            }
            involvedElements[type].Add(elementAddress);
        }

        public void AddInvolvedElement(Address elementAddress)
        {
            AddInvolvedElement(DEFAULT_ELEMENT_TYPE, elementAddress);
        }

        /// <summary>
        /// List.Remove takes out only the first equal entry, so a duplicate added twice needs two
        /// calls. An unknown type is ignored.
        /// </summary>
        public void RemoveInvolvedElement(string type, Address elementAddress)
        {
            if (involvedElements.ContainsKey(type))
            {
                involvedElements[type].Remove(elementAddress);
            }
        }

        public void RemoveInvolvedElement(Address elementAddress)
        {
            RemoveInvolvedElement(DEFAULT_ELEMENT_TYPE, elementAddress);
        }

        /// <summary>
        /// Empties the list but keeps the key, so the type stays in InvolvedElements with an empty
        /// list.
        /// </summary>
        public void ClearInvolvedElementList(string type)
        {
            if (involvedElements.ContainsKey(type))
            {
                involvedElements[type].Clear();
            }
        }

        /// <summary>
        /// Clears first, so the result holds exactly items. For a type not seen before, the clear
        /// does nothing and AddInvolvedElement creates the list.
        /// </summary>
        public void SetInvolvedElementList(string type, IEnumerable<Address> items)
        {
            ClearInvolvedElementList(type);
            foreach (Address elementAddress in items)
            {
                AddInvolvedElement(type, elementAddress);
            }
        }

        public void ClearInvolvedElementList()
        {
            ClearInvolvedElementList(DEFAULT_ELEMENT_TYPE);
        }       

        #endregion

        #region Public Methods

        #region (value) Properties

        /// <summary>
        /// Dispatches on T to the int, string or bool bag, converting value with Convert. For any
        /// other T the call does nothing.
        /// </summary>
        public void SetProperty<T>(string name, T value)
        {
            if (typeof(T) == typeof(int))
            {
                this.SetIntProperty(name, Convert.ToInt32(value));
            }
            else if (typeof(T) == typeof(string))
            {
                this.SetStringProperty(name, Convert.ToString(value));
            }
            else if (typeof(T) == typeof(bool))
            {
                this.SetBoolProperty(name, Convert.ToBoolean(value));
            }
        }

        /// <summary>
        /// The default is converted to the bag's type, and the stored or default value is boxed
        /// back to T through Convert.ChangeType. For T other than int, string or bool it throws
        /// NotImplementedException, so SetProperty ignores what GetProperty rejects.
        /// </summary>
        public T GetProperty<T>(string name, T defaultValue)
        {
            if (typeof(T) == typeof(int))
            {
                return (T)Convert.ChangeType(this.GetIntProperty(name, Convert.ToInt32(defaultValue)), typeof(T));
            }
            else if (typeof(T) == typeof(string))
            {
                return (T)Convert.ChangeType(this.GetStringProperty(name, Convert.ToString(defaultValue)), typeof(T));
            }
            else if (typeof(T) == typeof(bool))
            {
                return (T)Convert.ChangeType(this.GetBoolProperty(name, Convert.ToBoolean(defaultValue)), typeof(T));
            }
            throw new NotImplementedException();
        }

        #region int Properties
        /// <summary>
        /// Gives defaultValue when the name is missing. The bag itself is not changed.
        /// </summary>
        private int GetIntProperty(string name, int defaultValue)
        {
            int returnValue = defaultValue;
            if (this.intProperties.ContainsKey(name))
            {
                returnValue = this.intProperties[name];
            }

            return returnValue;
        }

        /// <summary>
        /// Adds or overwrites the entry, so one name holds at most one value per bag. The same name
        /// may still exist in the string or bool bag separately.
        /// </summary>
        private void SetIntProperty(string name, int value)
        {
            if (this.intProperties.ContainsKey(name))
            {
                this.intProperties[name] = value;
            }
            else
            {
                this.intProperties.Add(name, value);
            }
        }
        #endregion

        #region string properties
        private string GetStringProperty(string name, string defaultValue)
        {
            string returnValue = defaultValue;
            if (this.stringProperties.ContainsKey(name))
            {
                returnValue = this.stringProperties[name];
            }

            return returnValue;
        }

        private void SetStringProperty(string name, string value)
        {
            if (this.stringProperties.ContainsKey(name))
            {
                this.stringProperties[name] = value;
            }
            else
            {
                this.stringProperties.Add(name, value);
            }
        }
        #endregion

        #region bool properties
        private bool GetBoolProperty(string name, bool defaultValue)
        {
            bool returnValue = defaultValue;
            if (this.boolProperties.ContainsKey(name))
            {
                returnValue = this.boolProperties[name];
            }

            return returnValue;
        }

        private void SetBoolProperty(string name, bool value)
        {
            if (this.boolProperties.ContainsKey(name))
            {
                this.boolProperties[name] = value;
            }
            else
            {
                this.boolProperties.Add(name, value);
            }
        }
        #endregion
        #endregion

        #region (value-)List Properties

        /// <summary>
        /// Dispatches on T to the int, string or bool list bag. Convert.ChangeType returns a
        /// List&lt;T&gt; unchanged when T already matches, so the caller's list instance is stored,
        /// not a copy. Later changes to that list show up here. Any other T does nothing.
        /// </summary>
        public void SetPropertyList<T>(string name, List<T> value)
        {
            if (typeof(T) == typeof(int))
            {
                this.SetIntPropertyList(name, (List<int>)Convert.ChangeType(value, typeof(List<int>)));
            }
            else if (typeof(T) == typeof(string))
            {
                this.SetStringPropertyList(name, (List<string>)Convert.ChangeType(value, typeof(List<string>)));
            }
            else if (typeof(T) == typeof(bool))
            {
                this.SetBoolPropertyList(name, (List<bool>)Convert.ChangeType(value, typeof(List<bool>)));
            }
        }

        /// <summary>
        /// When the name exists, the stored list instance is returned, so adding to it changes this
        /// object. When it does not, a new empty list that is never stored is returned, and items
        /// added to it are lost. Other T values throw NotImplementedException.
        /// </summary>
        public List<T> GetPropertyList<T>(string name)
        {
            if (typeof(T) == typeof(int))
            {
                return (List<T>)Convert.ChangeType(this.GetIntPropertyList(name), typeof(List<T>));
            }
            else if (typeof(T) == typeof(string))
            {
                return (List<T>)Convert.ChangeType(this.GetStringPropertyList(name), typeof(List<T>));
            }
            else if (typeof(T) == typeof(bool))
            {
                return (List<T>)Convert.ChangeType(this.GetBoolPropertyList(name), typeof(List<T>));
            }
            throw new NotImplementedException();
        }

        #region int Properties
        /// <summary>
        /// Same pattern as the string and bool variants: a stored list or a new unstored empty one.
        /// </summary>
        private List<int> GetIntPropertyList(string name)
        {
            List<int> returnValue = new List<int>();
            if (this.intListProperties.ContainsKey(name))
            {
                returnValue = this.intListProperties[name];
            }

            return returnValue;
        }

        /// <summary>
        /// Replaces the whole list stored under the name. Items are not merged.
        /// </summary>
        private void SetIntPropertyList(string name, List<int> value)
        {
            if (this.intListProperties.ContainsKey(name))
            {
                this.intListProperties[name] = value;
            }
            else
            {
                this.intListProperties.Add(name, value);
            }
        }
        #endregion

        #region string properties
        private List<string> GetStringPropertyList(string name)
        {
            List<string> returnValue = new List<string>();
            if (this.stringListProperties.ContainsKey(name))
            {
                returnValue = this.stringListProperties[name];
            }

            return returnValue;
        }

        private void SetStringPropertyList(string name, List<string> value)
        {
            if (this.stringListProperties.ContainsKey(name))
            {
                this.stringListProperties[name] = value;
            }
            else
            {
                this.stringListProperties.Add(name, value);
            }
        }
        #endregion

        #region bool properties
        private List<bool> GetBoolPropertyList(string name)
        {
            List<bool> returnValue = new List<bool>();
            if (this.boolListProperties.ContainsKey(name))
            {
                returnValue = this.boolListProperties[name];
            }

            return returnValue;
        }

        private void SetBoolPropertyList(string name, List<bool> value)
        {
            if (this.boolListProperties.ContainsKey(name))
            {
                this.boolListProperties[name] = value;
            }
            else
            {
                this.boolListProperties.Add(name, value);
            }
        }
        #endregion
        #endregion

        #region DataTables

        /// <summary>
        /// Returns null for an unknown name. GetDataTableAsList and AddDataTable(string, ...)
        /// depend on this.
        /// </summary>
        public DataTable GetDataTable(string tableName)
        {
            return this.datasetProperties.Tables[tableName];
        }

        /// <summary>
        /// Returns null, not an empty list, when the table is missing, so callers must check. The
        /// row-to-object mapping is done by the ToList extension.
        /// </summary>
        public List<T> GetDataTableAsList<T>(string tableName) where T : class,new()
        {
            DataTable dataTable = GetDataTable(tableName);
            if (dataTable == null)
            {
                return null;
            }
            return dataTable.ToList<T>();
        }

        /// <summary>
        /// Adds the table only if no table with the same name is present. An existing table is
        /// never overwritten here, so use ReplaceDataTable to overwrite one.
        /// </summary>
        public void AddDataTable(DataTable dataTable)
        {
            if (!this.datasetProperties.Tables.Contains(dataTable.TableName))
            {
                this.datasetProperties.Tables.Add(dataTable);
            }
        }

        /// <summary>
        /// Creates a new <see cref="DataTable"/> based on the list of type <typeparamref name="T"/>. The <paramref name="tableName"/> will be used as the table name. The <paramref name="primaryKey"/> determines the column that will be used as the primary key for the table.
        /// </summary>
        public void ReplaceDataTable<T>(List<T> items, string tableName, string primaryKey)
        {
            // Builds the table from the items and marks primaryKey as its single key column.
            DataTable table = items.ToDataTable(tableName);
            table.PrimaryKey = new DataColumn[]{table.Columns[primaryKey]};
            ReplaceDataTable(table, tableName);
        }

        /// <summary>
        /// Removes first, so the add that follows cannot be skipped by AddDataTable's name check.
        /// The table is stored under its own TableName. If that differs from tableName, the table
        /// removed and the table added have different names.
        /// </summary>
        public void ReplaceDataTable(DataTable table, string tableName)
        {
            RemoveDataTable(tableName);
            AddDataTable(table);
        }

        /// <summary>
        /// Unknown names are ignored.
        /// </summary>
        public void RemoveDataTable(string tableName)
        {
            if (this.datasetProperties.Tables.Contains(tableName))
            {
                this.datasetProperties.Tables.Remove(tableName);
            }
        }
        #endregion

        #region Em Element Properties

        /// <summary>
        /// Searches by the PropertyName stored in each PropertyData, not by dictionary key, so it
        /// scans all properties of the address. It returns the first match found, or null if the
        /// address or the name is unknown.
        /// </summary>
        private PropertyData GetEmPropertyByPropertyName(Dictionary<Address, Dictionary<string, PropertyData>> dict, Address address, string propertyName)
        {
            PropertyData property = null;
            if (dict.ContainsKey(address))
            {
                foreach (PropertyData prop in dict[address].Values)
                {
                    if (prop.PropertyName == propertyName)
                    {
                        property = prop;
                        break;
                    }
                }
            }
            return property;
        }

        /// <summary>
        /// Direct two-level key lookup. It gives null if either the address or the key is missing.
        /// </summary>
        private PropertyData GetEmPropertyByPropertyKey(Dictionary<Address, Dictionary<string, PropertyData>> dict, Address address, string propertyKey)
        {
            PropertyData property = null;
            if (dict.ContainsKey(address) && dict[address].ContainsKey(propertyKey))
            {
                property = dict[address][propertyKey];
            }
            return property;
        }

        /// <summary>
        /// Creates the per-address dictionary on first use. Removing and then adding overwrites any
        /// existing entry under propertyKey.
        /// </summary>
        private void SetEmProperty(Dictionary<Address, Dictionary<string, PropertyData>> dict, Address address, string propertyKey, PropertyData property)
        {
            if (!dict.ContainsKey(address))
            {
                dict.Add(address, new Dictionary<string, PropertyData>());
            }

            Dictionary<string, PropertyData> addressData = dict[address];

            if (addressData.ContainsKey(propertyKey))
            {
                addressData.Remove(propertyKey);
            }
            addressData.Add(propertyKey, property);
        }

        /// <summary>
        /// Reads only the current values, not the snapshot.
        /// </summary>
        public PropertyData GetEmPropertyByPropertyName(Address address, string propertyName)
        {
            return GetEmPropertyByPropertyName(changedEmProperties, address, propertyName);
        }

        public PropertyData GetEmPropertyByPropertyKey(Address address, string propertyKey)
        {
            return GetEmPropertyByPropertyKey(changedEmProperties, address, propertyKey);
        }

        /// <summary>
        /// Retrieves all EM properties that are related to a certain key. For example, the property "E" for all measured points. The return value is a dictionary with the address of the element and the property data that belongs to the key.
        /// </summary>
        public Dictionary<Address, PropertyData> GetAllPropertiesByKey(string propertyKey)
        {
            Dictionary<Address, PropertyData> allPropertiesByKey = new Dictionary<Address,PropertyData>();

            foreach (KeyValuePair<Address, Dictionary<string, PropertyData>> nv in this.changedEmProperties)
            {
                if (nv.Value.ContainsKey(propertyKey))
                {
                    allPropertiesByKey.Add(nv.Key, nv.Value[propertyKey]);
                }
            }
            return allPropertiesByKey;
        }

        /// <summary>
        /// Writes to the current values only. The snapshot changes only when
        /// SaveOriginalPropertyValues runs.
        /// </summary>
        public void SetEmProperty(Address address, string propertyKey, PropertyData property)
        {
            SetEmProperty(changedEmProperties, address, propertyKey, property);
        }

        /// <summary>
        /// Replaces the snapshot with a copy of the current values, cloning each PropertyData. Call
        /// it before editing, so GetModifiedPropertyValues has a baseline to compare against.
        /// </summary>
        public void SaveOriginalPropertyValues()
        {
            originalEmProperties.Clear();
            foreach (Address address in this.changedEmProperties.Keys)
            {
                Dictionary<string, PropertyData> properties = new Dictionary<string, PropertyData>();
                foreach (KeyValuePair<string, PropertyData> nv in this.changedEmProperties[address])
                {
                    properties.Add(nv.Key, nv.Value.Clone());
                }

                this.originalEmProperties.Add(address, properties);
            }
        }

        /// <summary>
        /// Reports, per address, the current properties whose values differ from the snapshot. A
        /// property counts only if its key exists in the snapshot and both entries have the same
        /// PropertyName. Properties added after the snapshot are never reported. Addresses with
        /// nothing changed are left out.
        /// </summary>
        public Dictionary<Address, List<PropertyData>> GetModifiedPropertyValues()
        {
            Dictionary<Address, List<PropertyData>> changedElements = new Dictionary<Address, List<PropertyData>>();

            foreach (KeyValuePair<Address, Dictionary<string, PropertyData>> pair in this.changedEmProperties)
            {
                List<PropertyData> changedPropertyData = new List<PropertyData>();
                Address address = pair.Key;
                // An address missing from the snapshot gets an empty baseline, so none of its
                // properties are reported.
                Dictionary<string, PropertyData> oldProperties = new Dictionary<string, PropertyData>();
                if (this.originalEmProperties.ContainsKey(address))
                {
                    oldProperties = this.originalEmProperties[address];
                }
                foreach (KeyValuePair<string, PropertyData> changed in pair.Value)
                {
                    PropertyData oldProperty = null;
                    if (oldProperties.ContainsKey(changed.Key))
                    {
                        oldProperty = oldProperties[changed.Key];
                    }

                    if (oldProperty != null && changed.Value.PropertyName.Equals(oldProperty.PropertyName))
                    {
                        object newValue = changed.Value.GetValue();
                        object oldValue = oldProperty.GetValue();
                        // Both null means no change. Exactly one null means a change. Otherwise
                        // the values are compared with Equals. For example, a snapshot value of 5
                        // and a current value of 7 adds the current PropertyData, while 5 and 5
                        // adds nothing.
                        if (newValue == null)
                        {
                            if (oldValue != null)
                            {
                                changedPropertyData.Add(changed.Value);
                            }
                        }
                        else
                        {
                            if (oldValue == null)
                            {
                                changedPropertyData.Add(changed.Value);
                            }
                            else
                            {
                                if (!changed.Value.GetValue().Equals(oldProperty.GetValue()))
                                {
                                    changedPropertyData.Add(changed.Value);
                                }
                            }
                        }

                    }
                }
                if (changedPropertyData.Count > 0)
                {
                    changedElements.Add(address, changedPropertyData);
                }
            }

            return changedElements;
        }

        #endregion

        #region Method Results(value-)List

        /// <summary>
        /// Results are grouped into named lists. A list is created on first use, and the same
        /// result can be added more than once.
        /// </summary>
        public void AddMethodResult(string resultListName, MethodResult result)
        {
            if (!methodResults.ContainsKey(resultListName))
            {
                methodResults.Add(resultListName, new List<MethodResult>());
            }
            methodResults[resultListName].Add(result);
        }

        public void AddMethodResult(MethodResult result)
        {
            AddMethodResult(DEFAULT_ELEMENT_TYPE, result);
        }

        /// <summary>
        /// Returns the stored list itself when it exists, so changes made through it change this
        /// object. An unknown name returns a new empty list that is not stored.
        /// </summary>
        public List<MethodResult> GetMethodResults(string resultListName)
        {
            List<MethodResult> methodResultList = new List<MethodResult>();
            if (methodResults.ContainsKey(resultListName))
            {
                methodResultList = methodResults[resultListName];
            }
            return methodResultList;
        }

        public List<MethodResult> GetMethodResults()
        {
            return GetMethodResults(DEFAULT_ELEMENT_TYPE);
        }

        /// <summary>
        /// Empties the list but keeps the name. Unknown names are ignored.
        /// </summary>
        public void ClearMethodResults(string resultListName)
        {
            if (methodResults.ContainsKey(resultListName))
                methodResults[resultListName].Clear();
        }

        public void ClearMethodResults()
        {
            ClearMethodResults(DEFAULT_ELEMENT_TYPE);
        }

        #endregion

        #region Remarks
        /// <summary>
        /// Returns the live remark list. ClearAllData replaces it with a new instance.
        /// </summary>
        public List<BELROBEX.Common.ErrorCode> Remarks
        {
            get
            {
                return errorCodesRemarks;
            }
        }
        #endregion Remarks

        #region Debugging output

        /// <summary>
        /// For example, type "X" at step 3 gives "X Step: 3".
        /// </summary>
        public override string ToString()
        {
            return this.WizardType + " Step: " + this.WizardStep;
        }

        #endregion

        /// <summary>
        /// Named by the KnownType attribute. The DataContractSerializer calls it to learn which
        /// types derived from WCFWizardData may appear when serializing or deserializing.
        /// </summary>
        public static Type[] GetKnownTypes()
        {
            return AssemblyScanner.GetAllDerivedTypesFrom(typeof(WCFWizardData), true);
        }

        /// <summary>
        /// Makes a full copy by writing the object to a memory stream with DataContractSerializer
        /// and reading it back. The stream position must be reset to 0 before ReadObject, or
        /// reading would start at the end of the written data.
        /// </summary>
        public static T Clone<T>(T wizardData) where T : WCFWizardData
        {
            MemoryStream memoryStream = new MemoryStream();
            DataContractSerializer formatter = new DataContractSerializer(typeof(T));
            formatter.WriteObject(memoryStream, wizardData);
            memoryStream.Position = 0;
            return (T)formatter.ReadObject(memoryStream);
        }

        /// <summary>
        /// Builds a base WCFWizardData and copies all fields into it through ImportData. A derived
        /// type that does not override this gets a base-class clone.
        /// </summary>
        public virtual WCFWizardData Clone()
        {
            WCFWizardData clone = new WCFWizardData(this.WizardType);
            clone.ImportData(this);
            return clone;
        }

        #endregion
    }
}
