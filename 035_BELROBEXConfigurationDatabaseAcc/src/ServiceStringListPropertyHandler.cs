/*
 * Stores a service's list-of-strings property as several rows, one per element, each tagged with a
 * sequence number. Read takes the rows from the per-context table cache. Write and Delete go to
 * the database context and share one compiled query that selects every row of one property for one
 * service. Write only inserts when no rows exist yet, so replacing a list takes a Delete followed
 * by a Write. Only the int service-id overloads do real work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using Quavanex.Linq;
using Devart.Data.Linq;


namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Property handler whose value type is List&lt;string&gt;. Failures are reported through the
    /// MethodResult passed by reference and through the tracer, not by throwing.
    /// </summary>
    public class ServiceStringListPropertyHandler: PropertyHandler<List<string>>
    {
        #region attributes

        /// <summary>
        /// Compiled once and shared by all instances. It returns every row whose description and
        /// service link match, so Write can test whether the list exists and Delete can remove the
        /// whole list.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Service_String_Property>> compiledGetServiceListStringProps = CompiledQuery.Compile<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Service_String_Property>>((ctx, propDescr, dbId) =>
                                  from i in ctx.Belrobex_Service_String_Properties
                                  where i.Prop_String_Descr == propDescr
                                  && i.Lnk_Belrobex_Services == dbId
                                  select i);      

        #endregion

        #region operations
        #region read
        /// <summary>
        /// Returns the elements of one property of one service. It returns an empty list, logged as
        /// an error, when there are none, and null when an exception is caught. valid is set to
        /// true up front, so it is still true on the null path.
        /// </summary>
        public override List<string> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;

            try
            {
                // Filters the cached table, orders the rows by sequence number and hands them on
                // with a key and a value selector. The key joins service link, description and
                // sequence number with '|': service 7, "Hosts", seq 2 gives "7|Hosts|2". The value
                // is the element text.
                Dictionary<string, string> result_list = CacheManager.FromCacheDictionary(CacheManager.GetTableFromCache<Belrobex_Service_String_Property>(contextId, ref result).Where(x => x.Lnk_Belrobex_Services == dbId && x.Prop_String_Descr == propDescr).OrderBy(x => x.Prop_String_ListSeqNr), x => "" + x.Lnk_Belrobex_Services + "|" + x.Prop_String_Descr + "|" + x.Prop_String_ListSeqNr, x => x.Prop_String_Value);

                if (result_list.Count != 0)
                {
                    return result_list.Values.ToList<string>();
                }
                else
                {
                    Logging.Write(KnownTracer.Database,TracingLevel.Error, "GetServiceProperty value not found {0} for L2 service {1}", propDescr, dbId);
                    return new List<string>();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetServiceProperty::read", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database,TracingLevel.Error, "GetServiceProperty::read: {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
            return null;
        }

        /// <summary>
        /// Long service ids are not supported: valid is set to false, PropertyHandlerNotImplemented
        /// is recorded and null is returned.
        /// </summary>
        public override List<string> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return null;
        }
        #endregion

        #region write
        /// <summary>
        /// Inserts the list as new rows through the insert stored procedure; valid and rowId are
        /// not used. If rows for this property already exist, nothing is written and an error is
        /// added to result.
        /// </summary>
        public override void Write(int contextId, string propDescr, List<string> value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDatabaseAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configDatabaseAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_String_Property> existingPropList = new List<Belrobex_Service_String_Property>();
                // While the measured model is serializing, the lookup is skipped, so the list is
                // treated as new and always inserted.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    existingPropList = compiledGetServiceListStringProps(context, propDescr, dbId).ToList<Belrobex_Service_String_Property>();  
                }

                if (existingPropList.Count == 0)
                {
                    int? result_code = (int?)0;
                    // The element's position in value becomes its sequence number, starting at 0.
                    // ["a","b"] is stored as ("a",0) and ("b",1), and Read sorts by these numbers.
                    int index = 0;
                    // An empty list inserts nothing and reports no error. A null list throws here
                    // and ends in the catch block as a general exception.
                    foreach (string s in value)
                    {
                        context.Sp_InsertServiceStringProperty(propDescr,s, index, dbId, out result_code);
                        // Set after each call to record on the context that a stored procedure
                        // ran. The rows are written by the procedure, and no SubmitChanges follows
                        // on this path.
                        context.StoredProcedureExecuted = true;
                        index++;
                    }                    
                }
                else
                {
                     result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceStringListPropertyHandler::write: property already exists"));
                     Logging.Write(KnownTracer.Database,TracingLevel.Error, "GetServiceProperty value not found {0} for L2 service {1}", propDescr, dbId); 
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceStringListPropertyHandler::write", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database,TracingLevel.Error, "ServiceStringListPropertyHandler::write {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, List<string> value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }
        #endregion

        #region delete
        /// <summary>
        /// Removes every row of the property for the service, which is the whole list, in one
        /// SubmitChanges. It does nothing while the measured model is serializing.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                if (ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    return;
                }
                ConfigDbAccess configDatabaseAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configDatabaseAccess.GetDatabaseContext(contextId, ref result);
                List<Belrobex_Service_String_Property> itemToDelete = compiledGetServiceListStringProps(context,propDescr,dbId).ToList<Belrobex_Service_String_Property>();
                foreach (Belrobex_Service_String_Property property in itemToDelete)
                {
                    context.Belrobex_Service_String_Properties.DeleteOnSubmit(property);
                }
                context.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ServiceStringPropertyHandler::delete", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database,TracingLevel.Error, "ServiceStringPropertyHandler::delete {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        #endregion

        #region selectAllRows
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Unlike the long overload, this one only logs and returns null, without adding an error
        /// code to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database,TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        #endregion
        #endregion
    }
}
