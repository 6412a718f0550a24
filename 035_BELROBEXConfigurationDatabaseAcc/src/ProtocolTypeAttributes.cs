/*
 * Stores, reads and deletes integer settings for protocol types, each keyed by a protocol type id
 * and a property description, with one handler exposing the value as uint and another as long.
 * Both handlers query the same integer-property table, so a row written through one can be read
 * through the other. Each call gets a data context for the given context id and reports failures
 * by adding error codes to the passed MethodResult and logging a warning, rather than throwing.
 * Only the overloads taking an int dbId reach the database; the long-dbId overloads and
 * SelectAllRows log a warning, and all but the int SelectAllRows also add a not-implemented error
 * code.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using BELROBEX.Common;
namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Handler that presents a protocol type's integer property as a uint; lookups match on both
    /// the protocol type link and the property description, and the rowId argument plays no part in
    /// them.
    /// </summary>
    public class ProtocolTypeUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// Compiled once, when the class is first used, and shared by every instance; each call
        /// binds a data context, the protocol type id and the description, so repeated reads and
        /// writes reuse the same translated query.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Type_Integer_Property>> compiledGetIntProps =
                Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                    from i in ctx.Belrobex_Protocol_Type_Integer_Properties
                    where
                        i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_Int_Descr == propDescr
                    select i);

        /// <summary>
        /// Returns the stored value only when exactly one row matches; zero matches and duplicate
        /// matches are treated alike and produce a propertyNotFound error code.
        /// </summary>
        public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set before any lookup and set to true only when exactly one row is found.
            valid = false;
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);
                // ToList runs the query at once, so the count check and the value read below act
                // on one snapshot of the rows.
                List<Belrobex_Protocol_Type_Integer_Property> intProps = compiledGetIntProps(dbContext, dbId, propDescr).ToList();
                if (intProps.Count == 1)
                {
                    valid = true;
                    return (uint)intProps[0].Prop_Type_Int_Value;
                }
                else
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                // Reached only when the row count is not 1, since the found branch has already
                // returned; for example, two rows for the same description and protocol type end
                // up here.
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetProtocolTypeProperty value not found {0} for protocol {1}", propDescr, dbId);
                // The caller cannot tell a missing setting from a stored 0 by the return value
                // alone, so it has to check valid or the error codes in result.
                return (uint)0;
            }
            catch (Exception ex)
            {
                // Any exception from getting the context or running the query ends up here; the
                // recorded message joins the exception message with the full text of any inner
                // exception.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolTypeIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return (uint)0;
            }
        }

        /// <summary>
        /// Lookups by a long id are not supported by this handler: valid stays false, a
        /// not-implemented error code is added and 0 is returned.
        /// </summary>
        public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return (uint)0;
        }

        /// <summary>
        /// Inserts a row when none matches, otherwise updates the existing one, so repeated writes
        /// of the same description and protocol type keep a single row in the normal case.
        /// </summary>
        public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                Stopwatch writeTime = Stopwatch.StartNew();
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Protocol_Type_Integer_Property> configProperties = compiledGetIntProps(dbContext, dbId, propDescr).ToList();
                // Only an empty result leads to an insert; one or more matching rows lead to the
                // update branch.
                if (configProperties.Count == 0)
                {
                    int? oldid = 0;
                    // New rows go through a stored procedure, with the value widened to Int64 by
                    // Convert.ToInt64; every uint fits, e.g. 4294967295 stays 4294967295.
                    dbContext.Sp_InsertProtocolTypeIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out oldid);
                    // Flags the data context after the procedure call, because this path changes
                    // the database without going through SubmitChanges.
                    dbContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first matching row is updated; if duplicates exist, the others keep
                    // their old values and Read keeps reporting the property as not found, because
                    // it needs exactly one row.
                    Belrobex_Protocol_Type_Integer_Property protocolTypeProperty = configProperties[0];
                    protocolTypeProperty.Prop_Type_Int_Value = value;
                    dbContext.SubmitChanges();
                }
                // The elapsed time is logged at debug level only when the write finishes without
                // an exception.
                writeTime.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, " ProtocolTypeIntPropertyHandler write : {0}", writeTime.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolTypeIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Writes by a long id are not supported by this handler; nothing is stored and a
        /// not-implemented error code is added.
        /// </summary>
        public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row matching the description and protocol type id, duplicates included;
        /// with no match, nothing is marked for deletion before the submit.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);
                // Uses an ordinary query instead of the compiled one; it runs when the foreach
                // enumerates it.
                var configProperties = from p in dbContext.Belrobex_Protocol_Type_Integer_Properties
                                       where p.Lnk_Belrobex_Protocol_Types == dbId && p.Prop_Type_Int_Descr == propDescr
                                       select p;
                foreach (Belrobex_Protocol_Type_Integer_Property p in configProperties)
                {
                    dbContext.Belrobex_Protocol_Type_Integer_Properties.DeleteOnSubmit(p);
                }
                // One SubmitChanges applies all the deletions marked in the loop above.
                dbContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolTypeIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Row listing is not supported: a not-implemented error code is added and null is
        /// returned, so callers must handle a null list.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Returns null after only logging a warning; result gets no error code on this overload,
        /// so a caller checking result alone will see no error.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }

    /// <summary>
    /// Handler that presents the same integer property rows as a long; it follows the uint handler
    /// step for step except for the value type and the value returned on failure.
    /// </summary>
    public class ProtocolTypeLongPropertyHandler : PropertyHandler<long>
    {
        /// <summary>
        /// Same compiled lookup as in the uint handler, held in this class's own static field.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Type_Integer_Property>> compiledGetIntProps =
                Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                    from i in ctx.Belrobex_Protocol_Type_Integer_Properties
                    where i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_Int_Descr == propDescr
                    select i);

        /// <summary>
        /// As in the uint handler, a value is returned only when exactly one row matches; zero or
        /// several matches add propertyNotFound and return -1.
        /// </summary>
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set before any lookup and set to true only when exactly one row is found.
            valid = false;
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Protocol_Type_Integer_Property> intProps = compiledGetIntProps(dbContext, dbId, propDescr).ToList();
                if (intProps.Count == 1)
                {
                    valid = true;
                    // The stored value is returned unchanged as a long.
                    return (long)intProps[0].Prop_Type_Int_Value;
                }
                else
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetProtocolTypeProperty value not found {0} for protocol {1}", propDescr, dbId);
                // -1 marks a missing or unreadable value here, so a stored -1 can only be told
                // apart by checking valid or the error codes in result.
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolTypeIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }
        /// <summary>
        /// Lookups by a long id are not supported: valid stays false, a not-implemented error code
        /// is added and -1 is returned.
        /// </summary>
        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        /// Inserts through the stored procedure when no row matches, otherwise updates only the
        /// first match, as in the uint handler.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                Stopwatch writeTime = Stopwatch.StartNew();
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Protocol_Type_Integer_Property> configProperties = compiledGetIntProps(dbContext, dbId, propDescr).ToList();
                if (configProperties.Count == 0)
                {
                    int? oldid = 0;
                    // The long value goes to the procedure as it is, with no Convert.ToInt64 step.
                    dbContext.Sp_InsertProtocolTypeIntegerProperty(propDescr, value, dbId, out oldid);
                    dbContext.StoredProcedureExecuted = true;
                }
                else
                {
                    Belrobex_Protocol_Type_Integer_Property protocolTypeProperty = configProperties[0];
                    protocolTypeProperty.Prop_Type_Int_Value = value;
                    dbContext.SubmitChanges();
                }
                writeTime.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug, " ProtocolTypeIntPropertyHandler write : {0}", writeTime.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolTypeIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Writes by a long id are not supported; nothing is stored and a not-implemented error
        /// code is added.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes every row matching the description and protocol type id in one SubmitChanges;
        /// the rows are the same ones the uint handler works on.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);
                var configProperties = from p in dbContext.Belrobex_Protocol_Type_Integer_Properties
                                       where p.Lnk_Belrobex_Protocol_Types == dbId && p.Prop_Type_Int_Descr == propDescr
                                       select p;
                foreach (Belrobex_Protocol_Type_Integer_Property p in configProperties)
                {
                    dbContext.Belrobex_Protocol_Type_Integer_Properties.DeleteOnSubmit(p);
                }
                dbContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolTypeIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolTypeIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Deletes by a long id are not supported; nothing is removed and a not-implemented error
        /// code is added.
        /// </summary>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Row listing is not supported: a not-implemented error code is added and null is
        /// returned.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Returns null after only logging a warning, adding no error code to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
