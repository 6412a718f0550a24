/*
 * Reads, writes and deletes string properties of protocol types, stored per protocol type id and
 * property name. Reads come either from an in-memory property list or from a cached copy of the
 * table for the context. Writes and deletes open a fresh data context through ConfigDbAccess, and
 * Write uses a query compiled once in the static constructor. The int-keyed database methods catch
 * errors, append them to the caller's result as DBMethodResult codes and log them. The long-keyed
 * overloads and both SelectAllRows overloads return without touching the database.
 */
using Devart.Data.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    // This class is used to handle a single propery value. The value must have
    // the type string.
    public class ProtocolTypeStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Compiled query returning all rows for one protocol type id and property name; Write uses
        /// it to choose between insert and update, and rowId takes no part in the key.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Type_String_Property>> compiledGetProtocolTypeStringProps;

        static ProtocolTypeStringPropertyHandler()
        {
            // Compiled once for the type, so every Write reuses the same translation with its own
            // context.
            compiledGetProtocolTypeStringProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr)
                => from i in ctx.Belrobex_Protocol_Type_String_Properties
                   where i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_String_Descr == propDescr
                   select i);
        }
        /// <summary>
        /// Read a single property from the given list
        /// </summary>
        /// <param name="name">The name of the property to read, for example "ip address"</param>
        /// <param name="properties">The list of properties</param>
        /// <returns>The value of the given property cast in a type of string</returns>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Searches the supplied objects for a Belrobex_Protocol_Type_String_Property whose
            // description equals name and returns its value; the base helper GetPropertyValue
            // decides what a missing match yields.
            return GetPropertyValue<Belrobex_Protocol_Type_String_Property>(properties, p => p.Prop_Type_String_Descr == name, p => p.Prop_Type_String_Value, ref result);
        }

        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set to true only when exactly one value is found; otherwise it stays false
            // and result holds the error code.
            valid = false;
            try
            {
                // Filters the cached table rather than querying the database, so the value
                // reflects the cache for contextId, and rowId is not used. Zero or several matches
                // both go to the not-found branch. Example: type 3 with one "port" row holding
                // "502" returns "502" and valid true.
                var query = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Protocol_Type_String_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_String_Descr == propDescr).ToList();
                if (query.Count == 1)
                {
                    valid = true;
                    return query[0].Prop_Type_String_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetProtocolTypeProperty value not found {0} for protocol type {1}", propDescr, dbId);
                    // Null marks a missing value, with valid left false.
                    return null;
                }
            }
            catch (Exception e)
            {
                // Exceptions, including any from fetching the cached table, are recorded with the
                // message and any inner exception text, and null is returned.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeStringPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeStringPropertyHandler::read: {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// Long keys are not supported: returns null with valid false and a
        /// PropertyHandlerNotImplemented code.
        /// </summary>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Sets the given property to the new value in the database
        /// </summary>
        /// <param name="propDescr">The name of the property </param>
        /// <param name="value">The new value to be set to the the database</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                var query = compiledGetProtocolTypeStringProps(ctx, dbId, propDescr).ToList();
                if (query.Count == 0)
                {
                    int? returnValue = 0;
                    // No row yet, so the stored procedure inserts one; valid and rowId are passed
                    // neither to this insert nor to the update below.
                    ctx.Sp_InsertProtocolTypeStringProperty(propDescr, value, dbId, out returnValue);
                    // Flags that a stored procedure ran on this context; this path submits no
                    // changes itself.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // An existing row gets the new value; if several rows share the key, only the
                    // first is changed before SubmitChanges.
                    query[0].Prop_Type_String_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Failures are recorded in result and logged but not rethrown, so the caller must
                // check result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeStringPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeStringPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return;
            }
        }
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes a given property from the database
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);
                // Matches on protocol type id and property name only, so every row under that name
                // is marked and then removed by the single SubmitChanges.
                foreach (var prop in ctx.Belrobex_Protocol_Type_String_Properties.Where(i => i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_String_Descr == propDescr))
                {
                    ctx.Belrobex_Protocol_Type_String_Properties.DeleteOnSubmit(prop);
                }
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeStringPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolTypeStringPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return;
            }
        }
        /// <summary>
        /// Long keys are not supported: only records PropertyHandlerNotImplemented.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Returns null with a PropertyHandlerNotImplemented code.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // Unlike the long overload, this one logs a warning but adds nothing to result, so
            // null is the only sign the caller gets.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
