/*
 * Handles unsigned integer properties of an access-external-LAN entry, using the same integer
 * property table and the same descriptor-and-owner matching as the int handler. Each database
 * method opens its own data context from ConfigDbAccess, and both Read and Write use a private
 * compiled query to find the matching rows. Write inserts through a stored procedure when no row
 * exists, and otherwise updates the row and calls SubmitChanges. Failures are added to the ref
 * MethodResult and logged rather than thrown, with 0 as the failure value from reads, and the
 * long-id overloads only report PropertyHandlerNotImplemented.
 */
using BELROBEX.Common;
using Devart.Data.Linq;
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class AccessExtLanUIntPropertyHandler : PropertyHandler<uint>
    {
        #region Read from / Write to database

        public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is true on every path, including not-found and exception, so a returned 0 is
            // only distinguishable from a stored 0 through result.
            valid = true;

            try
            {
                ConfigDbAccess configData = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configData.GetDatabaseContext(contextId, ref result);

                // Unlike the int handler's cached read, this queries the database through a fresh
                // context, so it reflects rows written since any cache was filled.
                List<Belrobex_Accessexternallan_Integer_Property> props = compiledGetAccessExtLanIntProps(db, propDescr, dbId).ToList();

                // Exactly one match is required; zero rows or duplicates for the descriptor and id
                // yield propertyNotFound and 0.
                if (props.Count == 1)
                {
                    // The stored value is converted to uint with an explicit cast.
                    return (uint)props[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Information, "GetAccessExtLanProperty value not found {0} for node {1}", propDescr, dbId);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "AccessExtLanIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// This class keeps its own compiled query with the same filter as the int handler's, built
        /// once and shared by all calls.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Accessexternallan_Integer_Property>> compiledGetAccessExtLanIntProps =
    CompiledQuery.Compile<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Accessexternallan_Integer_Property>>((ctx, propDescr, dbId) =>
                ctx.Belrobex_Accessexternallan_Integer_Properties.Where(i => i.Lnk_Belrobex_AccessExternalLans == dbId && i.Prop_Int_Descr == propDescr));


        public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Unlike the int-id overload, this sets valid to false before reporting the error.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Read with long dbId not implemented for this handler");
            return 0;
        }

        public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configData = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configData.GetDatabaseContext(contextId, ref result);

                // The rows are materialized so db tracks them and the update branch can submit
                // changes to them.
                List<Belrobex_Accessexternallan_Integer_Property> props = compiledGetAccessExtLanIntProps(db, propDescr, dbId).ToList();

                if (props.Count == 0)
                {
                    int? pOutRowId = 0;
                    // Widening uint to long carries every value from 0 to 4294967295 to the stored
                    // procedure unchanged; the output row id is not used.
                    db.Sp_InsertAccessExternalLanIntegerProperty(propDescr, (long)value, dbId, out pOutRowId);
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is updated before SubmitChanges.
                    props[0].Prop_Int_Value = value;
                    db.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "AccessExtLanIntPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configData = new ConfigDbAccess();
                ConfigDatabaseDataContext db = configData.GetDatabaseContext(contextId, ref result);

                // All rows matching the id and descriptor are marked for deletion, so duplicates
                // are removed too.
                foreach (Belrobex_Accessexternallan_Integer_Property i in db.Belrobex_Accessexternallan_Integer_Properties.Where(i => i.Lnk_Belrobex_AccessExternalLans == dbId && i.Prop_Int_Descr == propDescr))
                {
                        db.Belrobex_Accessexternallan_Integer_Properties.DeleteOnSubmit(i);
                }

                // The deletions are submitted together once the enumeration has finished.
                db.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AccessExtLanIntPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "AccessExtLanIntPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// This overload logs and returns null without adding an error code to result, unlike the
        /// long overload above.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Information, "SelectAllRows not implemented for this handler");
            return null;
        }

        #endregion Read from / Write to database
    }
}
