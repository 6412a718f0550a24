/*
 * Stores boolean properties for LT services network elements, one row per element's int database
 * id and property description string. Reads go through the per-context table cache. Write and
 * Delete open a database context per call and either submit LINQ changes or run an insert stored
 * procedure. Methods report failure by adding error codes to the caller's ref MethodResult and
 * logging, instead of throwing. The long-id overloads and SelectAllRows do no data access; they
 * only report that they are not implemented.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using System.ComponentModel;
using Quavanex.Linq;
using Devart.Data.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public class LTServicesNetworkElementsBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Compiled once for the type in the static constructor and reused by Write. It takes the
        /// context, description and element id and yields the matching rows. Read uses the cache
        /// instead, and Delete builds its own query.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_Bool_Property>> compiledGetLTServicesNetworkElementsBoolProps;

        static LTServicesNetworkElementsBoolPropertyHandler()
        {
            compiledGetLTServicesNetworkElementsBoolProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) => ctx.Belrobex_Lt_Networkelements_Services_Bool_Properties.Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Bool_Descr == propDescr));
        }

        /// <summary>
        /// Reads from an already loaded list of property objects rather than from the database. The
        /// first lambda picks the row whose description equals name, and the second takes its
        /// boolean value; the lookup itself is done by the base GetPropertyValue.
        /// </summary>
        public override bool Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Lt_Networkelements_Services_Bool_Property>(properties, p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value, ref result);
        }
        
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref BELROBEX.Common.MethodResult result)
        {
                // valid is set to false on "not found" or an exception; the error code is in
                // result.
                valid = true;
                try
                {
                    // Filters the cached table by element id and description, and only exactly one
                    // match counts as found. For example, two rows with description "X" for dbId 7
                    // give Count 2 and fall through to propertyNotFound, just as zero rows do.
                    List<Belrobex_Lt_Networkelements_Services_Bool_Property> returnList = CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Services_Bool_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Bool_Descr == propDescr).ToList();
                    if (returnList.Count == 1)
                        return returnList[0].Prop_Bool_Value;

                    result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetLTServicesNetworkElementsProperty bool value not found {0} for LT Services NetworkElements {1}", propDescr, dbId);
                    // false is also the return for a missing value, so a caller cannot tell a
                    // stored false from a missing one without checking valid or result.
                    valid = false;
                    return false;
                }
                catch (Exception ex)
                {
                    // Records the message plus the full inner exception text, so the caller's
                    // result carries the cause.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsPropertyBoolPropertyHandler::read bool ", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsPropertyBoolPropertyHandler::read bool {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                    valid = false;
                    return false;
                }
            
        }

        /// <summary>
        /// Does no lookup: it returns false with valid set to false and a
        /// PropertyHandlerNotImplemented error.
        /// </summary>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref BELROBEX.Common.MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new BELROBEX.Common.DBMethodResult((BELROBEX.Common.DBErrorCode.PropertyHandlerNotImplemented)));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return false;
        }

        /// <summary>
        /// Upserts one value. It looks for existing rows with the compiled query and inserts
        /// through a stored procedure when none are found; otherwise it updates the first row and
        /// submits.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref BELROBEX.Common.MethodResult result)
        {

                try
                {
                    ConfigDbAccess config = new ConfigDbAccess();
                    ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result);

                    List<Belrobex_Lt_Networkelements_Services_Bool_Property> returnList = new List<Belrobex_Lt_Networkelements_Services_Bool_Property>();
                    // While ConfigDbAccess.IsMeasuredModelSerializing is true, the lookup is
                    // skipped and returnList stays empty, so the insert branch is taken even if a
                    // row already exists.
                    if (!ConfigDbAccess.IsMeasuredModelSerializing)
                        returnList = compiledGetLTServicesNetworkElementsBoolProps(ctx, propDescr, dbId).ToList();
                    
                    if (returnList.Count == 0)
                    {
                        int? l_rowId;
                        // The value is passed as an sbyte, so true becomes 1 and false becomes 0.
                        // The new row id comes back in l_rowId, and StoredProcedureExecuted is
                        // then set on the context.
                        ctx.Sp_InsertLTServicesNetworkElementBoolProperty(propDescr, Convert.ToSByte(value), 0, dbId, out l_rowId);
                        ctx.StoredProcedureExecuted = true;
                    }
                    else
                    {
                        // When the query returns more than one row, only the first is changed.
                        // SubmitChanges writes that tracked change through the same context the
                        // rows were loaded from.
                        returnList[0].Prop_Bool_Value = value;
                        ctx.SubmitChanges();
                    }
                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsPropertyBoolPropertyHandler::write bool", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsPropertyBoolPropertyHandler::write bool {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                }
            
        }
        
        /// <summary>
        /// Only reports PropertyHandlerNotImplemented and logs; no row is written.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref BELROBEX.Common.MethodResult result)
        {
                        
                result.AddErrorCode(new BELROBEX.Common.DBMethodResult((BELROBEX.Common.DBErrorCode.PropertyHandlerNotImplemented)));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
            
        }

        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref BELROBEX.Common.MethodResult result)
        {

                try
                {
                    ConfigDbAccess config = new ConfigDbAccess();
                    ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result);
                    // Queries the database through the context, not the cache. Each matching row
                    // is marked for deletion, and one SubmitChanges removes them all; with no
                    // match, nothing is marked.
                    foreach(Belrobex_Lt_Networkelements_Services_Bool_Property val in ctx.Belrobex_Lt_Networkelements_Services_Bool_Properties.Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Bool_Descr == propDescr ))
                    {
                        ctx.Belrobex_Lt_Networkelements_Services_Bool_Properties.DeleteOnSubmit(val);
                    }
                    ctx.SubmitChanges();
                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsPropertyBoolPropertyHandler::delete bool", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsPropertyBoolPropertyHandler::delete bool {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                }
            
        }
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref BELROBEX.Common.MethodResult result)
        {
            result.AddErrorCode(new BELROBEX.Common.DBMethodResult((BELROBEX.Common.DBErrorCode.PropertyHandlerNotImplemented)));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }
        

        /// <summary>
        /// Returns null with a PropertyHandlerNotImplemented error.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref BELROBEX.Common.MethodResult result)
        {
            result.AddErrorCode(new BELROBEX.Common.DBMethodResult((BELROBEX.Common.DBErrorCode.PropertyHandlerNotImplemented)));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
                                 
        }
        /// <summary>
        /// Returns null after only logging a warning. No error code is added, so result keeps
        /// whatever it held before.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref BELROBEX.Common.MethodResult result)
        {
                                    
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
