/*
 * Reads, writes and deletes unsigned integer properties of a protocol, stored as rows of the
 * protocol integer property table keyed by protocol id and property description. Read and Write
 * both run one compiled query for that pair, each on a database context opened through
 * ConfigDbAccess for the given context id. Write inserts through a stored procedure when no row
 * exists; otherwise it updates the first match and submits the change. The overloads taking a long
 * id, and both SelectAllRows overloads, are not implemented and only log, with a default return.
 * Failures are recorded in the MethodResult passed by reference and logged, not thrown.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;
using System.Diagnostics;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolULongPropertyHandler : PropertyHandler<ulong>
    {
        #region Compiled queries

        /// <summary>
        /// Held in a static readonly field, so the LINQ translation is built once and reused on
        /// every call; the IQueryable is deferred and only runs when enumerated by ToList.
        /// </summary>
        private static readonly Func<ConfigDatabaseDataContext, Int32, string, IQueryable<Belrobex_Protocol_Integer_Property>> compiledGetIntProps = 
                          CompiledQuery.Compile<ConfigDatabaseDataContext, Int32, string, IQueryable<Belrobex_Protocol_Integer_Property>>
                          ((ctx, dbId, propDescr) =>
                                from i in ctx.Belrobex_Protocol_Integer_Properties
                                where (i.Lnk_Belrobex_Protocols == dbId) && (i.Prop_Int_Descr == propDescr)
                                select i);

        #endregion

        #region Methods

        /// <summary>
        /// Read the value
        /// </summary>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Stays true even when the row is missing or an exception is caught, so callers must
            // inspect result rather than valid to detect failure.
            valid = true;
            try
            {
                ConfigDbAccess dbAccces = new ConfigDbAccess();
                ConfigDatabaseDataContext db = dbAccces.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Protocol_Integer_Property> dbres = compiledGetIntProps(db, dbId, propDescr).ToList();

                // Exactly one row must match: both zero rows and duplicate rows fall through to
                // propertyNotFound and a return of 0.
                if (dbres.Count == 1)
                {
                    // Cast back to ulong from the signed 64-bit form that Write stores.
                    return (ulong)dbres[0].Prop_Int_Value;
                }
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetProtocolProperty value not found {0} for protocol {1}", propDescr, dbId);
                return 0;
            }
            catch (Exception e)
            {
                // The returned 0 cannot be told apart from a stored 0; only the error added to
                // result marks the failure.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntPropertyHandler::read", e.Message +" " + (e.InnerException != null ? e.InnerException.ToString(): "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// The only overload that sets valid to false, alongside the PropertyHandlerNotImplemented
        /// error.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Write the property value
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // Times the lookup plus the insert or update; the elapsed milliseconds are logged
                // at debug level once the write finishes.
                Stopwatch stopw = Stopwatch.StartNew();

                ConfigDbAccess dbAccces = new ConfigDbAccess();
                ConfigDatabaseDataContext db = dbAccces.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Protocol_Integer_Property> dbProtocolprop = compiledGetIntProps(db, dbId, propDescr).ToList();

                if (dbProtocolprop.Count == 0)
                {
                    int? idOut = 0;
                    // Convert.ToInt64 throws OverflowException for values above
                    // 9223372036854775807, so such a value is caught below, reported as
                    // generalExceptionInMethod, and nothing is written.
                    db.Sp_InsertProtocolIntegerProperty(propDescr, Convert.ToInt64(value), 0, dbId, out idOut);
                    // Flags the context that a stored procedure ran; this branch does not call
                    // SubmitChanges.
                    db.StoredProcedureExecuted = true;
                }
                else
                {
                    // With duplicate rows only the first one is updated.
                    dbProtocolprop[0].Prop_Int_Value = Convert.ToInt64(value);
                    db.SubmitChanges();
                }

                stopw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, " ProtocolIntPropertyHandler write : {0}", stopw.ElapsedMilliseconds);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccces = new ConfigDbAccess();
                ConfigDatabaseDataContext db = dbAccces.GetDatabaseContext(contextId, ref result);
                // Queues every matching row for deletion, using an ad hoc query rather than the
                // compiled one; no matching rows leaves nothing to delete.
                foreach (var s in db.Belrobex_Protocol_Integer_Properties.Where(i => (i.Lnk_Belrobex_Protocols == dbId) && (i.Prop_Int_Descr == propDescr)))
                {
                    db.Belrobex_Protocol_Integer_Properties.DeleteOnSubmit(s);
                }
                // Commits all queued deletions in a single SubmitChanges.
                db.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, adds no error code to result, so the caller sees only a null
        /// return.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion
    }
}
