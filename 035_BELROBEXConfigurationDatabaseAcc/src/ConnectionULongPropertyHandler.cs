/*
 * Keeps unsigned 64-bit connection properties in the same signed integer property table used for
 * connection integer values, converting to long on write and casting back to ulong on read. Every
 * operation opens a context for contextId through ConfigDbAccess, and exceptions are turned into a
 * generalExceptionInMethod entry in result plus a log line rather than thrown. Read and Write
 * share a compiled lookup; Delete queries directly. The Int64-id overloads and SelectAllRows only
 * report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ConnectionULongPropertyHandler : PropertyHandler<ulong>
    {
        /// <summary>
        /// Compiled once per class and reused by all calls, each supplying its own context; rows
        /// match only when both the connection link and the description are equal.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Connection_Integer_Property>> compiledGetConnectionIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId)
                => ctx.Belrobex_Connection_Integer_Properties.Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Succeeds only when exactly one row matches; no match, several matches and any exception
        /// all return 0, which is also a legal stored value, so callers must inspect result.
        /// </summary>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Stays true on every path of this overload, failures included.
            valid = true;
            try
            {
                ConfigDbAccess configDB = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDB.GetDatabaseContext(contextId, ref result);
                // Materialising with ToList fixes the rows once, so the count and the index below
                // see the same data.
                List<Belrobex_Connection_Integer_Property> ConnectionProperties = compiledGetConnectionIntProps(ctx, propDescr, dbId).ToList();
                if (ConnectionProperties.Count() == 1)
                {
                    // Unless the project enables overflow checking this cast is unchecked, so a
                    // negative stored value comes back as a large unsigned number, for example -1
                    // reads as 18446744073709551615.
                    return (ulong)ConnectionProperties[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetConnectionProperty value not found {0} for node {1}", propDescr, dbId);
                    return 0;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ConnectionIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return 0;
            }
        }

        public override ulong Read(int contextId, string propDescr, Int64 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This overload, unlike the int one, reports valid as false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Inserts through the stored procedure when no row matches and otherwise updates a
        /// matching row; valid and rowId play no part.
        /// </summary>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDB = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDB.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Connection_Integer_Property> ConnectionProperties = new List<Belrobex_Connection_Integer_Property>();
                // During measured-model serialization no lookup is made, the list stays empty and
                // the write always inserts, even if a row already exists.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    ConnectionProperties = compiledGetConnectionIntProps(ctx, propDescr, dbId).ToList();
                }
                if (ConnectionProperties.Count() == 0)
                {
                    int? newId = 0;
                    // Convert.ToInt64 is checked: a value above 9223372036854775807
                    // (long.MaxValue) throws OverflowException, which the catch below reports, and
                    // nothing is inserted.
                    ctx.Sp_InsertConnectionIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out newId);
                    // Marks on the context that a stored procedure was executed, because this
                    // insert is not sent by SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // The same checked conversion throws before assignment for values above
                    // long.MaxValue, so the tracked row keeps its old value; with several matches
                    // only the first is changed.
                    ConnectionProperties[0].Prop_Int_Value = Convert.ToInt64(value);
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ConnectionIntPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, ulong value, bool valid, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes all rows for this connection and description in one submit; no matching rows
        /// means an empty submit and no result entry.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDB = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDB.GetDatabaseContext(contextId, ref result);
                var connectionProperties = from i in ctx.Belrobex_Connection_Integer_Properties
                                           where i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr
                                           select i;

                // The query runs when enumerated here; DeleteOnSubmit only queues each row until
                // SubmitChanges.
                foreach (Belrobex_Connection_Integer_Property connectionProperty in connectionProperties)
                {
                    ctx.Belrobex_Connection_Integer_Properties.DeleteOnSubmit(connectionProperty);
                }
                ctx.SubmitChanges();

            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntegerPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ConnectionIntegerPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        public override List<string> SelectAllRows(int contextId, string propDescr, Int64 parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Adds no entry to result, unlike the Int64 overload, so the log line and null are all a
        /// caller sees.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

    }
}
