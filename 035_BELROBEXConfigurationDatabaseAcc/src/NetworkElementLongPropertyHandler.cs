/*
 * Reads, writes, deletes and lists long-valued network element properties kept in the network
 * element integer property table, where each entry is keyed by element id, property descriptor and
 * row id. Every supported operation builds a new ConfigDbAccess, gets a data context for the given
 * contextId, and then runs one of two static compiled queries or a LINQ filter against that
 * context. Errors are not thrown to the caller: they are added to the ref MethodResult and logged,
 * and the methods that return a value fall back to -1 or null. The overloads that take a long dbId
 * or a long parentLink do no database work and only report PropertyHandlerNotImplemented.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class NetworkElementLongPropertyHandler:PropertyHandler<long>
    {
        /// <summary>
        /// Looks up the single row matching element, descriptor and row id, returning its value and
        /// its stored valid flag.
        /// </summary>
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref  BELROBEX.Common.MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                // Retrieve property values from network element based integer properties table
                List<Belrobex_Networkelement_Integer_Property> propValues = compiledGetNetworkElementIntPropsByRow(ctx, dbId, propDescr, rowId).ToList();
                // Exactly one match is required: no rows and two or more duplicate rows both take
                // the not-found branch, so two matches give valid false, a propertyNotFound entry
                // and -1.
                if (propValues.Count == 1)
                {
                    // Extract the "valid" flag
                    valid = propValues[0].Prop_Int_Valid;
                    return (long)propValues[0].Prop_Int_Value;
                }
                else
                {
                    // -1 could also be a real stored value, so callers must check valid or the
                    // result codes rather than the return value.
                    valid = false;
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetNetworkElementProperty value not found {0} for node {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (Exception e)
            {
                // An exception reports generalExceptionInMethod with the message and any inner
                // exception text, and returns the same -1 sentinel as the not-found branch.
                valid = false;
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return -1;
            }
        }
        /// <summary>
        /// The long dbId overload is unsupported here; it sets valid false and returns -1 without
        /// touching the database.
        /// </summary>
        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref  BELROBEX.Common.MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return -1;
        }
        /// <summary>
        /// Upserts one property: inserts through a stored procedure when no row matches, or
        /// otherwise updates the matched row in place.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref  BELROBEX.Common.MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                // Retrieve property values from network element based integer properties table
                List<Belrobex_Networkelement_Integer_Property> propValues = compiledGetNetworkElementIntPropsByRow(ctx, dbId, propDescr, rowId).ToList();
                // If there is no value, add a new one. If there is already a value, update it
                if (propValues.Count == 0)
                {
                    int? resultId = 0;
                    // The bool valid is passed as an sbyte, so true becomes 1 and false becomes 0;
                    // the id returned in resultId is not used afterwards.
                    ctx.Sp_InsertNetworkElementIntegerProperty(propDescr, value, Convert.ToSByte(valid), rowId, dbId, out resultId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first one returned by the query is changed,
                    // and SubmitChanges saves that change.
                    propValues[0].Prop_Int_Valid = valid;
                    propValues[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                // Failures are only recorded in result, so a caller cannot tell from the return
                // that nothing was stored.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }
        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref  BELROBEX.Common.MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Removes every row that matches element, descriptor and row id; zero matches is not an
        /// error and the submit then has nothing to do.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref  BELROBEX.Common.MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                // Only delete if entry exists
                foreach (Belrobex_Networkelement_Integer_Property prop in ctx.Belrobex_Networkelement_Integer_Properties.Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr && i.Prop_Int_Row_Id==rowId))        
                {
                    ctx.Belrobex_Networkelement_Integer_Properties.DeleteOnSubmit(prop);
                }
                // One SubmitChanges call, made after the loop, sends all the queued deletes
                // together.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntegerPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntegerPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref  BELROBEX.Common.MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// The long parentLink overload is unsupported and returns null with a
        /// PropertyHandlerNotImplemented code.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref  BELROBEX.Common.MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");

            return null;
        }
        /// <summary>
        /// Returns the row ids stored under one descriptor for the network element whose id is
        /// parentLink; an element with no such rows gives an empty list.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref  BELROBEX.Common.MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbAccess.GetDatabaseContext(contextId, ref result);

                return compiledGetNetworkElementIntProps(ctx, parentLink, propDescr).ToList();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntegerPropertyHandler::SelectAllRows", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntegerPropertyHandler::SelectAllRows {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
            // Reached only after an exception, so null means failure while an empty list means no
            // rows.
            return null;
        }
        /// <summary>
        /// Compiled once when the type is initialised and shared by all instances; the data context
        /// is passed on each call, so the query itself holds no connection. Used by both Read and
        /// Write to find rows by element, descriptor and row id.
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, string, string, IQueryable<Belrobex_Networkelement_Integer_Property>> compiledGetNetworkElementIntPropsByRow =
                    CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr, string rowId) =>
                        from i in
                            ctx.Belrobex_Networkelement_Integer_Properties
                            where
                                (i.Lnk_Belrobex_NetworkElements == dbId) &&
                                (i.Prop_Int_Descr == propDescr) &&
                                (i.Prop_Int_Row_Id == rowId)
                        select i
         );

        /// <summary>
        /// Same filter as the row lookup but without the row id, and it projects only
        /// Prop_Int_Row_Id, giving the list that SelectAllRows returns.
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, string, IQueryable<string>> compiledGetNetworkElementIntProps =
                    CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                        from i in
                            ctx.Belrobex_Networkelement_Integer_Properties
                            where
                                (i.Lnk_Belrobex_NetworkElements == dbId) &&
                                (i.Prop_Int_Descr == propDescr)

                        select i.Prop_Int_Row_Id
         );
    }
}
