/*
 * Reads, writes and deletes string properties attached to a connection, each identified by a
 * connection id and a property description. Reads filter the per-context table from CacheManager,
 * while Write and Delete open a data context through ConfigDbAccess and query the database itself.
 * Write looks for an existing row with a query compiled once per type, then either updates that
 * row or inserts a new one through a stored procedure. Caught failures are recorded in the
 * MethodResult passed by reference and in the database tracer. The long-id overloads and both
 * SelectAllRows overloads only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using Devart.Data.Linq;
using System.Linq;
using System.ComponentModel;
using Quavanex.Linq;
using System.Runtime.Caching;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ConnectionStringPropertyHandler : PropertyHandler<string>
    {

        /// <summary>
        /// Takes the value from an in-memory list of property objects. The first lambda matches
        /// Prop_String_Descr against name and the second picks Prop_String_Value; both are passed
        /// to the base class GetPropertyValue.
        /// </summary>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Connection_String_Property>(properties, (p) => p.Prop_String_Descr == name, (p) => p.Prop_String_Value, ref result);
        }

        /// <summary>
        /// Filled by the static constructor before the type is first used, so Write can run it with
        /// new parameters without rebuilding the expression.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Connection_String_Property>> compiledGetConnectionStringProps;
        static ConnectionStringPropertyHandler()
        {
            compiledGetConnectionStringProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                 from i in ctx.Belrobex_Connection_String_Properties
                 where i.Lnk_Belrobex_Connections == dbId && i.Prop_String_Descr == propDescr select i);
        }
        /// <summary>
        /// Reads from the cached table for contextId rather than querying the database. valid is
        /// true on every path, even when null is returned, and rowId is ignored.
        /// </summary>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                var connectionProperties = CacheManager.
                    GetTableFromCache<Belrobex_Connection_String_Property>(contextId, ref result)
                        .Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_String_Descr == propDescr)
                            .ToList();

                // Requires a single match: no match, or several rows with the same connection and
                // description, both lead to a propertyNotFound code. For example, one row for dbId
                // 3 returns its value, but two return null.
                if (connectionProperties.Count == 1)
                {
                    return connectionProperties[0].Prop_String_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                        "GetConnectionProperty value not found {0} for L2 service {1}", propDescr, dbId);
                    // Null here means "not found" only if result is checked, since a caller cannot
                    // tell it apart by the return value alone.
                    return null;
                }
            }
            catch (Exception e)
            {
                // The recorded detail joins the exception message and, if present, the whole inner
                // exception, with a space between them.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetConnectionProperty::read",
                    e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetConnectionProperty::read: {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return null;

            }
        }

        /// <summary>
        /// Long connection ids are not handled: valid becomes false, PropertyHandlerNotImplemented
        /// is added, and null is returned.
        /// </summary>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Updates the existing row if one is found, and otherwise inserts the value through a
        /// stored procedure. The valid and rowId arguments are not used.
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result) 
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);

                var addProperty = new List<Belrobex_Connection_String_Property> {};

                // When IsMeasuredModelSerializing is set, the existing-row lookup is skipped and
                // the empty list sends the write to the insert branch.
                if(!ConfigDbAccess.IsMeasuredModelSerializing)
                { 
                    var x = compiledGetConnectionStringProps(ctx, propDescr, dbId);
                    addProperty = x.ToList();
                }

                if (addProperty.Count == 0)
                {
                    int? retVal = 0;
                    // The procedure gets the description, the value and the connection id. retVal
                    // is only filled as an out argument and is not checked.
                    ctx.Sp_InsertConnectionStringProperty(propDescr, value, dbId, out retVal);
                    // Set on the context right after the insert; nothing in this class reads it.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is updated; SubmitChanges then writes the
                    // tracked change to the database.
                    addProperty[0].Prop_String_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ConnectionStringPropertyHandler::write", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionStringPropertyHandler::write {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result) 
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes from the database directly, not through the cache. All rows matching the
        /// connection and description are marked with DeleteOnSubmit and removed by a single
        /// SubmitChanges. With no match, the call changes nothing and adds no error.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);


                var left = from i in ctx.Belrobex_Connection_String_Properties
                           where i.Lnk_Belrobex_Connections == dbId && i.Prop_String_Descr == propDescr
                           select i;

                foreach (var property in left)
                {
                    ctx.Belrobex_Connection_String_Properties.DeleteOnSubmit(property);
                }

                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                // The error code carries the exception message plus the inner exception text, if
                // present.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ConnectionPropertyHandler::delete", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionPropertyHandler::delete {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }

        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result) 
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Not supported: adds PropertyHandlerNotImplemented, logs a warning, and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// The int overload only writes the warning and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
