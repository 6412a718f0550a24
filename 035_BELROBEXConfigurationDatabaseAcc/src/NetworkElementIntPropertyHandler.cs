/*
 * Reads, writes, deletes and lists integer properties that belong to network elements, each one
 * keyed by element id, property description and row id. A single value is read from a table cache
 * for the given context, while writes, deletes and row listings go through a database context
 * fetched on each call. Write changes a matching row in place, or inserts a new one through a
 * stored procedure when no row matches. Failures are added to the caller's MethodResult and
 * logged, not thrown. The overloads that take a long id only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class NetworkElementIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Matches all three keys. Write uses the size of the result to choose between insert and
        /// update.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, string, IQueryable<Belrobex_Networkelement_Integer_Property>> compiledGetNetworkElementIntPropsByRow =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr, string rowId) =>
                from i in ctx.Belrobex_Networkelement_Integer_Properties
                where i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr && i.Prop_Int_Row_Id == rowId
                select i);

        /// <summary>
        /// Returns only the row ids, one for each row an element holds under a description.
        /// SelectAllRows uses it.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<string>> compiledGetNetworkElementIntProps =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                from i in ctx.Belrobex_Networkelement_Integer_Properties
                where i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr
                select i.Prop_Int_Row_Id);

        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Works on property objects already loaded by the caller and matches on the
            // description alone, ignoring element and row. The stored value is cast to int.
            return GetPropertyValue(properties, (Belrobex_Networkelement_Integer_Property p) => p.Prop_Int_Descr == name, (Belrobex_Networkelement_Integer_Property p) => (int) p.Prop_Int_Value, ref result);
        }

        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                // Filters the cached table on element id, description and row id.
                List<Belrobex_Networkelement_Integer_Property> db = Quavanex.Linq.CacheManager.GetTableFromCache<Belrobex_Networkelement_Integer_Property>(contextId, ref result)
                    .Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr && i.Prop_Int_Row_Id == rowId).ToList();
                // Exactly one match is required; two or more matches take the same not-found path
                // as none.
                if (db.Count == 1)
                {
                    // The stored valid flag is passed out as it is, so a found row can still
                    // report valid as false.
                    valid = db[0].Prop_Int_Valid;
                    return (int)db[0].Prop_Int_Value;
                }

                // Callers must check valid to tell a missing value from a stored -1, because both
                // return -1.
                valid = false;
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetNetworkElementProperty value not found {0} for node {1}", propDescr, dbId);
            }
            catch (Exception ex)
            {
                valid = false;
                // The error text joins the exception message with the full inner exception text,
                // if there is one.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
            return -1;
        }

        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // The long id overloads never touch the database; they always report failure, and
            // reads return -1.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return -1;
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess access = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = access.GetDatabaseContext(contextId, ref result, null);
                // Loads the rows with the same keys from the database, so the insert or update
                // choice is based on current data.
                List<Belrobex_Networkelement_Integer_Property> db = compiledGetNetworkElementIntPropsByRow(ctx, dbId, propDescr, rowId).ToList();
                if (db.Count == 0)
                {
                    // The out value from the stored procedure is never read.
                    int? result3 = 0;
                    ctx.Sp_InsertNetworkElementIntegerProperty(propDescr, value, Convert.ToSByte(valid), rowId, dbId, out result3);
                    // Flags the context after the stored procedure has run, because that insert
                    // does not go through SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first one is updated; the others stay as
                    // they were.
                    db[0].Prop_Int_Valid = valid;
                    db[0].Prop_Int_Value = value;
                    // Saves the changes to the tracked entity loaded above.
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess access = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = access.GetDatabaseContext(contextId, ref result, null);
                // Marks every matching row for deletion; when none match, SubmitChanges has
                // nothing to send.
                foreach (Belrobex_Networkelement_Integer_Property db in ctx.Belrobex_Networkelement_Integer_Properties
                    .Where(i => i.Lnk_Belrobex_NetworkElements == dbId && i.Prop_Int_Descr == propDescr && i.Prop_Int_Row_Id == rowId))
                {
                    ctx.Belrobex_Networkelement_Integer_Properties.DeleteOnSubmit(db);
                }
                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntegerPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntegerPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Unlike the int overload, this always returns null together with a not-implemented
            // code.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess access = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = access.GetDatabaseContext(contextId, ref result, null);
                // parentLink is used as the network element id. If no rows exist, the result is an
                // empty list, not null.
                return compiledGetNetworkElementIntProps(ctx, parentLink, propDescr).ToList();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "NetworkElementIntegerPropertyHandler::SelectAllRows", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "NetworkElementIntegerPropertyHandler::SelectAllRows {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
            // Reached only after an exception, so null here means failure rather than an empty
            // result.
            return null;
        }
    }
}
