/*
 * Reads, writes and deletes boolean properties of a service, each row identified by the service
 * link id and a description string. Reads use the in-memory table from CacheManager, while writes
 * and deletes open a new data context on each call and act on the database. Write uses the static
 * compiled query to find an existing row, updating it or else inserting one through a stored
 * procedure. The int-id database operations catch all exceptions and record them as a
 * generalExceptionInMethod entry on the caller's MethodResult plus a warning log, so callers must
 * inspect result rather than expect throws. The long-id overloads and SelectAllRows only report
 * that they are not supported.
 */
using Quavanex.Linq;
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ServiceBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Built once as a static field and shared by all instances; it selects the rows of one
        /// service (dbId) with one description, and Write is its only user here.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Service_Bool_Property>>
            compiledGetServiceBoolProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, string propDescr, int dbId)
            =>
              from i in ctx.Belrobex_Service_Bool_Properties
              where i.Lnk_Belrobex_Services == dbId && i.Prop_Bool_Descr == propDescr
              select i);

        public override bool Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // Looks the value up among property objects already held in memory rather than the
            // database, passing GetPropertyValue a match on description and a selector for the
            // stored boolean.
            return GetPropertyValue<Belrobex_Service_Bool_Property>(properties, p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value, ref result);
        }

        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true on every path of this overload, including not-found and exception;
            // failure is signalled only through result and the false return.
            valid = true;

            try
            {
                List<Belrobex_Service_Bool_Property> retval = CacheManager.GetTableFromCache<Belrobex_Service_Bool_Property>((int)contextId, ref result).Where(i =>
                      i.Lnk_Belrobex_Services == dbId && i.Prop_Bool_Descr == propDescr).ToList();

                // Exactly one match is required: zero rows and duplicate rows for the same service
                // and description both take the propertyNotFound branch, so a stored false can
                // only be told apart from a failure by checking result.
                if (retval.Count == 1)
                {
                    return retval[0].Prop_Bool_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));

                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetServiceProperty value not found {0} for node {1}", propDescr, dbId);

                    return false;
                }
            }
            catch (Exception e)
            {
                // The message plus the full inner exception text is recorded, and the false
                // returned here looks the same as a real false value unless result is checked.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceBoolPropertyHandler::read",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceBoolPropertyHandler::read {0}",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));

                return false;
            }
        }

        /// <summary>
        /// Not valid for this handler
        /// </summary>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;

            // Throwing an exception here might not be a good idea but we really don't want to catch the exact types here...
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return false;
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbCore = new ConfigDbAccess();
                var db = dbCore.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Service_Bool_Property> dbNodeProps = new List<Belrobex_Service_Bool_Property>();
                // While the measured model is serializing the lookup is skipped and the list stays
                // empty, so every write in that mode takes the insert path even if a row already
                // exists.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    dbNodeProps = (from i in compiledGetServiceBoolProps(db, propDescr, dbId) select i).ToList();
                }

                // no prop with the given description found
                if (dbNodeProps.Count == 0)
                {
                    System.Nullable<int> identity;
                    // The boolean reaches the stored procedure as a signed byte, true as 1 and
                    // false as 0; the new row identity returned through identity is not used.
                    db.Sp_InsertServiceBoolProperty(propDescr, Convert.ToSByte(value), dbId, out identity);
                    // internal flag needed so StoredProcedure property does not auto-increment
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is changed; SubmitChanges then persists this
                    // tracked change.
                    dbNodeProps[0].Prop_Bool_Value = value;
                    db.SubmitChanges();
                }
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceBoolPropertyHandler::write",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceBoolPropertyHandler::write {0}",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }
        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // Throwing an exception here might not be a good idea but we really don't want to catch the exact types here...
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbCore = new ConfigDbAccess();
                var db = dbCore.GetDatabaseContext(contextId, ref result);

                // Each matching row is marked for deletion and all are removed by the single
                // SubmitChanges below; with no match nothing is deleted and no error is added.
                // Unlike the integer handler, this runs whether or not the measured model is
                // serializing.
                foreach (
                    var nodeProp in
                    from i in db.Belrobex_Service_Bool_Properties where i.Lnk_Belrobex_Services == dbId && i.Prop_Bool_Descr == propDescr select i)
                {
                    // delete all properties from that node
                    db.Belrobex_Service_Bool_Properties.DeleteOnSubmit(nodeProp);
                }

                db.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceBoolPropertyHandler::delete",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ServiceBoolPropertyHandler::delete {0}",
                    e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // Throwing an exception here might not be a good idea but we really don't want to catch the exact types here...
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Throwing an exception here might not be a good idea but we really don't want to catch the exact types here...
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// <summary>
        /// Unlike the long overload, this one only logs and adds no error code to result; callers
        /// get null either way.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
