/*
 * Reads, writes and deletes a signed 64-bit integer property of a connection, keyed by the
 * connection's int id and the property description. Each operation opens a context for the given
 * contextId through ConfigDbAccess, runs its query, and on any exception adds a
 * generalExceptionInMethod code to result and logs it instead of throwing. Read and Write share
 * one compiled query, while Delete builds its own. The Int64-id overloads and SelectAllRows touch
 * no database and only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Devart.Data.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ConnectionLongPropertyHandler : PropertyHandler<long>
    {
        /// <summary>
        /// Compiled once for the class and shared by every instance and call; each call passes its
        /// own context, so the query keeps no connection state. It filters on both the connection
        /// link and the description, so the same description on another connection never matches.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Connection_Integer_Property>> compiledGetConnectionIntProps =
            CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId)
                => ctx.Belrobex_Connection_Integer_Properties.Where(i => i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Returns the stored value only when exactly one row matches; zero or several matches both
        /// count as not found and return -1, as does any exception, so only result tells a stored
        /// -1 apart from a failure.
        /// </summary>
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Set before the lookup and left true on every path of this overload, including the
            // not-found and exception paths.
            valid = true;
            try
            {
                ConfigDbAccess configDB = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDB.GetDatabaseContext(contextId, ref result);
                // ToList runs the query at once, so the count check and the indexing below work on
                // one materialised snapshot.
                List<Belrobex_Connection_Integer_Property> ConnectionProperties = compiledGetConnectionIntProps(ctx, propDescr, dbId).ToList();
                if (ConnectionProperties.Count() == 1)
                {
                    return (long)ConnectionProperties[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetConnectionProperty value not found {0} for node {1}", propDescr, dbId);
                    return -1;
                }
            }
            catch (Exception ex)
            {
                // When an inner exception exists its full ToString, stack trace included, is
                // appended to both the result entry and the log line.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ConnectionIntPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }

        public override long Read(int contextId, string propDescr, Int64 dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Unlike the int overload, this one reports valid as false.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        /// Acts as an upsert: inserts through the stored procedure when no row matches, otherwise
        /// overwrites a matching row and submits. The valid and rowId arguments are not used.
        /// </summary>
        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDB = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDB.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Connection_Integer_Property> ConnectionProperties = new List<Belrobex_Connection_Integer_Property>();
                // While a measured model is serializing the lookup is skipped and the list stays
                // empty, so every write in that mode takes the insert branch without checking for
                // an existing row.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    ConnectionProperties = compiledGetConnectionIntProps(ctx, propDescr, dbId).ToList();
                }
                if (ConnectionProperties.Count() == 0)
                {
                    // Receives the id the procedure assigns; it is not read afterwards.
                    int? newId = 0;
                    ctx.Sp_InsertConnectionIntegerProperty(propDescr, value, dbId, out newId);
                    // Flags on the context that a stored procedure ran, since this insert goes out
                    // through the procedure call rather than through SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // When several rows match, only the first in query order is updated.
                    ConnectionProperties[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ConnectionIntPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ConnectionIntPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, long value, bool valid, Int64 dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row matching the connection and description; with no match, SubmitChanges
        /// runs with nothing pending and result gets no entry.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDB = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDB.GetDatabaseContext(contextId, ref result);
                var connectionProperties = from i in ctx.Belrobex_Connection_Integer_Properties where i.Lnk_Belrobex_Connections == dbId && i.Prop_Int_Descr == propDescr
                                  select i;

                // Enumerating the deferred query here executes it; each row is only marked, and
                // all deletions reach the database together in the single SubmitChanges below.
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
        /// Unlike the Int64 overload, this one adds nothing to result, so the null return and the
        /// log entry are the only signal.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

    }
}
