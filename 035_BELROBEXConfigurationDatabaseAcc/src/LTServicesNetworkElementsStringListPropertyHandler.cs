/*
 * Stores a list of strings for each LT services network element and property description, one row
 * per item, with a sequence number that fixes the order. Read returns the items from the
 * per-context cache, sorted by that number. Write replaces the whole list: it deletes the existing
 * rows through Delete, then inserts each item with the stored procedure, numbering them from zero.
 * Errors go into the caller's ref MethodResult and the log instead of being thrown. The long-id
 * overloads and SelectAllRows only report that they are not implemented.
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
    public class LTServicesNetworkElementsStringListPropertyHandler : PropertyHandler<List<string>>
    {
        /// <summary>
        /// Compiled once in the static constructor and used only by Write, to learn whether any
        /// rows already exist before deleting them.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_String_Property>> compiledGetLTSericesNetworkElementsStringProps;

        static LTServicesNetworkElementsStringListPropertyHandler()
        {
            compiledGetLTSericesNetworkElementsStringProps = CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, int dbId) => ctx.Belrobex_Lt_Networkelements_Services_String_Properties.Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_String_Descr == propDescr));
        }

        /// <summary>
        /// Builds the list from already loaded property objects. It keeps rows whose description
        /// equals name, takes values from Prop_String_Value, and passes Prop_String_ListSeqNr as
        /// the sequence-number selector to GetPropertyValueList.
        /// </summary>
        public override List<string> Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValueList<Belrobex_Lt_Networkelements_Services_String_Property, string>(properties, p => p.Prop_String_Descr == name, p => p.Prop_String_Value, p => p.Prop_String_ListSeqNr, ref result);
        }
        
        public override List<string> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref BELROBEX.Common.MethodResult result)
        {
                valid = true;
                try
                {
                    // Reads the cached table for contextId, keeps this element's rows for the
                    // description and sorts them by sequence number. For example, rows stored as 2
                    // "c", 0 "a", 1 "b" come back as ["a", "b", "c"].
                    List<string> returnList =
                        (from i in CacheManager.GetTableFromCache<Belrobex_Lt_Networkelements_Services_String_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_String_Descr == propDescr).OrderBy(i => i.Prop_String_ListSeqNr)
                         select i.Prop_String_Value).ToList();
                    if (returnList.Count > 0)
                    {
                        return returnList;
                        
                    }

                    // Finding no rows is not treated as an error: valid stays true, no error code
                    // is added, and an empty list rather than null is returned.
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsStringListPropertyHandler, string value not found {0} for LT Services NetworkElements {1}", propDescr, dbId);
                    return new List<string>(); 
                }
                catch (Exception ex)
                {
                    // On an exception the return value is null and the error is recorded in
                    // result. valid is left at true, so callers need to check result or test for
                    // null.
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsStringListPropertyHandler::read string", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsStringListPropertyHandler::read: string {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));                
                    return null;
                }
            
        }

        /// <summary>
        /// Returns null with valid set to false and a PropertyHandlerNotImplemented error.
        /// </summary>
        public override List<string> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref BELROBEX.Common.MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new BELROBEX.Common.DBMethodResult((BELROBEX.Common.DBErrorCode.PropertyHandlerNotImplemented)));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Replaces rather than updates: old rows for this element and description are removed
        /// first, then the new items are inserted in list order. Writing an empty list therefore
        /// leaves no rows, and a later Read returns an empty list.
        /// </summary>
        public override void Write(int contextId, string propDescr, List<string> value, bool valid, int dbId, string rowId, ref BELROBEX.Common.MethodResult result)
        {

                try
                {
                    ConfigDbAccess config = new ConfigDbAccess();
                    ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result);

                    List<Belrobex_Lt_Networkelements_Services_String_Property> returnList = new List<Belrobex_Lt_Networkelements_Services_String_Property>();
                    // While ConfigDbAccess.IsMeasuredModelSerializing is true, no lookup runs and
                    // returnList stays empty. Delete is then skipped, so the items are inserted
                    // without removing earlier rows.
                    if (!ConfigDbAccess.IsMeasuredModelSerializing)
                        returnList = compiledGetLTSericesNetworkElementsStringProps(ctx, propDescr, dbId).ToList();
                    
                    // Delete opens its own context and calls SubmitChanges there, so the removal
                    // is submitted before the inserts below run.
                    if (returnList.Count > 0)
                        Delete(contextId, propDescr, dbId, rowId, ref result);

                    // Items are inserted only while result reports success. A failed Delete, or
                    // any error already in result when Write was called, stops the whole list from
                    // being written.
                    if (result.Success)
                    {
                        // i is the sequence number stored with each item, which is the order Read
                        // sorts by. For example, ["x", "y"] becomes "x" at 0 and "y" at 1. A null
                        // value list throws in the foreach and ends up in the catch below.
                        int i = 0;
                        foreach (string stringVal in value)
                        {
                            int? l_rowId;
                            ctx.Sp_InsertLTServicesNetworkElementsStringProperty(propDescr, stringVal, i, dbId, out l_rowId);
                            ctx.StoredProcedureExecuted = true;
                            i++;
                        }
                    }
                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsStringPropertyHandler::write string ", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsStringPropertyHandler::write string {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                }
            
        }
        
        public override void Write(int contextId, string propDescr, List<string> value, bool valid, long dbId, string rowId, ref BELROBEX.Common.MethodResult result)
        {
                        
                result.AddErrorCode(new BELROBEX.Common.DBMethodResult((BELROBEX.Common.DBErrorCode.PropertyHandlerNotImplemented)));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
            
        }

        /// <summary>
        /// Loads the matching rows from the database and marks each for deletion. A single
        /// SubmitChanges then removes them all; with no match, nothing changes.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref BELROBEX.Common.MethodResult result)
        {

                try
                {
                    ConfigDbAccess config = new ConfigDbAccess();
                    ConfigDatabaseDataContext ctx = config.GetDatabaseContext(contextId, ref result);
                    foreach(Belrobex_Lt_Networkelements_Services_String_Property stringVal in ctx.Belrobex_Lt_Networkelements_Services_String_Properties.Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_String_Descr == propDescr ))
                    {
                        ctx.Belrobex_Lt_Networkelements_Services_String_Properties.DeleteOnSubmit(stringVal);
                    }
                    ctx.SubmitChanges();
                }
                catch (Exception ex)
                {
                    result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsStringPropertyHandler::delete string", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")));
                    Logging.Write(KnownTracer.Database, TracingLevel.Warning, "LTServicesNetworkElementsStringPropertyHandler::delete string {0}", ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : ""));
                }
            
        }
        /// <summary>
        /// Only reports PropertyHandlerNotImplemented; nothing is deleted.
        /// </summary>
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
        /// Returns null after only logging; no error code is added to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref BELROBEX.Common.MethodResult result)
        {
                                    
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
