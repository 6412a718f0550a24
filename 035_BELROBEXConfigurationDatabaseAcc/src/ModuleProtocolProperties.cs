/*
 * Reads, writes and deletes protocol-scoped integer properties in the configuration database,
 * exposing the same table rows as uint through ProtocolUIntPropertyHandler and as Int64 through
 * ProtocolLongPropertyHandler. Each database operation opens a fresh data context from
 * ConfigDbAccess for the given contextId and finds rows by protocol link and property descriptor.
 * Failures are reported by adding DBMethodResult codes to the caller's result and logging to the
 * database tracer, rather than by throwing. Write is an upsert: it inserts through a stored
 * procedure when no row matches and otherwise updates the first match. The long dbId overloads and
 * SelectAllRows do no database work and only report an error.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using Devart.Data.Linq;

using BELROBEX.Common;
namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Handles protocol integer properties as uint values; instances hold no state, so the only
    /// shared data is the static compiled query.
    /// </summary>
    [CLSCompliant(false)]
    public class ProtocolUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// Compiled once per class and reused by every Read and Write call, taking the context, the
        /// protocol link id and the property descriptor; ProtocolLongPropertyHandler compiles the
        /// same query, so both handlers see the same rows.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Integer_Property>> compiledGetIntProps;

        /// <summary>
        /// Runs before the class is first used, so the compiled query exists before any Read or
        /// Write can call it.
        /// </summary>
        static ProtocolUIntPropertyHandler()
        {
            compiledGetIntProps = CompiledQuery.Compile(
                (ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                    ctx.Belrobex_Protocol_Integer_Properties.Where(i => i.Lnk_Belrobex_Protocols == dbId && i.Prop_Int_Descr == propDescr));
        }

        /// <summary>
        /// Returns the stored value cast to uint; no path throws, and every failure is added to
        /// result, logged, and answered with 0.
        /// </summary>
        public override uint Read(int contextId, string propDescr,
          int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set to true before the lookup and no path below changes it, so callers must
            // inspect result to tell a not-found or failed read from a stored value.
            valid = true;
            try
            {

                ConfigDbAccess dbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbA.GetDatabaseContext(contextId, ref result);

                // ToList runs the query at once, so the count check below works on materialised
                // rows.
                List<Belrobex_Protocol_Integer_Property> lst = compiledGetIntProps(ctx, dbId, propDescr).ToList();

                // Exactly one row is required; zero rows and duplicates both fall into the
                // not-found branch, so two rows with the same descriptor make the read fail even
                // though data exists.
                if (lst.Count == 1)
                {
                    return (uint)lst[0].Prop_Int_Value;
                }
                else
                {
                    // The error carries the descriptor and protocol id, so the caller can see
                    // which lookup failed.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));

                    Logging.Write(
                        KnownTracer.Database,
                        TracingLevel.Error,
                        "GetProtocolProperty value not found {0} for protocol {1}",
                        propDescr,
                        dbId
                        );

                    // 0 is also a legal stored value, so the return alone cannot signal absence.
                    return 0;
                }

            }
            catch (Exception ex)
            {
              // The detail text is ex.Message, a space, then the inner exception's full ToString
              // when there is one; with no inner exception it ends in the trailing space.
              result.AddErrorCode(new DBMethodResult(
                DBErrorCode.generalExceptionInMethod,
                "ProtocolIntPropertyHandler::read",
                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));

              Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "ProtocolIntPropertyHandler::read {0}",
            ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));

              return 0;
            }
        }

        /// <summary>
        /// This long dbId overload does no lookup: it sets valid to false, records
        /// PropertyHandlerNotImplemented and returns 0.
        /// </summary>
        public override uint Read(int contextId, string propDescr,
            long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;

            result.AddErrorCode(new DBMethodResult(
                DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "Read with long dbId not implemented for this handler");

            return 0;
        }

        /// <summary>
        /// Upsert keyed on dbId and propDescr; the elapsed time is logged at Information level only
        /// when no exception occurs.
        /// </summary>
        public override void Write(int contextId, string propDescr,
            uint value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // Started before the context is created, so the logged milliseconds include
                // context setup, the lookup query and the insert or update.
                System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

                ConfigDbAccess dbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbA.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Protocol_Integer_Property> lst = compiledGetIntProps(ctx, dbId, propDescr).ToList();

                // No match means a new row is inserted; any match, including duplicates, takes the
                // update branch.
                if (lst.Count == 0)
                {
                    // The item does not exist yet - insert it
                    int? recordId = 0;
                    // The insert runs through a stored procedure rather than InsertOnSubmit, so
                    // this path calls no SubmitChanges; the new record id comes back through
                    // recordId.
                    ctx.Sp_InsertProtocolIntegerProperty(propDescr, value, 0, dbId, out recordId);
                    // Marks the context to show that a stored procedure has run on it.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When duplicates exist, only the first returned row is updated and the others
                    // keep their old values.
                    lst[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }

                stopWatch.Stop();

                Logging.Write(
          KnownTracer.Database,
          TracingLevel.Information,
          " ProtocolIntPropertyHandler write : {0}",
          stopWatch.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
           
              result.AddErrorCode(new DBMethodResult(
                DBErrorCode.generalExceptionInMethod,
                "ProtocolIntPropertyHandler::write",
                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));

              Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "ProtocolIntPropertyHandler::write {0}",
            ex.Message+" "+(ex.InnerException!=null?ex.InnerException.ToString():""));

            }
        }

        /// <summary>
        /// This long dbId overload records PropertyHandlerNotImplemented and logs; nothing is
        /// written.
        /// </summary>
        public override void Write(int contextId, string propDescr,
          uint value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(
              DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "Write with long dbId not implemented for this handler");

        }

        /// <summary>
        /// Removes every row matching dbId and propDescr, so duplicates are cleared in one call.
        /// </summary>
        public override void Delete(int contextId, string propDescr,
          int dbId, string rowId, ref MethodResult result)
        {
            try
            {

                ConfigDbAccess dbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbA.GetDatabaseContext(contextId, ref result);

                // Uses an inline query rather than the compiled one; each matching row is only
                // marked for deletion, and nothing reaches the database until SubmitChanges.
                foreach (Belrobex_Protocol_Integer_Property pi in ctx.Belrobex_Protocol_Integer_Properties.Where(i => (i.Lnk_Belrobex_Protocols == dbId && i.Prop_Int_Descr == propDescr)))
                {
                    ctx.Belrobex_Protocol_Integer_Properties.DeleteOnSubmit(pi);
                }

                // One SubmitChanges sends all the deletes together; with no matches nothing is
                // submitted and no error is recorded, so deleting a missing property reports
                // success.
                ctx.SubmitChanges();

            }
            catch (Exception ex)
            {
              result.AddErrorCode(new DBMethodResult(
                DBErrorCode.generalExceptionInMethod,
                "ProtocolIntPropertyHandler::delete",
                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")
                ));

              Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "ProtocolIntPropertyHandler::delete {0}",
            ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                        
            }
        }
        /// <summary>
        /// This long dbId overload records PropertyHandlerNotImplemented and logs; nothing is
        /// deleted.
        /// </summary>
        public override void Delete(int contextId, string propDescr,
            long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(
              DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "Delete with long dbId not implemented for this handler");

        }

        /// <summary>
        /// Returns null after recording PropertyHandlerNotImplemented, so callers must check the
        /// list for null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr,
          long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(
              DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "SelectAllRows not implemented for this handler");

            return null;
        }
        /// <summary>
        /// Unlike the long overload, this one only logs and adds nothing to result, so a caller
        /// that checks result alone sees success and gets null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr,
          int parentLink, ref MethodResult result)
        {
            Logging.Write(
                KnownTracer.Database,
                TracingLevel.Error,
                "SelectAllRows not implemented for this handler");

            return null;

        }
    }

    /// <summary>
    /// Performs the same operations as ProtocolUIntPropertyHandler on the same rows, exposed as
    /// Int64, with -1 instead of 0 as the failure return.
    /// </summary>
    [CLSCompliant(false)]
    public class ProtocolLongPropertyHandler : PropertyHandler<Int64>
    {
        /// <summary>
        /// This class's own static copy of the same lookup; the static constructor below fills it
        /// before first use.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Integer_Property>> compiledGetIntProps;

        static ProtocolLongPropertyHandler()
        {
            compiledGetIntProps = CompiledQuery.Compile(
                (ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                    ctx.Belrobex_Protocol_Integer_Properties.Where(i => i.Lnk_Belrobex_Protocols == dbId && i.Prop_Int_Descr == propDescr));
        }

        public override Int64 Read(int contextId, string propDescr,
          int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {

                ConfigDbAccess dbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbA.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Protocol_Integer_Property> lst = compiledGetIntProps(ctx, dbId, propDescr).ToList();

                if (lst.Count == 1)
                {
                    // The value is cast to Int64, and as in the uint handler only a single
                    // matching row counts as found.
                    return (Int64)lst[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));

                    Logging.Write(
                        KnownTracer.Database,
                        TracingLevel.Error,
                        "GetProtocolProperty value not found {0} for protocol {1}",
                        propDescr,
                        dbId
                        );

                    // -1 is returned for zero or several matches, so a stored value of -1 looks
                    // the same as not found unless result is checked.
                    return -1;
                }

            }
            catch (Exception ex)
            {
              result.AddErrorCode(new DBMethodResult(
                DBErrorCode.generalExceptionInMethod,
                "ProtocolIntPropertyHandler::read",
                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));

              Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "ProtocolIntPropertyHandler::read {0}",
            ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));

              // An exception returns the same -1 as not found; the code in result tells them
              // apart, generalExceptionInMethod versus propertyNotFound.
              return -1;
            }
        }

        /// <summary>
        /// This long dbId overload sets valid to false, records PropertyHandlerNotImplemented and
        /// returns -1 without touching the database.
        /// </summary>
        public override Int64 Read(int contextId, string propDescr,
            long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;

            result.AddErrorCode(new DBMethodResult(
                DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "Read with long dbId not implemented for this handler");

            return -1;

        }

        /// <summary>
        /// The same upsert as the uint handler: it inserts through the stored procedure when
        /// nothing matches and otherwise updates the first match and submits.
        /// </summary>
        public override void Write(int contextId, string propDescr,
            Int64 value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                System.Diagnostics.Stopwatch stopWatch = System.Diagnostics.Stopwatch.StartNew();

                ConfigDbAccess dbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbA.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Protocol_Integer_Property> lst = compiledGetIntProps(ctx, dbId, propDescr).ToList();

                if (lst.Count == 0)
                {
                    // The item does not exist yet - insert it
                    int? recordId=0;
                    // The Int64 value goes to the same stored procedure the uint handler uses,
                    // with the same 0 and out record id arguments.
                    ctx.Sp_InsertProtocolIntegerProperty(propDescr, value, 0, dbId, out recordId);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    lst[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }


                stopWatch.Stop();

                Logging.Write(
          KnownTracer.Database,
          TracingLevel.Information,
          " ProtocolIntPropertyHandler write : {0}",
          stopWatch.ElapsedMilliseconds);
                
            }
            catch (Exception ex)
            {
              result.AddErrorCode(new DBMethodResult(
                DBErrorCode.generalExceptionInMethod,
                "ProtocolIntPropertyHandler::write",
                ex.Message+" "+(ex.InnerException!=null?ex.InnerException.ToString():"")));

              Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "ProtocolIntPropertyHandler::write {0}",
            ex.Message+" "+(ex.InnerException!=null?ex.InnerException.ToString():""));
            }
        }
        public override void Write(int contextId, string propDescr,
          Int64 value, bool valid, long dbId, string rowId, ref MethodResult result)
        {

            result.AddErrorCode(new DBMethodResult(
              DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "Write with long dbId not implemented for this handler");

        }

        /// <summary>
        /// Deletes every matching row with one SubmitChanges, as the uint handler does; no match
        /// still counts as success.
        /// </summary>
        public override void Delete(int contextId, string propDescr,
          int dbId, string rowId, ref MethodResult result)
        {
            try
            {

                ConfigDbAccess dbA = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = dbA.GetDatabaseContext(contextId, ref result);


                foreach (Belrobex_Protocol_Integer_Property pi in ctx.Belrobex_Protocol_Integer_Properties.Where(i => (i.Lnk_Belrobex_Protocols == dbId && i.Prop_Int_Descr == propDescr)))
                {
                    ctx.Belrobex_Protocol_Integer_Properties.DeleteOnSubmit(pi);
                }

                ctx.SubmitChanges();

            }
            catch (Exception ex)
            {
              result.AddErrorCode(new DBMethodResult(
                DBErrorCode.generalExceptionInMethod,
                "ProtocolIntPropertyHandler::delete",
                ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")
                ));

              Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "ProtocolIntPropertyHandler::delete {0}",
            ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                       
            }
        }
        public override void Delete(int contextId, string propDescr,
            long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(
              DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "Delete with long dbId not implemented for this handler");

        }

        /// <summary>
        /// Returns null after recording PropertyHandlerNotImplemented.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr,
          long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(
              DBErrorCode.PropertyHandlerNotImplemented));

            Logging.Write(
            KnownTracer.Database,
            TracingLevel.Error,
            "SelectAllRows not implemented for this handler");

            return null;
        }
        /// <summary>
        /// Only logs and returns null; result gets no error code here, unlike the long overload
        /// above.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr,
          int parentLink, ref MethodResult result)
        {
            Logging.Write(
                KnownTracer.Database,
                TracingLevel.Error,
                "SelectAllRows not implemented for this handler");

            return null;
        }
    }
}
