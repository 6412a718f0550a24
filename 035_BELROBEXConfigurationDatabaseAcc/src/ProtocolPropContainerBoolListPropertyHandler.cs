/*
 * Stores and reads a list of booleans for a protocol property container, with one row per element
 * keyed by container id and descriptor and ordered by a list sequence number. Reads take rows from
 * the cached table for the context. Writes first clear the old rows for the key through Delete and
 * then insert each element through a stored procedure. Only int container ids are served: the
 * long-id overloads and both SelectAllRows overloads return null, log a warning and, except the
 * int SelectAllRows, add a not-implemented code to result.
 */
namespace BELROBEX.ConfigurationDatabaseAccess
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Linq.Expressions;

    using Common;


    using Quavanex.Linq;

  


    public class ProtocolPropContainerBoolListPropertyHandler : PropertyHandler<List<bool>>
    {
        /// <summary>
        /// Compiled once for the class and reused by Write to find rows already stored for a
        /// container id and descriptor; the arguments are the context, the container id and the
        /// descriptor, in that order.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_Bool_Property>>
                                compiledGetProtocolBoolProps = Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => ctx.Belrobex_Protocol_Property_Container_Bool_Properties.Where(i=> i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Bool_Descr == propDescr));

        #region Overrides of PropertyHandler<List<bool>>

        /// <summary>
        /// Works on entities already loaded rather than the database. The base helper gets the
        /// descriptor filter, the value to take from each row and the row's sequence number, which
        /// is the same key the database read sorts by.
        /// </summary>
        public override List<bool> Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
           return this.GetPropertyValueList<Belrobex_Protocol_Property_Container_Bool_Property, bool>(properties, p => p.Prop_Bool_Descr == name, p => p.Prop_Bool_Value, p => p.Prop_Bool_ListSeqNr, ref result);
        }

        /// <summary>
        /// Filters the cached table by container id and descriptor, sorts by sequence number and
        /// keeps only the values, so rows stored with sequence 2, 0, 1 come back in the order 0, 1,
        /// 2. The rowId argument is not used.
        /// </summary>
        public override List<bool> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid stays true on every path, including a miss or an exception, so only an empty
            // list or result shows that nothing was read.
            valid = true;
            try
            {
                //Select all List Properties with the specific propDescr for this ProtocolContainer
                List<bool> values = CacheManager.GetTableFromCache<Belrobex_Protocol_Property_Container_Bool_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Bool_Descr == propDescr).OrderBy(i => i.Prop_Bool_ListSeqNr).Select(i => i.Prop_Bool_Value).ToList();
                if (values.Count != 0)
                {
                    return values;
                }
                // Having no stored rows is not treated as an error: a warning is logged, no code
                // is added to result, and an empty list is returned rather than null.
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolPropContainerBoolListPropertyHandler bool value not found {0} for Protocol {1}", propDescr, dbId);
                return new List<bool>();
            }
            catch (Exception ex)
            {
                // The error detail is the exception message followed by the full text of any inner
                // exception. The same text is logged.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerBoolListPropertyHandler::read bool ", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolPropContainerBoolListPropertyHandler::read bool {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return new List<bool>();
            }
        }


        /// <summary>
        /// Long container ids are rejected: valid is false, a not-implemented code is added, and
        /// null is returned instead of an empty list.
        /// </summary>
        public override List<bool> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return null;
        }
        public override void Write(int contextId, string propDescr, List<bool> value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDbAccess.GetDatabaseContext(contextId, ref result);

                //Check if the entity already exists in the database

                var PropertyfromDatabase = new List<Belrobex_Protocol_Property_Container_Bool_Property>();

                // While the measured model is serializing, the existence query is skipped, so
                // Delete is not called and the elements are inserted without old rows being
                // removed.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    PropertyfromDatabase.AddRange(compiledGetProtocolBoolProps(ctx, dbId, propDescr));
                }

                // An update is a replace: existing rows for this container and descriptor go
                // through Delete, which submits the removals before the inserts below.
                if (PropertyfromDatabase.Count != 0)
                {
                    //Update is done by removing previous values and inserting new ones
                    Delete(contextId,propDescr, dbId, rowId, ref result);
                }
                // If result no longer reports success, for example after Delete caught an
                // exception, nothing is inserted, so new rows are not mixed with old ones.
                if (result.Success)
                {
                    // cnt becomes each element's sequence number, starting at 0, which lets Read
                    // restore the order. An empty list leaves the key with no rows.
                    int cnt = 0;
                    foreach (var boolItem in value)
                    {
                        int? id = 0;
                        // Convert.ToSByte maps true to 1 and false to 0, so [true, false] is
                        // stored as values 1 and 0 with sequence numbers 0 and 1.
                        sbyte boolValue = Convert.ToSByte(boolItem);
                        ctx.Sp_InsertProtocolPropContBoolProperty(propDescr, boolValue, cnt, dbId, out id);
                        ctx.StoredProcedureExecuted = true;
                        cnt++;
                    }
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerBoolListPropertyHandler::write bool", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolPropContainerBoolListPropertyHandler::write bool {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, List<bool> value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Queues every row that matches the container id and descriptor and commits them all with
        /// one SubmitChanges. Write depends on this to clear a list before reinserting it.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext ctx = configDbAccess.GetDatabaseContext(contextId, ref result);
                var PropertyfromDatabase = ctx.Belrobex_Protocol_Property_Container_Bool_Properties.Where(i => i.Lnk_Belrobex_Protocol_Property_Containers == dbId && i.Prop_Bool_Descr == propDescr);

                foreach (var item in PropertyfromDatabase)
                {
                    ctx.Belrobex_Protocol_Property_Container_Bool_Properties.DeleteOnSubmit(item);
                }

                ctx.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "ProtocolPropContainerBoolListPropertyHandler::delete bool", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ProtocolPropContainerBoolListPropertyHandler::delete bool {0}", ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }


        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// <summary>
        /// Only a warning is logged and null returned; unlike the long overload, no error code is
        /// added to result.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        #endregion
    }
}
