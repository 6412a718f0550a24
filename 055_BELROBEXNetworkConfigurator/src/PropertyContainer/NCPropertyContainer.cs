/*
 * Holds the properties of one network configuration element and links them to its configuration
 * database record. DatabaseId identifies the record and Dirty tells whether anything changed.
 * Serialize and Deserialize loop over all properties, which must implement ISerializable. The
 * helper region finds properties by name and reads or writes them, reporting propertyNotFound for
 * a missing name; list values travel as newline-separated strings, and dictionaries as
 * "key->value" list entries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.PropertyContainer
{
    public class NCPropertyContainer : Common.Model.PropertyContainer, BELROBEX.ConfigurationDatabaseAccess.ISerializable, INCPropertyContainer
    {
        private bool dirty = false;
        /// <summary>
        /// -1 means there is no database record yet; IsSerialized and Serialize test for it.
        /// </summary>
        private int databaseId = -1;
        private int ddMibID = -1;
        private ConfigDbAccess.PropertyHandlerType propertyHandlerType;

        internal NCPropertyContainer(ConfigDbAccess.PropertyHandlerType propertyHandlerType)
        {
            this.propertyHandlerType = propertyHandlerType;
        }

        public int DatabaseId
        {
            get
            {
                return databaseId;
            }

            set
            {
                databaseId = value;
                // The first database id assigned also becomes the DDMib id unless one was set
                // before; later ids leave it alone.
                if (ddMibID == -1)
                {
                    ddMibID = value;
                }
                // A new id marks the container for saving.
                Dirty = true;
            }
        }

        public int DDMibID
        {
            get
            {
                return ddMibID;
            }

            set
            {
                ddMibID = value;
            }
        }

        public virtual bool Dirty
        {
            get
            {
                return dirty;
            }
            set
            {
                dirty = value;
            }
        }

        public bool IsSerialized
        {
            get
            {
                return databaseId != -1;
            }
        }

        public virtual ConfigDbAccess.PropertyHandlerType GetDatabasePropertyHandlerId()
        {
            return propertyHandlerType;
        }

        /// <summary>
        /// Default for containers without shared properties: returning null makes each shared
        /// GenericNCProperty create its own shared value.
        /// </summary>
        public virtual GenericNCProperty<T> FindSharedProperty<T>(string propertyName, NCPropertyImplementation<T> propertyImplementation)
        {
            return null;
        }


        #region Eases up property handling, interface specific of the NC-Model (using only oldest in container)
        public List<string> AllPropertyNames
        {
            get { return GetPropertyNames(); }
        }

        public List<IProperty> AllProperties
        {
            get { return Properties; }
        }

        public virtual T GetPropertyValue<T>(string propertyName, ref MethodResult result)
        {
            // Returns default(T) when no property with that name has value type T. The result then
            // holds only propertyNotFound, even if a property of another type exists under that
            // name.
            T val = default(T);
            Property<T> prop = GetProperty(propertyName, ref result) as Property<T>;
            if (prop != null)
            {
                val = prop.GetValue(Selection.Configured).Value;                
            }
            else
            {
                result.Clear();
                result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
            }
            return val;
        }

        public List<T> GetPropertyValueList<T>(string propertyName, ref MethodResult result)
        {
            // Needs a list property of element type T; otherwise the method returns an empty list
            // and adds a propertyNotFound error.
            IGenericNCListProperty<T> prop = GetProperty(propertyName) as IGenericNCListProperty<T>;
            if (prop != null)
            {
                return prop.ValueList;
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
                return new List<T>();
            }
        }

        public Dictionary<TKey, TValue> GetPropertyDictionary<TKey, TValue>(string propertyName, ref MethodResult result)
        {
            // Example: entries "a->1", "", "b->2" give keys a and b with values 1 and 2 after
            // conversion, and the empty entry is skipped. Each remaining entry must contain "->",
            // parts after a second "->" are ignored, and a repeated key makes ToDictionary throw.
            List<string> propertyValueList = GetPropertyValueList<string>(propertyName, ref result);
            var filteredList = propertyValueList.Where(s => !string.IsNullOrEmpty(s));
            var keyValues = filteredList.Select(kv => kv.Split(new string[] { "->" }, StringSplitOptions.None));
            return keyValues.ToDictionary(kv => (TKey)Convert.ChangeType(kv[0], typeof(TKey)), kv => (TValue)Convert.ChangeType(kv[1], typeof(TValue)));
        }

        public bool SetPropertyDictionary<TKey, TValue>(string propertyName, Dictionary<TKey, TValue> newValue, ref MethodResult result)
        {
            List<string> propertyValueList = newValue
                .Select(kv => kv.Key + "->" + kv.Value)
                .ToList();

            // The explicit type argument selects the generic overload, so the target must be a
            // list property of strings rather than a plain string property.
            return SetPropertyValueList<string>(propertyName, propertyValueList, ref result);
        }

        public virtual bool SetPropertyValue<T>(string propertyName, T newValue, ref MethodResult result)
        {
            GenericPropertyData<T> data = new GenericPropertyData<T>();
            data.PropertyName = propertyName;
            data.Value = newValue;
            data.ValueNotValid = false;

            // The return value is passed through unchanged even when the error code is remapped
            // below.
            bool ok = SetPropertyData(data, ref result);
            if (!result.Success && result.Contains(ErrorCode.ErrorDomain.NetworkConfiguration, (int)NCErrorCode.PropertyIsNotReadOnly))
            {
                // map wrong error code (sometimes used by the EM) to NC specific error code
                result.Clear();
                result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
            }
            return ok;
        }

        public virtual bool SetPropertyValueList(string propertyName, List<string> newValue, ref MethodResult result)
        {
            // Joined with Environment.NewLine, the same separator GenericNCListProperty splits on,
            // so a string list property reads the value back as separate items.
            string data = newValue.ToSeparatedString(Environment.NewLine);
            return SetPropertyValue<string>(propertyName, data, ref result);
        }

        public virtual bool SetPropertyValueList<T>(string propertyName, List<T> newValue, ref MethodResult result)
        {
            bool successfullyDone = false;
            IGenericNCListProperty<T> prop = GetProperty(propertyName) as IGenericNCListProperty<T>;
            if (prop != null)
            {
                successfullyDone = prop.SetValueList(newValue, ref result);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
            }
            return successfullyDone;
        }

        public PropertyData GetPropertyData(string propertyName, ref MethodResult result)
        {
            IProperty prop = GetProperty(propertyName, ref result);
            if (prop != null)
            {
                return prop.GetPropertyData(Selection.Configured, ref result);
            }
            // Any error from the lookup is replaced by propertyNotFound.
            result.Clear();
            result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
            return null;
        }

        public string GetPropertyDataString(string propertyName, ref MethodResult result)
        {
            // Returns null for an unknown name, whereas GetPropertyDataAsString returns an empty
            // string; neither clears the result first.
            IProperty prop = GetProperty(propertyName);
            if (prop != null)
            {
                return prop.GetPropertyValueAsString(Selection.Configured, ref result);
            }
            result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
            return null;
        }


        public List<PropertyData> GetPropertyData(ICollection<string> propertyNames, ref MethodResult result)
        {
            // A null or empty name collection means every property of the container.
            if (propertyNames == null || propertyNames.Count == 0)
            {
                propertyNames = new List<string>(AllPropertyNames);
            }
            List<PropertyData> data = new List<PropertyData>();
            foreach (string propertyName in propertyNames)
            {
                // Each name gets its own result. Only successful reads are returned, and failures
                // are added to the caller's result without stopping the loop.
                MethodResult mr = MethodResult.OK;
                PropertyData pd = GetPropertyData(propertyName, ref mr);
                if (mr.Success && pd != null)
                {
                    data.Add(pd);
                }
                else
                {
                    result.AddErrorCodes(mr);
                }
            }
            return data;
        }

        public virtual bool SetPropertyData(PropertyData propertyData, ref MethodResult result)
        {
            bool ok = false;
            // A null propertyData is reported as propertyNotFound.
            IProperty prop = (propertyData != null) ? GetProperty(propertyData.PropertyName, ref result) : null;
            if (prop != null)
            {
                ok = prop.SetPropertyDataWithValidation(propertyData, SetTo.SuppliedValue, ref result);
            }
            else
            {
                result.Clear();
                result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
            }
            return ok;
        }

        public string GetPropertyDataAsString(string propertyName, ref MethodResult result)
        {
            IProperty prop = GetProperty(propertyName);
            if (prop != null)
            {
                return prop.GetPropertyValueAsString(Selection.Configured, ref result);
            }
            result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
            return "";
        }


        public void SetPropertyData(string propertyName, string propertyValue, ref MethodResult result)
        {
            IProperty prop = GetProperty(propertyName);
            if (prop != null)
            {
                prop.SetPropertyDataWithValidation(propertyValue, SetTo.SuppliedValue, ref result);
            }
            else
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.propertyNotFound));
            }
        }

        #endregion


        public virtual void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // Nothing is written when no change was recorded.
            if (dirty)
            {
                if (this.DatabaseId != -1)
                {
                    // Properties are written in container order, and the loop stops at the first
                    // failure, leaving later properties unsaved. The foreach cast throws if a
                    // property is not ISerializable.
                    foreach (ConfigurationDatabaseAccess.ISerializable iS in this.AllProperties)
                    {
                        iS.Serialize(database, transactionId, ref result);
                        if (!result.Success)
                        {
                            break;
                        }
                    }
                }
                else
                {
                    // A dirty container without a record gets an elementNotFound error, so it
                    // stays dirty.
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.elementNotFound, "Unexpected database ID while serializing ElementNc!"));
                }
            }

            // Cleared only when saving succeeded, so a failed save is retried.
            if (result.Success)
            {
                dirty = false;
            }
        }

        public virtual void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            // Deserialize properties
            if (this.AllProperties.Count > 0)
            {
                // The configuration ids for this container's record and handler type are fetched
                // once and passed to every property. They are null when the database is not a
                // ConfigDbAccess, and NCConfiguredValue then reports InvalidContext.
                List<System.ComponentModel.INotifyPropertyChanged> configointIds = (database as ConfigDbAccess)?.GetConfiguredDatabasePropertiesForPropertyType(-1,
                    GetDatabasePropertyHandlerId(), this.DatabaseId, ref result);

                foreach (ConfigurationDatabaseAccess.ISerializable iS in this.AllProperties)
                {
                    // Each property gets its own result; failures are added to the caller's result.
                    MethodResult mr = MethodResult.OK;
                    iS.Deserialize(database, ref mr, configointIds);
                    if (!mr.Success)
                    {
                        result.AddErrorCodes(mr);
                    }
                }
            }
            // The container counts as clean after loading, even when some properties failed.
            dirty = false;
        }

        public virtual void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            throw new NotImplementedException();
        }


    }
}
