/*
 * Stores measurements in the configuration database and reads them back, using typed property
 * handlers fetched for each value. Serialize inserts the measurement row only while DatabaseId is
 * -1. It then writes the parameter properties marked SerializeToDatabase and one linked-element
 * row per monitored element, and after that rewrites the persistent properties. Deserialize reads
 * back parameters and persistent properties, rebuilds monitored elements from their linked-element
 * rows through addresses, and recreates Result objects. Unserialize removes results, linked
 * elements and the measurement row, in that order. A list is stored as a "<name>Count" entry plus
 * one entry per item, named "<name>0", "<name>1" and so on.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkMonitor.Assurance
{
    public class MeasurementSerializer : IMeasurementSerializer
    {
        /// <summary>
        /// Resolved from the IoC container on every access, so each call below fetches the database
        /// instance again rather than holding one.
        /// </summary>
        private IConfigDbAccess Database
        {
            get { return IoContainer.Container.GetInstanceOf<IConfigDbAccess>(); }
        }

        /// <summary>
        /// Reflects over the runtime type of the measurement's parameters object, not a declared
        /// type. It maps each marked property to its attribute, which supplies the stored name and
        /// the serialization kind.
        /// </summary>
        private Dictionary<PropertyInfo, SerializeToDatabase> SerializableParameters(IMeasurement measurement)
        {
            var parameters = measurement.GetMeasurementParameters();
            return parameters.GetType().GetPropertiesMarkedSerializeToDatabase();
        }

        /// <summary>
        /// Same reflection as SerializableParameters, applied to the runtime type of the
        /// persistent-properties object.
        /// </summary>
        private Dictionary<PropertyInfo, SerializeToDatabase> SerializableProperties(IMeasurement measurement)
        {
            var properties = measurement.GetPersistentProperties();
            return properties.GetType().GetPropertiesMarkedSerializeToDatabase();
        }

        /// <summary>
        /// A null handler or a value of the wrong list type leaves that property unwritten.
        /// Failures are reported through result.
        /// </summary>
        void SerializeProperty(int transactionId, string propName, object propValue, long databaseId, PropertySerializationType t, ref MethodResult result)
        {
            // The branch is chosen by t. A value matching none of the six kinds writes nothing and
            // leaves result untouched. Every write uses the same transaction and owner id.
            if (t == PropertySerializationType.IntProp)
            {
                var propHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (propHandler != null)
                {
                    // Convert.ToInt32 accepts any IConvertible value, such as an enum or a long. A
                    // null value converts to 0.
                    var intProp = Convert.ToInt32(propValue);
                    propHandler.Write(transactionId, propName, intProp, true, databaseId, String.Empty, ref result);
                }
            }
            else if (t == PropertySerializationType.BoolProp)
            {
                var propHandler = Database.GetPropertyHandler<bool>(typeof(bool), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (propHandler != null)
                {
                    var boolProp = Convert.ToBoolean(propValue);
                    propHandler.Write(transactionId, propName, boolProp, true, databaseId, String.Empty, ref result);
                }
            }
            else if (t == PropertySerializationType.StringProp)
            {
                var propHandler = Database.GetPropertyHandler<string>(typeof(string), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (propHandler != null)
                {
                    var stringProp = Convert.ToString(propValue);
                    propHandler.Write(transactionId, propName, stringProp, true, databaseId, String.Empty, ref result);
                }
            }
            else if (t == PropertySerializationType.IntListProp)
            {
                var propHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                // The cast yields null when the value is not exactly a List<int>, which skips the
                // whole branch.
                var intList = propValue as List<int>;
                if (propHandler != null && intList != null)
                {
                    // For propName "Ports" and list [5, 7], this writes PortsCount = 2, then
                    // Ports0 = 5 and Ports1 = 7. DeserializeToObject reads these names back in the
                    // same layout.
                    propHandler.Write(transactionId, propName + "Count", intList.Count, true, databaseId, String.Empty, ref result);
                    for (var i = 0; i < intList.Count; i++)
                    {
                        propHandler.Write(transactionId, propName + i, intList[i], true, databaseId, String.Empty, ref result);
                    }
                }
            }
            else if (t == PropertySerializationType.StringListProp)
            {
                // Two handlers are needed here: the count is stored as an int and each item as a
                // string.
                var intPropHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                var stringPropHandler = Database.GetPropertyHandler<string>(typeof(string), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                var stringList = propValue as List<string>;
                if (stringPropHandler != null && stringList != null)
                {
                    intPropHandler.Write(transactionId, propName + "Count", stringList.Count, true, databaseId, String.Empty, ref result);
                    for (var i = 0; i < stringList.Count; i++)
                    {
                        stringPropHandler.Write(transactionId, propName + i, stringList[i], true, databaseId, String.Empty, ref result);
                    }
                }
            }
            else if (t == PropertySerializationType.BoolListProp)
            {
                // Same layout as the other lists: an int count under "<name>Count", then one bool
                // entry per index.
                var intPropHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                var propHandler = Database.GetPropertyHandler<bool>(typeof(bool), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                var boolList = propValue as List<bool>;
                if (propHandler != null && boolList != null)
                {
                    intPropHandler.Write(transactionId, propName + "Count", boolList.Count, true, databaseId, String.Empty, ref result);
                    for (var i = 0; i < boolList.Count; i++)
                    {
                        propHandler.Write(transactionId, propName +i, boolList[i], true, databaseId, String.Empty, ref result);
                    }
                }
            }
        }

        /// <summary>
        /// Deserializes into the parameters object, the same object whose properties were reflected
        /// in SerializableParameters.
        /// </summary>
        private void DeserializeParameter(IMeasurement measurement, string propName, PropertyInfo property, PropertySerializationType t)
        {
            this.DeserializeToObject(measurement.DatabaseId, propName, property, t, measurement.GetMeasurementParameters());
        }

        /// <summary>
        /// Deserializes into the persistent-properties object returned by the measurement.
        /// </summary>
        private void DeserializeProperty(IMeasurement measurement, string propName, PropertyInfo property, PropertySerializationType t)
        {
            this.DeserializeToObject(measurement.DatabaseId, propName, property, t, measurement.GetPersistentProperties());
        }

        /// <summary>
        /// Uses a local MethodResult, so read failures are not reported to the caller. Every read
        /// passes -1 as the transaction id and owner id ownerDbId. The PropertyInfo must belong to
        /// deserializedObject's type for SetValue to succeed.
        /// </summary>
        private void DeserializeToObject(long ownerDbId, string propName, PropertyInfo property, PropertySerializationType t, object deserializedObject)
        {
            var result = MethodResult.OK;
            if (t == PropertySerializationType.IntProp)
            {
                var propHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (propHandler != null)
                {
                    bool validRecord;
                    var intProp = propHandler.Read(-1, propName, ownerDbId, String.Empty, out validRecord, ref result);
                    property.SetValue(deserializedObject, intProp, null);
                }
            }
            else if (t == PropertySerializationType.BoolProp)
            {
                var propHandler = Database.GetPropertyHandler<bool>(typeof(bool), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (propHandler != null)
                {
                    bool validRecord;
                    var intProp = propHandler.Read(-1, propName, ownerDbId, String.Empty, out validRecord, ref result);
                    property.SetValue(deserializedObject, intProp, null);
                }
            }
            else if (t == PropertySerializationType.StringProp)
            {
                var propHandler = Database.GetPropertyHandler<string>(typeof(string), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (propHandler != null)
                {
                    bool validRecord;
                    var stringProp = propHandler.Read(-1, propName, ownerDbId, String.Empty, out validRecord, ref result);
                    // A null string leaves the property at its current value instead of converting
                    // null.
                    if (stringProp != null)
                    {
                        // Lets a property of a non-string type be stored as text. For example, a
                        // value written as "42" through Convert.ToString is turned back into the
                        // int 42 when the property type is int.
                        var convertedProp = Convert.ChangeType(stringProp, property.PropertyType);
                        property.SetValue(deserializedObject, convertedProp, null);
                    }
                }
            }
            else if (t == PropertySerializationType.IntListProp)
            {
                var propHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (propHandler != null)
                {
                    bool validRecord;
                    // The count entry is read first and drives the loop. A count of 0 produces an
                    // empty list, which still replaces the property.
                    var count = propHandler.Read(-1, propName + "Count", ownerDbId, String.Empty, out validRecord, ref result);
                    var intList = new List<int>();
                    for (var i = 0; i < count; i++)
                    {
                        var value = propHandler.Read(-1, propName + i, ownerDbId, String.Empty, out validRecord, ref result);
                        intList.Add(value);
                    }
                    // Assigns a newly built list, replacing any list instance the property held
                    // before.
                    property.SetValue(deserializedObject, intList, null);
                }
            }
            else if (t == PropertySerializationType.BoolListProp)
            {
                var intPropHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                var propHandler = Database.GetPropertyHandler<bool>(typeof(bool), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (propHandler != null && intPropHandler != null)
                {
                    bool validRecord;
                    // The count comes from the int handler, while the items are read with the bool
                    // handler.
                    var count = intPropHandler.Read(-1, propName + "Count", ownerDbId, String.Empty, out validRecord, ref result);
                    var boolList = new List<bool>();
                    for (var i = 0; i < count; i++)
                    {
                        var value = propHandler.Read(-1, propName + i, ownerDbId, String.Empty, out validRecord, ref result);
                        boolList.Add(value);
                    }
                    property.SetValue(deserializedObject, boolList, null);
                }
            }
            else if (t == PropertySerializationType.StringListProp)
            {
                var intPropHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                var stringPropHandler = Database.GetPropertyHandler<string>(typeof(string), ConfigDbAccess.PropertyHandlerType.MeasurementPropertyHandler, ref result);
                if (stringPropHandler != null && intPropHandler != null)
                {
                    bool validRecord;
                    // The count is read as an int, and each item under "<name><index>" is read as
                    // a string.
                    var count = intPropHandler.Read(-1, propName + "Count", ownerDbId, String.Empty, out validRecord, ref result);
                    var stringList = new List<string>();
                    for (var i = 0; i < count; i++)
                    {
                        var value = stringPropHandler.Read(-1, propName + i, ownerDbId, String.Empty, out validRecord, ref result);
                        stringList.Add(value);
                    }
                    property.SetValue(deserializedObject, stringList, null);
                }
            }
        }

        #region Implementation of IMeasurementSerializer

        /// <summary>
        /// Returns the measurement's database id, either the existing one or the newly inserted
        /// one. The returned id is not written back to measurement.DatabaseId here.
        /// </summary>
        public long Serialize(IMeasurement measurement, int transactionId, ref MethodResult result)
        {
            var id = measurement.DatabaseId;
            // -1 marks a measurement not yet stored. Only then are the row, its parameters and its
            // linked elements written. A stored measurement only gets its persistent properties
            // rewritten below.
            if (id == -1L)
            {
                var dbMeasurement = new Belrobex_Measurement
                                        {
                                            Measurement_Name = measurement.Name,
                                            Measurement_Type = measurement.GetMeasurementParameters().Summary.Type
                                        };
                // The inserted id is narrowed to int before being kept in the long id. The
                // linked-element rows below use the same int value.
                id = (int) Database.InsertMeasurement(transactionId, dbMeasurement, ref result);

                // serialize measurement parameters
                var owner = measurement.GetMeasurementParameters();
                foreach (var kvp in SerializableParameters(measurement))
                {
                    // A non-empty DbPropertyName on the attribute overrides the reflected property
                    // name as the stored key.
                    var propName = String.IsNullOrEmpty(kvp.Value.DbPropertyName) ? kvp.Key.Name : kvp.Value.DbPropertyName;
                    var propValue = kvp.Key.GetValue(owner, null);
                    var propType = kvp.Value.DatabaseType;
                    SerializeProperty(transactionId, propName, propValue, id, propType, ref result);
                }

                // serialize linked elements
                foreach (var pair in measurement.MonitoredElements)
                {
                    var dbLinkedElement = new Belrobex_Measurement_Linked_Element();
                    dbLinkedElement.Lnk_Belrobex_Measurements = (int) id;
                    dbLinkedElement.Role_Name = pair.Key;

                    // Each monitored element fills exactly one foreign-key column. A Service goes
                    // to services, a Connection to connections, and any other type to network
                    // elements. All three are cast to IPropertyContainerNM to get DbId.
                    if (pair.Value is Service)
                    {
                        dbLinkedElement.Lnk_Belrobex_Services = ((IPropertyContainerNM) pair.Value).DbId;
                    }
                    else if (pair.Value is Connection)
                    {
                        dbLinkedElement.Lnk_Belrobex_Connections = ((IPropertyContainerNM) pair.Value).DbId;
                    }
                    else
                    {
                        //pair.Value is NetworkElement
                        dbLinkedElement.Lnk_Belrobex_NetworkElements = ((IPropertyContainerNM) pair.Value).DbId;
                    }

                    Database.InsertMeasurementLinkedElement(transactionId, dbLinkedElement, ref result);
                }
            }
            // Persistent properties are written only once a real id exists. If the id is still -1,
            // they are skipped.
            if (id != -1L)
            {
                // serialize measurement properties (validity, etc)
                this.SerializePersistentProperties(measurement, id, transactionId, ref result);
            }

            return id;
        }

        /// <summary>
        /// Results are unserialized first, then the linked elements, then the measurement row
        /// itself. Linked elements are fetched with transaction id -1 and deleted only if that
        /// fetch succeeded. DeleteMeasurement runs whatever result says.
        /// </summary>
        public void Unserialize(IMeasurement measurement, int transactionId, ref MethodResult result)
        {
            foreach (var res in measurement.Results.Values)
            {
                res.Unserialize(Database, transactionId, ref result);
            }
            var dbLinkedElements = Database.GetAllLinkedElementsForMeasurement(-1, measurement.DatabaseId, ref result);
            if (result.Success && dbLinkedElements != null)
            {
                foreach (var lnkE in dbLinkedElements)
                {
                    Database.DeleteMeasurementLinkedElement(transactionId, lnkE.Measurement_Link_Id, ref result);
                }
            }
            Database.DeleteMeasurement(transactionId, measurement.DatabaseId, ref result);
        }

        /// <summary>
        /// Restores state into an existing measurement object. Database lookups use
        /// measurement.DatabaseId, not an id taken from dbMeasurement. Only Measurement_Type is
        /// copied from dbMeasurement.
        /// </summary>
        public void Deserialize(INetworkMonitor networkMonitor, IMeasurement measurement, Belrobex_Measurement dbMeasurement, ref MethodResult result)
        {
            measurement.GetMeasurementParameters().Summary.Type = dbMeasurement.Measurement_Type;

            // deserialize measurement parameters
            foreach (var kvp in SerializableParameters(measurement))
            {
                var propName = String.IsNullOrEmpty(kvp.Value.DbPropertyName) ? kvp.Key.Name : kvp.Value.DbPropertyName;
                var propType = kvp.Value.DatabaseType;
                DeserializeParameter(measurement, propName, kvp.Key, propType);
            }

            // deserialize persistent properties
            foreach (var kvp in this.SerializableProperties(measurement))
            {
                var propName = String.IsNullOrEmpty(kvp.Value.DbPropertyName) ? kvp.Key.Name : kvp.Value.DbPropertyName;
                var propType = kvp.Value.DatabaseType;
                DeserializeProperty(measurement, propName, kvp.Key, propType);
            }

            // deserialize linked elements
            var dbLinkedElements = Database.GetAllLinkedElementsForMeasurement(-1, measurement.DatabaseId, ref result);
            if (result.Success && dbLinkedElements != null)
            {
                foreach(var dbLinkedElement in dbLinkedElements)
                {
                    Address address = null;
                    // A row is matched in a fixed order: service, then connection, then network
                    // element. The first non-null foreign key decides the address kind.
                    if (dbLinkedElement.Lnk_Belrobex_Services != null)
                    {
                        address = Address.CreateServiceAddress((int) dbLinkedElement.Lnk_Belrobex_Services);
                    }
                    else if (dbLinkedElement.Lnk_Belrobex_Connections != null)
                    {
                        address = Address.CreateExternalLanAddress((int) dbLinkedElement.Lnk_Belrobex_Connections);
                    }
                    else if (dbLinkedElement.Lnk_Belrobex_NetworkElements != null)
                    {
	                    // A network-element row has no address stored directly, so the element
	                    // record is loaded and its address derived from it.
	                    var dbBelrobexNetworkElement = Database.GetNetworkElement(-1, (int) dbLinkedElement.Lnk_Belrobex_NetworkElements, ref result);
                        if (result.Success && dbBelrobexNetworkElement != null)
                        {
                            address = dbBelrobexNetworkElement.GetAddressFromDBNetworkElement();
                        }
                    }
                    if (address != null)
                    {
                        // An address that does not resolve to a live element is skipped, so that
                        // link is not restored.
                        var element = networkMonitor.GetElement<IMonitoredElement>(address, ref result);
                        if (result.Success && element != null)
                        {
                            measurement.AddMonitoredElement(dbLinkedElement.Role_Name, element);
                        }
                    }
                }
            }

            // deserialize results
            var dbResults = Database.GetAllMeasurementResultsForMeasurement(-1, measurement.DatabaseId, ref result);
            if (result.Success && dbResults != null)
            {
                foreach (var dbMr in dbResults)
                {
                    // The database result id becomes both the Result's id and its key in
                    // measurement.Results. The Result is added before it is deserialized.
                    var resultId = (int) dbMr.Measurement_Result_Id;
                    var res = new Result(resultId, measurement, measurement.ResultDetailsTypeName);
                    measurement.Results.Add(resultId, res);
                    res.Deserialize(this.Database, ref result, dbMr);
                }
            }
        }

        /// <summary>
        /// Wraps the writes in a transaction of its own. The finally block closes the transaction
        /// even if a write throws, passing result.Success to the close call. transactionId starts
        /// at -1, so a failed CreateTransactionContext still reaches the close with -1.
        /// </summary>
        public void SerializePersistentProperties(IMeasurement measurement, ref MethodResult result)
        {
            var transactionId = -1;
            try
            {
                transactionId = Database.CreateTransactionContext(ref result, true);
                this.SerializePersistentProperties(measurement, measurement.DatabaseId, transactionId, ref result);
            }
            finally
            {
                Database.CloseDatabaseTransaction(transactionId, result.Success, ref result);
            }
        }

        /// <summary>
        /// Rereads each value from GetPersistentProperties on every iteration, so the current
        /// values are written under the given owner id and transaction.
        /// </summary>
        private void SerializePersistentProperties(IMeasurement measurement, long databaseId, int transactionId, ref MethodResult result)
        {
            foreach (var kvp in this.SerializableProperties(measurement))
            {
                var propName = String.IsNullOrEmpty(kvp.Value.DbPropertyName) ? kvp.Key.Name : kvp.Value.DbPropertyName;
                var propValue = kvp.Key.GetValue(measurement.GetPersistentProperties(), null);
                var propType = kvp.Value.DatabaseType;
                this.SerializeProperty(transactionId, propName, propValue, databaseId, propType, ref result);
            }
        }

        #endregion
    }
}
