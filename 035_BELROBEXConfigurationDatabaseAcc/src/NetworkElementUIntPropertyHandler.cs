/*
 * Reads, writes and deletes unsigned 32-bit network element properties in the configuration
 * database, each keyed by element id, property description and row id. Each working operation gets
 * a fresh data context from ConfigDbAccess for the given context id, then runs one of two
 * statically compiled LINQ queries against the integer property table. Failures are not thrown:
 * they are added to the caller's MethodResult and traced, and the call returns 0 or null. The
 * long-id overloads do no database work and only report PropertyHandlerNotImplemented.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class NetworkElementUIntPropertyHandler : PropertyHandler<UInt32>
    {
        /// <summary>
        /// Returns the stored value only when exactly one row matches the element, description and
        /// row id, and valid then copies the stored valid flag. Zero matches and several matches
        /// are both reported as propertyNotFound, with valid false and a result of 0.
        /// </summary>
        public override UInt32 Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                ConfigDbAccess ncda = new ConfigDbAccess();

                ConfigDatabaseDataContext dataContext = ncda.GetDatabaseContext(contextId, ref result);

                // ToList runs the compiled query once, so the count check and the row read below
                // use the same result.
                var propList = compiledGetNetworkElementIntPropsByRow(dataContext, dbId, propDescr, rowId).ToList();
                if (propList.Count == 1)
                {
                    valid = propList[0].Prop_Int_Valid;
                    return (UInt32)propList[0].Prop_Int_Value;
                }
                else
                {
                    valid = false;
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, new object[] { propDescr, dbId }));
                    Logging.Write(KnownTracer.Database, TracingLevel.Debug, "GetNetworkElementProperty value not found {0} for node {1}", new object[] { propDescr, dbId });
                    return 0;
                }
            }
            catch (Exception e)
            {
                valid = false;
                // The exception message is joined with the full inner exception text, or with an
                // empty string when there is none, and the same text goes into both the result and
                // the trace.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "NetworkElementIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntPropertyHandler::read {0}", new object[] { e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "") });
            }
            // Reached only after a caught exception, where valid has already been set to false.
            return 0;
        }

        /// <summary>
        /// The long-id variant never opens a context. It flags the call as unsupported and returns
        /// 0 with valid false.
        /// </summary>
        public override UInt32 Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");

            return 0;
        }

        /// <summary>
        /// Inserts a row when no row matches the key and otherwise updates the existing one, so
        /// repeated calls with the same key do not add rows.
        /// </summary>
        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess ncda = new ConfigDbAccess();
                ConfigDatabaseDataContext dataContext = ncda.GetDatabaseContext(contextId, ref result);

                var propList = compiledGetNetworkElementIntPropsByRow(dataContext, dbId, propDescr, rowId).ToList();

                if (propList.Count == 0)
                {
                    Nullable<int> newId = new Nullable<int>(0);
                    // The stored procedure receives the value widened to long and the flag as an
                    // sbyte of 1 or 0. For example, 4000000000 is passed as 4000000000L, which a
                    // long holds and an int could not.
                    dataContext.Sp_InsertNetworkElementIntegerProperty(propDescr, (long)value, Convert.ToSByte(valid), rowId, dbId, out newId);
                    // This path saves through the stored procedure rather than SubmitChanges, and
                    // the context is marked to record that a procedure ran.
                    dataContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is changed. The context tracks the edits, and
                    // SubmitChanges writes them.
                    propList[0].Prop_Int_Valid = valid;
                    propList[0].Prop_Int_Value = value;
                    dataContext.SubmitChanges();
                }

            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "NetworkElementIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntPropertyHandler::write {0}", new object[] { e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "") });
            }

        }

        public override void Write(int contextId, string propDescr, UInt32 value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Marks every row matching the key for deletion, so duplicates are removed together. When
        /// nothing matches, SubmitChanges has nothing to save.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {

            try
            {
                ConfigDbAccess ncda = new ConfigDbAccess();
                ConfigDatabaseDataContext dataContext = ncda.GetDatabaseContext(contextId, ref result);

                var deleteQuery = from tItem in dataContext.Belrobex_Networkelement_Integer_Properties
                                  where tItem.Lnk_Belrobex_NetworkElements == dbId && tItem.Prop_Int_Descr == propDescr && tItem.Prop_Int_Row_Id == rowId
                                  select tItem;

                // Enumerating the query loads the rows. Each row is only queued for removal until
                // SubmitChanges runs.
                foreach (var delItem in deleteQuery)
                    dataContext.Belrobex_Networkelement_Integer_Properties.DeleteOnSubmit(delItem);

                dataContext.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "NetworkElementIntegerPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntegerPropertyHandler::delete {0}", new object[] { e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "") });
            }
        }

        /// <summary>
        /// Reports the call as unsupported and leaves the database untouched.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Callers must treat null as failure here, because this overload always returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Returns the row id of every row for the element and description, one entry per stored
        /// row. An empty list means no rows, and null means an exception was caught.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess ncda = new ConfigDbAccess();
                ConfigDatabaseDataContext dataContext = ncda.GetDatabaseContext(contextId, ref result);

                return compiledGetNetworkElementIntProps(dataContext, parentLink, propDescr).ToList();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "NetworkElementIntegerPropertyHandler::SelectAllRows", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "") }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntegerPropertyHandler::SelectAllRows {0}", new object[] { e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "") });
                return null;
            }
        }

        #region COMPILED LINQ REQUESTS

        /// <summary>
        /// Compiled once per process and shared by all instances and calls. Each call passes in its
        /// own data context, so no context is held in static state.
        /// </summary>
        static readonly Func<ConfigDatabaseDataContext, int, string, string, IQueryable<Belrobex_Networkelement_Integer_Property>>
         compiledGetNetworkElementIntPropsByRow = Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr, string rowId) =>
             ctx.Belrobex_Networkelement_Integer_Properties.Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr && i.Prop_Int_Row_Id == rowId)
         );

        /// <summary>
        /// Projects only the row id column, so SelectAllRows gets strings without loading whole
        /// property rows.
        /// </summary>
        static readonly Func<ConfigDatabaseDataContext, int, string, IQueryable<string>>
            compiledGetNetworkElementIntProps = Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                  ctx.Belrobex_Networkelement_Integer_Properties.Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr).Select(i => i.Prop_Int_Row_Id)
          );
        #endregion
    }
}
