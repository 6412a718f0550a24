/*
 * Stores one integer for each protocol property container and descriptor. Read takes the value
 * from the cached table and accepts it only when exactly one row matches. Write queries the live
 * context through a compiled query and then either inserts a row through a stored procedure or
 * updates the row it found. Delete removes every matching row, and the long-id overloads report
 * not implemented.
 */
using System.ComponentModel;
using BELROBEX.ConfigurationDatabaseAccess;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;

using Devart.Data.MySql;

using BELROBEX.Common;
using Quavanex.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class ProtocolPropContainerIntPropertyHandler : PropertyHandler<int>
    {
        /// <summary>
        /// Compiled once and used by Write to look up existing rows for a container id and
        /// descriptor in the database rather than in the cache.
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_Integer_Property>>
                                compiledGetProtocolPropContIntProps = Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => ctx.Belrobex_Protocol_Property_Container_Integer_Properties.Where(i=> i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr));


        /// <summary>
        /// Works on entities already loaded: the base helper gets the descriptor filter and a
        /// selector that casts the stored value to int.
        /// </summary>
        public override int Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return this.GetPropertyValue<Belrobex_Protocol_Property_Container_Integer_Property>(properties, p => p.Prop_Int_Descr == name, p=>(int)p.Prop_Int_Value, ref result);
        }

        /// <summary>
        /// valid is set to true only when exactly one cached row matches; rowId is not used.
        /// </summary>
        public override int Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;

            try
            {
                //Select all properties with the specific propDescr for this ProtocolContainer
                List<Belrobex_Protocol_Property_Container_Integer_Property> dbProperties = CacheManager.GetTableFromCache<Belrobex_Protocol_Property_Container_Integer_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr).ToList();
                // No match and duplicate rows are both treated as not found. For example, two rows
                // with the same container and descriptor give a Count of 2, a propertyNotFound
                // code and a return of -1.
                if (dbProperties.Count == 1)
                {
                    valid = true;
                    return (int)dbProperties[0].Prop_Int_Value;
                }
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolPropContainerIntPropertyHandler value not found {0} for node {1}", propDescr, dbId);
                // -1 also marks failure, so a stored value of -1 cannot be told apart from a miss
                // without checking valid or the result.
                return -1;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolPropContainerIntPropertyHandler::read {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return -1;
            }
        }


        /// <summary>
        /// Long container ids are not served: valid is false, a not-implemented code is added, and
        /// -1 is returned, the same value used for a miss.
        /// </summary>
        public override int Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return -1;
        }
       

        /// <summary>
        /// Keeps a single row per key. With no existing row it inserts one through the stored
        /// procedure with sequence number 0; otherwise it sets the value on the first row returned
        /// and submits.
        /// </summary>
        public override void Write(int contextId, string propDescr, int value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // Times the whole write, from getting the context to the insert or update, and
                // logs the milliseconds at Information level. When an exception is thrown, no
                // timing is logged.
                System.Diagnostics.Stopwatch writeTime = System.Diagnostics.Stopwatch.StartNew();
                ConfigDbAccess configDbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDbAccess.GetDatabaseContext(contextId, ref result);

                //Check if the entity already exists in the database
                var PropertyfromDatabase = compiledGetProtocolPropContIntProps(ctx, dbId, propDescr).ToList();

                if (PropertyfromDatabase.Count == 0)
                {
                    int? id = 0;
                    ctx.Sp_InsertProtocolPropContIntegerProperty(propDescr, value, 0, dbId, out id);
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If several rows match, only the first is changed, so Read still treats the
                    // key as not found.
                    PropertyfromDatabase[0].Prop_Int_Value = value;
                    ctx.SubmitChanges();
                }

                writeTime.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, "ProtocolPropContainerIntProperty Handler write : {0}", writeTime.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolPropContainerIntPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }

            
        }

        public override void Write(int contextId, string propDescr, int value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }


        /// <summary>
        /// Each matching row is queued with DeleteOnSubmit and all of them are committed together
        /// by the single SubmitChanges. When nothing matches, the submit has no changes to send.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try{
            ConfigDbAccess configDbAccess = new ConfigDbAccess();
            ConfigDatabaseDataContext ctx = configDbAccess.GetDatabaseContext(contextId, ref result);
            var PropertyfromDatabase = ctx.Belrobex_Protocol_Property_Container_Integer_Properties.Where(i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Int_Descr == propDescr);

            foreach (var item in PropertyfromDatabase)
            {
                ctx.Belrobex_Protocol_Property_Container_Integer_Properties.DeleteOnSubmit(item);
            }

            ctx.SubmitChanges();
             }
                catch (Exception ex)
            {
                // The error detail is the exception message plus the full text of any inner
                // exception, and the same text is logged.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerIntPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolPropContainerIntPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Reports not implemented through result and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Logs a warning and returns null without adding an error code, unlike the long overload
        /// above.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
