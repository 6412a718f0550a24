/*
 * Keeps a single unsigned integer for one protocol property container and description. It uses the
 * same integer-property table as the list handler, with the value at sequence number 0. A compiled
 * query shared by Read and Write finds the matching rows. Read accepts only exactly one match.
 * Write inserts through a stored procedure when no row exists and otherwise updates the first row
 * in place. Delete removes every matching row, while the long dbId overloads and SelectAllRows
 * only report that they are not implemented.
 */
using System;
using System.Diagnostics;
using System.Linq;
using Quavanex.Linq;
using BELROBEX.Common;
using Devart.Data.Linq;
using System.Collections.Generic;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolPropContainerUIntPropertyHandler : PropertyHandler<uint>
    {
        /// <summary>
        /// Compiled once per process. Read and Write both call it with the open context, the
        /// container id and the description.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_Integer_Property>>
            compiledGetProtocolPropContIntProps = CompiledQuery.Compile(
                      (ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                          ctx.Belrobex_Protocol_Property_Container_Integer_Properties
                              .Where(i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId &&
                     i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Reads the single stored row and casts its value to uint. valid stays false unless
        /// exactly one row matched.
        /// </summary>
        public override uint Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            try
            {
                var configDbAccess = new ConfigDbAccess();
                var configDatabaseDataContext = configDbAccess.GetDatabaseContext(contextId, ref result);
                var integerValues = compiledGetProtocolPropContIntProps.Invoke(configDatabaseDataContext, dbId, propDescr).ToList();

                // Zero rows and more than one row both count as not found. A container holding a
                // list under this description therefore cannot be read here.
                if (integerValues.Count == 1)
                {
                    valid = true;
                    return (uint)integerValues[0].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler value not found {0} for node {1}", propDescr, dbId);
                    // 0 is also a valid stored value, so callers have to check valid or result to
                    // tell a miss from a real 0.
                    return 0;
                }
            }
            catch (Exception ex)
            {
                // Exceptions are recorded in result with the inner exception text and logged, and
                // 0 is returned with valid still false.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// Flags PropertyHandlerNotImplemented and returns 0 with valid false, because only int
        /// container ids are handled.
        /// </summary>
        public override uint Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Inserts a row when none exists for this container and description; otherwise it
        /// overwrites the first matching row.
        /// </summary>
        public override void Write(int contextId, string propDescr, uint value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // Timing covers opening the context, the lookup and the write. The elapsed
                // milliseconds are logged at Information level only when no exception occurs.
                var stopWatch = Stopwatch.StartNew();

                var configDbAccess = new ConfigDbAccess();
                var configDatabaseDataContext = configDbAccess.GetDatabaseContext(contextId, ref result);

                var xintegerValues = compiledGetProtocolPropContIntProps.Invoke(configDatabaseDataContext, dbId, propDescr);
                var integerValues = xintegerValues.ToList();


                // With no row yet, the stored procedure inserts the value with sequence number 0,
                // the same position the list handler gives a first element.
                if (integerValues.Count == 0)
                {
                    int? res = 0;
                    configDatabaseDataContext.Sp_InsertProtocolPropContIntegerProperty(propDescr, value, 0, dbId, out res);
                    configDatabaseDataContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // The row was loaded through the context, so changing its value and calling
                    // SubmitChanges updates it in place. With several matching rows, only the
                    // first in query order changes.
                    integerValues[0].Prop_Int_Value = value;
                    configDatabaseDataContext.SubmitChanges();
                }

                stopWatch.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolPropContainerIntProperty Handler write : {0}", stopWatch.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::write",
                                                       ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler::write {0}",
                                 ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, uint value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Queues every row for this container and description for deletion and sends them in one
        /// SubmitChanges. Any list rows stored under the same description are removed as well.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var configDbAccess = new ConfigDbAccess();
                var configDatabaseDataContext = configDbAccess.GetDatabaseContext(contextId, ref result);

                foreach (var delEvent in
                    configDatabaseDataContext.Belrobex_Protocol_Property_Container_Integer_Properties.Where(
                        i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr))
                {
                    configDatabaseDataContext.Belrobex_Protocol_Property_Container_Integer_Properties.DeleteOnSubmit(delEvent);
                }

                configDatabaseDataContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::delete",
                                                       ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "ProtocolPropContainerIntPropertyHandler::delete {0}",
                                 ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Flags PropertyHandlerNotImplemented and returns null, so no rows are listed for this
        /// property type.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs. result gets no error code, and null is
        /// returned.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
