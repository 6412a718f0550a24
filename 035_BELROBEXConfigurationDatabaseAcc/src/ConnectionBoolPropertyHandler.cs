/*
 * Reads, writes and deletes boolean properties attached to a connection, each identified by a
 * connection id and a property description. Single reads filter the per-context table that
 * CacheManager returns, while writes and deletes get a data context from ConfigDbAccess and work
 * on the database tables directly. Failures caught in the try blocks go into the MethodResult
 * passed by reference and into the database tracer. The overloads taking a long id, and both
 * SelectAllRows overloads, are not supported here and only report that.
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
    public class ConnectionBoolPropertyHandler : PropertyHandler<bool>
    {

        /// <summary>
        /// Looks the value up in an in-memory list of property objects, not in the database. The
        /// predicate picks the entry whose Prop_Bool_Descr equals name, the selector returns its
        /// Prop_Bool_Value, and both go to the base class GetPropertyValue.
        /// </summary>
        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Connection_Bool_Property>(properties, (p) => p.Prop_Bool_Descr == name, (p) => p.Prop_Bool_Value, ref result);
        }

        /// <summary>
        /// Compiled once in the static constructor and reused by Write, which passes the data
        /// context, description and connection id as parameters, so the LINQ expression is not
        /// translated again on every call.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Connection_Bool_Property>> compiledGetConnectionBoolProps;
        static ConnectionBoolPropertyHandler()
        {
            compiledGetConnectionBoolProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) =>
                from i in ctx.Belrobex_Connection_Bool_Properties
                where i.Lnk_Belrobex_Connections == dbId && i.Prop_Bool_Descr == propDescr select i);
        }
        /// <summary>
        /// Reads from the cached table for contextId, not from the database. valid is set to true
        /// at the start and no path below changes it, including the not-found and exception paths.
        /// rowId is not used.
        /// </summary>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {

                // Filtering runs in memory over the cached rows, and ToList materializes the
                // matches so that they can be counted.
                var connectionProperties = CacheManager.
                    GetTableFromCache<Belrobex_Connection_Bool_Property>(contextId, ref result)
                        .Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_Bool_Descr == propDescr)
                            .ToList();

                // Exactly one match is required. Zero matches and duplicates both take the else
                // branch: for example, two rows for dbId 7 with the same description give Count 2
                // and a propertyNotFound error.
                if (connectionProperties.Count == 1)
                {
                    return connectionProperties[0].Prop_Bool_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                        "GetConnectionProperty value not found {0} for node {1}", propDescr, dbId);
                    // This false looks the same as a stored false value. Callers can tell the two
                    // apart only by the propertyNotFound code added to result.
                    return false;
                }
            }

            catch (Exception e)
            {
                // The recorded text is the exception message, a space, and then the full inner
                // exception if there is one.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionBoolPropertyHandler::read",
                    e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionBoolPropertyHandler::read {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
                return false;
            }
        }

        /// <summary>
        /// Long connection ids are not handled here. valid is set to false, a
        /// PropertyHandlerNotImplemented code is added, and false is returned.
        /// </summary>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "Read with long dbId not implemented for this handler");
            return false;
        }

        /// <summary>
        /// Updates the row if the compiled query finds one, and otherwise inserts it through a
        /// stored procedure. Neither valid nor rowId is used.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result) 
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);

                var addProperty = new List<Belrobex_Connection_Bool_Property> {};

                // While ConfigDbAccess.IsMeasuredModelSerializing is set, the lookup is skipped,
                // addProperty stays empty, and every write takes the insert path.
                if(!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    addProperty = compiledGetConnectionBoolProps(ctx, propDescr, dbId).ToList();
                }                    

                if (addProperty.Count == 0)
                {
                    int? retVal = 0;

                    // Convert.ToSByte turns true into 1 and false into 0, the sbyte form the
                    // procedure takes. Its out value retVal is not read afterwards.
                    ctx.Sp_InsertConnectionBoolProperty(propDescr, (sbyte)Convert.ToSByte(value), dbId, out retVal);
                    // The flag is set on the context after the procedure call; nothing in this
                    // class reads it.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is changed, and SubmitChanges writes that
                    // tracked change back.
                    addProperty[0].Prop_Bool_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ConnectionPropertyHandler::write", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionBoolPropertyHandler::write {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result) 
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Works against the database, not the cache. Every row matching the connection and
        /// description is marked for deletion, and all of them are removed in one SubmitChanges. If
        /// nothing matches, nothing is deleted and no error is added.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess db = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = db.GetDatabaseContext(contextId, ref result);

                var left = from i in ctx.Belrobex_Connection_Bool_Properties
                           where i.Lnk_Belrobex_Connections == dbId && i.Prop_Bool_Descr == propDescr
                           select i;

                foreach (var property in left)
                {
                    ctx.Belrobex_Connection_Bool_Properties.DeleteOnSubmit(property);
                }

                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ConnectionBoolPropertyHandler::delete", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ConnectionBoolPropertyHandler::delete {0}", e.Message + " " + ((e.InnerException != null) ? e.InnerException.ToString() : ""));
            }

        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result) 
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Listing rows is not supported. A PropertyHandlerNotImplemented code and a warning are
        /// produced, and null is returned.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// The int overload logs a warning and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning,
                "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
