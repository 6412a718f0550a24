/*
 * Stores a single integer per protocol and description in the same
 * Belrobex_Protocol_Integer_Property table that the list handler uses, inserting it as one row
 * with sequence number 0. Reads come from property objects already loaded, through the base class,
 * or from the table cache, and they require exactly one matching row. Write looks the row up with
 * a compiled query against the database and either inserts it through a stored procedure or
 * updates its value in place. Delete removes all matching rows. The long-id overloads and row
 * selection only report or log that they are not implemented.
 */
using Devart.Data.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// integer properties per protocol
    /// </summary>
    public class ProtocolIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Compiled once and shared by all instances. It reads the rows for one protocol link and
        /// description straight from the database context, unlike Read, which uses the cache.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Integer_Property>> compiledGetIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                from i in ctx.Belrobex_Protocol_Integer_Properties
                where i.Lnk_Belrobex_Protocols == dbId &&
                      i.Prop_Int_Descr == propDescr
                select i);

        override public int Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // get all possible property values
            return GetPropertyValue<Belrobex_Protocol_Integer_Property>(properties,
                        // first need to find the proper table with the correct description (name)
                              p => p.Prop_Int_Descr == name,
                        // after finding select the property that contains the value
                              p => (int)p.Prop_Int_Value, ref result);
        }

        /// <summary>
        /// Returns -1 whenever the value is missing or reading fails, with the reason added to
        /// result; valid is set to true in every case.
        /// </summary>
        override public int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                // Filters the cached table, which holds rows of all protocols, by link and
                // description. The query is evaluated again each time ToList is called.
                var query = from i in CacheManager.GetTableFromCache<Belrobex_Protocol_Integer_Property>(contextId, ref result)
                            where i.Lnk_Belrobex_Protocols == dbId &&
                                  i.Prop_Int_Descr == propDescr
                            select i;
                // Exactly one row is required. No row, or several rows, such as a list stored
                // under the same description, is reported as propertyNotFound.
                if (query.ToList().Count == 1)
                    return (int)(query.ToList())[0].Prop_Int_Value;
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtocolProperty value not found {0} for protocol {1}", propDescr, dbId);
                    return (-1);
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return (-1);
            }
        }

        /// <summary>
        /// Long ids are rejected: valid is false, result gets PropertyHandlerNotImplemented and -1
        /// is returned.
        /// </summary>
        override public int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        /// Inserts the value or updates it in place; the valid and rowId parameters are not used.
        /// The elapsed time of the whole operation is logged at Debug level.
        /// </summary>
        override public void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                Stopwatch sw = Stopwatch.StartNew();
                ConfigDbAccess cfg = new ConfigDbAccess();
                var ctx = cfg.GetDatabaseContext(contextId, ref result);

                // The lookup goes to the database through the compiled query, not to the cache.
                var query = compiledGetIntProps.Invoke(ctx, dbId, propDescr).ToList();
                // With no row, one is inserted through the stored procedure with sequence number
                // 0, the same position as the first element of a list; retVal is not examined.
                if (query.Count == 0)
                {
                    // insert
                    int? retVal = 0;
                    ctx.Sp_InsertProtocolIntegerProperty(propDescr, value, 0, dbId, out retVal);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first one is updated. SubmitChanges writes
                    // the change through the context the row was loaded from.
                    query[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, " ProtocolIntPropertyHandler write : {0}", sw.ElapsedMilliseconds);
            }
            catch (Exception e)
            {
                // Exceptions are logged and recorded in result, not rethrown, so the caller must
                // check result.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        override public void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row for this protocol and description, so it also clears a list stored
        /// under the same description.
        /// </summary>
        override public void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess cfg = new ConfigDbAccess();
                var ctx = cfg.GetDatabaseContext(contextId, ref result);

                // get entry
                var values = from i in ctx.Belrobex_Protocol_Integer_Properties
                             where i.Lnk_Belrobex_Protocols == dbId &&
                                   i.Prop_Int_Descr == propDescr
                             select i;

                foreach (var v in values)
                {
                    ctx.Belrobex_Protocol_Integer_Properties.DeleteOnSubmit(v);
                }
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        override public void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        override public List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs: result gets no error code, so the caller
        /// sees success together with a null list.
        /// </summary>
        override public List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
