/*
 * Holds one measurement result, whose details object is created by type name through the result
 * factory, and persists it to the configuration database. DatabaseId stays -1 until a row is
 * inserted or read back; that id decides between insert and update and keys every property value
 * written or read. Stop stamps the stop time, publishes the summary and then saves in a
 * transaction of its own. Serialize writes the row and then each property marked for the database,
 * Deserialize refills Details from a row, and Unserialize deletes it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;

namespace BELROBEX.NetworkMonitor
{
    public class Result : IResult, ISerializable
    {
        /// <summary>
        /// Supplies the address prefix and the database id that the stored row links to.
        /// </summary>
        private IMeasurement measurement;

        public int Id { get; set; }
        public long DatabaseId { get; private set; }

        /// <summary>
        /// Built on each read from the measurement's address plus Id, so changing Id changes the
        /// address.
        /// </summary>
        public Address Address
        {
            get
            {
                return Address.CreateResultAddress(measurement.Address, Id);
            }
        }

        public DateTime StartTime
        {
            get
            {
                return Details.Summary.Started;
            }
        }

        public ResultDetails Details { get; set; }

        /// <summary>
        /// These three are resolved from the container on every access rather than held in fields.
        /// </summary>
        private INMAssuranceNotificationHandler AssuranceNotificationHandler => IoContainer.Container.GetInstanceOf<INMAssuranceNotificationHandler>();
        private IResultFactory ResultFactory => IoContainer.Container.GetInstanceOf<IResultFactory>();
        private IConfigDbAccess Database => IoContainer.Container.GetInstanceOf<IConfigDbAccess>();

        /// <summary>
        /// SendNotification and ChangeSubscription use this directly created handler, whereas Stop
        /// goes through the container-resolved one.
        /// </summary>
        private NMAssuranceNotificationHandler assuranceNotificationHandler = new NMAssuranceNotificationHandler();

        /// <summary>
        /// Requires an IResultFactory in the container; the start time is the construction time,
        /// and DatabaseId -1 makes the first save an insert.
        /// </summary>
        public Result(int id, IMeasurement measurement, string resultDetailsTypeName)
        {
            this.Id = id;
            this.measurement = measurement;
            Details = ResultFactory.CreateResultDetails(resultDetailsTypeName);
            Details.Summary.Type = resultDetailsTypeName;
            Details.Summary.Started = DateTime.Now;
            DatabaseId = -1;
        }

        public void Stop()
        {
            // Setting Stopped first means both the notification and the saved row carry the stop
            // time.
            Details.Summary.Stopped = DateTime.Now;
            AssuranceNotificationHandler.ResultSummaryChanged(this.Address, Details.Summary);
            Serialize();
        }

        public void SendNotification()
        {
            assuranceNotificationHandler.ResultDetailsChanged(Address, Details);
        }

        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {
            assuranceNotificationHandler.ChangeSubscription(profile, type);
        }

        /// <summary>
        /// Opens a transaction and writes only if it was created successfully. It closes the
        /// transaction in finally even if writing throws, passing res.Success as the outcome flag
        /// so any failure recorded during the write is reported at close.
        /// </summary>
        internal void Serialize()
        {
            var db = Database;
            MethodResult res = MethodResult.OK;

            int transactionId = -1;

            try
            {
                transactionId = db.CreateTransactionContext(ref res, true);
                if (res.Success)
                {
                    this.Serialize(db, transactionId, ref res);
                }
            }
            finally
            {
                Database.CloseDatabaseTransaction(transactionId, res.Success, ref res);
            }
        }

        /// <summary>
        /// Row first, then properties: the property handlers key their values on DatabaseId, which
        /// only exists after the insert.
        /// </summary>
        public void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            var dbEntry = new Belrobex_Measurement_Result();
            dbEntry.Measurement_Result_Id = Id;
            dbEntry.Measurement_Result_StartTime = Details.Summary.Started;
            dbEntry.Measurement_Result_StopTime = null;
            // A stop time not after the start time stores null; e.g. Started 10:00 with Stopped
            // 09:00 stores null, while Stopped 10:05 stores 10:05.
            if (Details.Summary.Stopped > Details.Summary.Started)
            {
                dbEntry.Measurement_Result_StopTime = Details.Summary.Stopped;
            }
            dbEntry.Lnk_Belrobex_Measurements = measurement.DatabaseId;

            if (DatabaseId == -1)
            {
                // The id returned by the insert is kept so later saves update the same row.
                DatabaseId = database.InsertMeasurementResult(transactionId, dbEntry, ref result);
            }
            else
            {
                dbEntry.Result_Id = DatabaseId;
                database.UpdateMeasurementResult(transactionId, dbEntry, ref result);
            }

            // Properties are written only when the row write succeeded; the first property failure
            // adds its error codes and stops the loop, leaving later properties unwritten.
            if (result.Success)
            {
                var props = Details.GetType().GetPropertiesMarkedSerializeToDatabase();
                foreach (var prop in props)
                {
                    // A non-empty DbPropertyName overrides the CLR property name as the stored
                    // key.
                    string propName = string.IsNullOrEmpty(prop.Value.DbPropertyName) ? prop.Key.Name : prop.Value.DbPropertyName;
                    object propValue = prop.Key.GetValue(Details, null);
                    PropertySerializationType propType = prop.Value.DatabaseType;
                    // Failures inside SerializeProperty are passed on to the caller's result.
                    MethodResult propertySaveResult = SerializeProperty(database, transactionId, propName, propValue, propType);
                    if (!propertySaveResult.Success)
                    {
                        result.AddErrorCodes(propertySaveResult);
                        break;
                    }
                }
            }
        }


        /// <summary>
        /// Picks a typed property handler by serialization type and writes under DatabaseId. An
        /// unrecognised type or a null handler writes nothing, and the returned result is whatever
        /// the handler lookup and writes set.
        /// </summary>
        private MethodResult SerializeProperty(IConfigDbAccess database, int transactionId, string propName, object propValue, PropertySerializationType t)
        {
            var resultSave = MethodResult.OK;

            if (t == PropertySerializationType.IntProp)
            {
                var propHandler = database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementResultPropertyHandler, ref resultSave);
                if (propHandler != null)
                {
                    // Convert.ToInt32 turns null into 0.
                    int val = Convert.ToInt32(propValue);
                    propHandler.Write(transactionId, propName, val, true, DatabaseId, "", ref resultSave);
                }
            }
            else if (t == PropertySerializationType.BoolProp)
            {
                var propHandler = database.GetPropertyHandler<bool>(typeof(bool), ConfigDbAccess.PropertyHandlerType.MeasurementResultPropertyHandler, ref resultSave);
                if (propHandler != null)
                {
                    bool val = Convert.ToBoolean(propValue);
                    propHandler.Write(transactionId, propName, val, true, DatabaseId, "", ref resultSave);
                }
            }
            else if (t == PropertySerializationType.StringProp)
            {
                var propHandler = database.GetPropertyHandler<string>(typeof(string), ConfigDbAccess.PropertyHandlerType.MeasurementResultPropertyHandler, ref resultSave);
                if (propHandler != null)
                {
                    // Convert.ToString turns null into an empty string.
                    string val = Convert.ToString(propValue);
                    propHandler.Write(transactionId, propName, val, true, DatabaseId, "", ref resultSave);
                }
            }
            else if (t == PropertySerializationType.IntListProp)
            {
                var propHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementResultPropertyHandler, ref resultSave);
                // A value that is not a List<int>, including null, writes nothing.
                var propList = propValue as List<int>;
                if (propHandler != null && propList != null)
                {
                    // A list is flattened into a count key plus one key per index; e.g. name Hops
                    // with [3, 5] writes HopsCount=2, Hops0=3 and Hops1=5, which
                    // DeserializeProperty reads back in the same layout.
                    propHandler.Write(transactionId, propName + "Count", propList.Count, true, DatabaseId, "", ref resultSave);
                    for (int i = 0; i < propList.Count; ++i)
                    {
                        propHandler.Write(transactionId, propName + i, propList[i], true, DatabaseId, "", ref resultSave);
                    }
                }
            }

            return resultSave;
        }

        /// <summary>
        /// Mirrors SerializeProperty, reading each value under DatabaseId and assigning it to the
        /// property on Details; neither wasSet nor resultGet is checked, so whatever Read returns
        /// is assigned.
        /// </summary>
        private void DeserializeProperty(IConfigDbAccess database, string propName, PropertyInfo property, PropertySerializationType t)
        {
            var resultGet = MethodResult.OK;

            if (t == PropertySerializationType.IntProp)
            {
                var propHandler = database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementResultPropertyHandler, ref resultGet);
                if (propHandler != null)
                {
                    bool wasSet;
                    int val = propHandler.Read(-1, propName, DatabaseId, "", out wasSet, ref resultGet);
                    property.SetValue(Details, val, null);
                }
            }
            else if (t == PropertySerializationType.BoolProp)
            {
                var propHandler = database.GetPropertyHandler<bool>(typeof(bool), ConfigDbAccess.PropertyHandlerType.MeasurementResultPropertyHandler, ref resultGet);
                if (propHandler != null)
                {
                    bool wasSet;
                    bool val = propHandler.Read(-1, propName, DatabaseId, "", out wasSet, ref resultGet);
                    property.SetValue(Details, val, null);
                }
            }
            else if (t == PropertySerializationType.StringProp)
            {
                var propHandler = database.GetPropertyHandler<string>(typeof(string), ConfigDbAccess.PropertyHandlerType.MeasurementResultPropertyHandler, ref resultGet);
                if (propHandler != null)
                {
                    bool wasSet;
                    // The string read is converted to the property's declared type, so a
                    // string-stored property of another convertible type can be filled.
                    object val = Convert.ChangeType(propHandler.Read(-1, propName, DatabaseId, "", out wasSet, ref resultGet), property.PropertyType);
                    property.SetValue(Details, val, null);
                }
            }
            else if (t == PropertySerializationType.IntListProp)
            {
                var propHandler = Database.GetPropertyHandler<int>(typeof(int), ConfigDbAccess.PropertyHandlerType.MeasurementResultPropertyHandler, ref resultGet);
                if (propHandler!=null)
                {
                    bool wasSet;
                    // The count key sets how many indexed keys are read; a count of 0 yields an
                    // empty list.
                    int count = propHandler.Read(-1, propName + "Count", DatabaseId, "", out wasSet, ref resultGet);
                    var list = new List<int>();
                    for (int i = 0; i < count; ++i)
                    {
                        int val = propHandler.Read(-1, propName + i, DatabaseId, "", out wasSet, ref resultGet);
                        list.Add(val);
                    }
                    property.SetValue(Details, list, null);
                }
                
            }

        }

        /// <summary>
        /// Expects the database row as the first extra argument; anything else leaves the result
        /// unchanged.
        /// </summary>
        public void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            var dbEntry = deserializationInfo[0] as Belrobex_Measurement_Result;
            if (dbEntry != null)
            {
                // DatabaseId is set before the property loop because every property read is keyed
                // on it.
                DatabaseId = dbEntry.Result_Id;
                // Start and stop times are only overwritten when the row has them, so a null stop
                // time keeps the current value.
                if (dbEntry.Measurement_Result_StartTime.HasValue)
                {
                    this.Details.Summary.Started = dbEntry.Measurement_Result_StartTime.Value;
                }
                if (dbEntry.Measurement_Result_StopTime.HasValue)
                {
                    this.Details.Summary.Stopped = dbEntry.Measurement_Result_StopTime.Value;
                }

                var props = Details.GetType().GetPropertiesMarkedSerializeToDatabase();
                foreach (var prop in props)
                {
                    string propName = string.IsNullOrEmpty(prop.Value.DbPropertyName) ? prop.Key.Name : prop.Value.DbPropertyName;
                    PropertySerializationType propType = prop.Value.DatabaseType;
                    DeserializeProperty(database, propName, prop.Key, propType);
                }
            }
        }

        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            // Deletes the row identified by DatabaseId within the caller's transaction, with
            // failures reported through result.
            database.DeleteMeasurementResult(transactionId, DatabaseId, ref result);
        }
    }
}
