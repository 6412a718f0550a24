using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ConnectionIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// The same as read with primary key, but uses MeasuredModelGraph object property instead.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public override int Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {

            // The value is taken from the properties already in memory and matched on the setting
            // name only. No database access or connection id is involved here.
            return GetPropertyValue<Belrobex_Connection_Integer_Property>(properties, p => p.Prop_Int_Descr == name,
                p => (int)p.Prop_Int_Value, ref result);
        }

        /// <summary>
        /// Compiled once per class and shared by all instances, so the LINQ expression is not
        /// translated again on each Write. It is filtered by connection id and setting name, the
        /// same key the reads use.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Connection_Integer_Property>>
            compiledGetConnectionIntProps =
                CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                    ctx.Belrobex_Connection_Integer_Properties.Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Reads the specified property value.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">name of database column</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="valid">Indicates if value is valid.</param>
        /// <param name="result">The result.</param>
        /// <returns>The measured node value property value.</returns>
        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // The valid flag is set before the lookup and stays true on every path out of this
            // overload, so callers must check result to tell a found value from a miss.
            valid = true;

            try
            {
                // This read goes to the table cached for contextId, not to the database. It sees
                // only the rows that cache holds, and the filter runs in memory over that list.
                List<Belrobex_Connection_Integer_Property> objList =
                    CacheManager.GetTableFromCache<Belrobex_Connection_Integer_Property>(contextId, ref result)
                        .Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr)
                        .ToList();

                // Exactly one matching row is accepted. Both zero matches and duplicates for the
                // same setting name and connection fall through to TableValueNotFound.
                if (objList.Count == 1)
                {
                    return (int)objList[0].Prop_Int_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetConnectionProperty value not found {0} for node {1}", propDescr, dbId);
            }
            catch (Exception ex)
            {
                // The exception is not rethrown. Its message and any inner exception text are
                // recorded in result and logged, and the method then returns -1.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntPropertyHandler::read",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }

            // -1 is returned both when the setting is missing and when an exception occurs. A
            // stored value of -1 looks the same, so only the error codes in result tell them
            // apart.
            return -1;
        }

        /// <summary>
        /// Reads the specified property value.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">name of database column</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="valid">Indicates if value is valid.</param>
        /// <param name="result">The result.</param>
        /// <returns>The property value.</returns>
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // Connections are keyed by int in this handler. The long-keyed overloads only report
            // NotImplemented, and this one marks the value as invalid.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        /// Writes the specified property value to the database - tested.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The prop descr.</param>
        /// <param name="value">The value.</param>
        /// <param name="valid">if true the value is valid(undefined flag)</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="result">The method result.</param>
        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId,

            ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                // look for an existing entry
                List<Belrobex_Connection_Integer_Property> objList = new List<Belrobex_Connection_Integer_Property>();
                // While the measured model is serializing, no lookup is made and objList stays
                // empty. Every write in that state then takes the insert path, even if a row
                // already exists.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    objList =   compiledGetConnectionIntProps(ctx,propDescr,dbId).ToList();
                }

                // Inserts go through the stored procedure, which runs immediately. Only the update
                // branch needs SubmitChanges to send the changed row.
                if (objList.Count == 0)
                {
                    // no value. insert - ok
                    int? rowIdCreated = 0;
                    // The row id the procedure reports through rowIdCreated is not used after the
                    // call.
                    ctx.Sp_InsertConnectionIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out rowIdCreated);
                    // Marks the context as having executed a stored procedure, so code that later
                    // works with this shared context can see that the database changed outside its
                    // change tracking.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // update - ok
                    objList[0].Prop_Int_Value = Convert.ToInt64(value);
                    // Only the first matching row is changed. If duplicates exist, the others keep
                    // their old values.
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                // Failures are reported through result and the log only, so a caller that ignores
                // result will not notice that the value was not stored.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntPropertyHandler::write",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Writes the specified property value to the database - tested.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The prop descr.</param>
        /// <param name="value">The value.</param>
        /// <param name="valid">undefined flag.</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="result">The method result.</param>
        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // Nothing is written for a long dbId. The call only adds NotImplemented to result.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes the specified property value from the database - tested.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The prop descr.</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="result">The method result.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);
                // Every row matching the connection and setting name is marked for deletion, so
                // duplicates are removed as well. If nothing matches, SubmitChanges runs with no
                // pending changes.
                foreach (Belrobex_Connection_Integer_Property obj in ctx.Belrobex_Connection_Integer_Properties.Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Connection_Integer_Properties.DeleteOnSubmit(obj);
                }
                // One SubmitChanges sends all the deletes together after the loop, rather than one
                // round trip per row.
                ctx.SubmitChanges();

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntegerPropertyHandler::delete",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionIntegerPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Deletes the specified property value to the database - tested.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The prop descr.</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="result">The method result.</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // Nothing is deleted for a long dbId. The call only adds NotImplemented to result.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Row listing is not offered for connection settings. Callers get null, so they must
            // check for it before use.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload logs the failure and returns null but adds no error code to result.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
    /// <summary>
    /// Uses the same integer property table as ConnectionIntPropertyHandler and exposes the stored
    /// value as UInt32.
    /// </summary>
    public class ConnectionUIntPropertyHandler : PropertyHandler<UInt32>
    {

        /// <summary>
        /// Same compiled query as in the int handler. It is kept as a separate static field so each
        /// handler class owns its own compiled delegate.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Connection_Integer_Property>>
            compiledGetConnectionIntProps =
                CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                    ctx.Belrobex_Connection_Integer_Properties.Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Reads the specified property value.
        /// Identical to the read for int types.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">name of database column</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="valid">Indicates if value is valid.</param>
        /// <param name="result">The result.</param>
        /// <returns>The measured node value property value.</returns>
        public override UInt32 Read(int contextId, string propDescr, int dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // As in the int handler, valid stays true even when the setting is not found or the
            // read fails.
            valid = true;

            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                // Unlike the int handler, this read queries the database through a context instead
                // of the table cache, so it sees rows not yet loaded into the cache.
                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                var objList = new List<Belrobex_Connection_Integer_Property>();
                // look for an existing entry
                objList = compiledGetConnectionIntProps(ctx, propDescr, dbId).ToList();
                // Exactly one row must match. Zero matches and duplicates are both reported as
                // TableValueNotFound.
                if (objList.Count == 1)
                {
                    // The stored value is narrowed to UInt32 with an explicit cast.
                    return (UInt32)objList[0].Prop_Int_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetConnectionProperty value not found {0} for node {1}", propDescr, dbId);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntPropertyHandler::read",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }

            // On a miss or an exception the result is 0, which is also a valid stored value. Check
            // result to tell them apart.
            return 0;
        }

        /// <summary>
        /// Reads the specified property value.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">name of database column</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="valid">Indicates if value is valid.</param>
        /// <param name="result">The result.</param>
        /// <returns>The property value.</returns>
        public override UInt32 Read(int contextId, string propDescr, long dbId, string rowId, out bool valid,
            ref MethodResult result)
        {
            // Only int connection ids are handled. The long overload returns 0 with valid set to
            // false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Read with long dbId not implemented for this handler");
            return 0;
        }
        /// <summary>
        /// Writes the specified property value to the database - tested.
        /// Identical to the write for int types.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The prop descr.</param>
        /// <param name="value">The value.</param>
        /// <param name="valid">if true the value is valid(undefined flag)</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="result">The method result.</param>
        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, int dbId, string rowId,
            ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                var objList=new List<Belrobex_Connection_Integer_Property>();
                // look for an existing entry
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    objList = compiledGetConnectionIntProps(ctx, propDescr, dbId).ToList();
                }

                // As in the int handler, an empty list leads to an insert through the stored
                // procedure. That happens whenever no row exists, and always while the measured
                // model is serializing.
                if (objList.Count == 0)
                {
                    // no value. insert - ok
                    int? rowIdCreated = 0;
                    // The UInt32 value is passed to the procedure without the Convert.ToInt64 step
                    // used in the int handler.
                    ctx.Sp_InsertConnectionIntegerProperty(propDescr, value, dbId, out rowIdCreated);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // update - ok
                    objList[0].Prop_Int_Value = value;
                    // Only the first matching row is updated before the changes are sent.
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntPropertyHandler::write",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Writes the specified property value to the database - tested.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The prop descr.</param>
        /// <param name="value">The value.</param>
        /// <param name="valid">undefined flag.</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="result">The method result.</param>
        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes the specified property value from the database - tested.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The prop descr.</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="result">The method result.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);
                // All rows matching the connection and setting name are removed in one
                // SubmitChanges.
                foreach (Belrobex_Connection_Integer_Property obj in ctx.Belrobex_Connection_Integer_Properties.Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr))
                {
                    ctx.Belrobex_Connection_Integer_Properties.DeleteOnSubmit(obj);
                }
                ctx.SubmitChanges();

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntegerPropertyHandler::delete",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionIntegerPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Deletes the specified property value to the database - tested.
        /// </summary>
        /// <param name="contextId">The context id</param>
        /// <param name="propDescr">The prop descr.</param>
        /// <param name="dbId">The database id.</param>
        /// <param name="rowId">The row id.</param>
        /// <param name="result">The method result.</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // No row listing for this handler. Callers get null together with NotImplemented in
            // result.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload returns null after logging only, without adding an error code to
            // result.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
