using System;
using System.Collections.Generic;
using System.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// Property handler for string list properties in protocol property container of database
    /// </summary>
    public class ProtocolPropContainerStringListPropertyHandler : PropertyHandler<List<string>>
    {
        /// <summary>
        /// Compiled query object for selecting all string properties of table Belrobex_Protocol_Property_Container_String_Properties
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_String_Property>> compiledGetProtocolPropContStringProps =
           Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => from i in ctx.Belrobex_Protocol_Property_Container_String_Properties
                                                                                                                where i.Lnk_Belrobex_Protocol_Property_Containers == dbId &&
                                                                                                                         i.Prop_String_Descr == propDescr
                                                                                                                select i);

        /// <summary>
        /// Read property string list from cache
        /// </summary>
        /// <param name="name">Property name</param>
        /// <param name="properties">List of node-notification properties</param>
        /// <param name="result">Method result object for error handling</param>
        /// <returns>Property value</returns>
        public override List<string> Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // The in-memory read orders values by Prop_String_ListSeqNr, the same ordering the
            // database read below uses.
            return GetPropertyValueList<Belrobex_Protocol_Property_Container_String_Property, string>(properties,
                                                                                                 p => p.Prop_String_Descr == name,
                                                                                                 p => p.Prop_String_Value,
                                                                                                 p => p.Prop_String_ListSeqNr,
                                                                                                 ref result);
        }

        /// <summary>
        /// Read property list from database-string-list property of property-container
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="valid">Validity flag of property</param>
        /// <param name="result">Method result object for error handling</param>
        /// <returns>Value of property</returns>
        public override List<string> Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // valid is set to true before any lookup, so it stays true even when the read fails or
            // finds nothing.
            valid = true;

            // The list comes from the table cache for contextId, not from a fresh query. Rows
            // inserted through the stored procedure show up here only once that cache holds them.
            try
            {
                // get only string-list properties for this id and sort the list by sequence nr.
                List<string> returnList = (from i in CacheManager.GetTableFromCache<Belrobex_Protocol_Property_Container_String_Property>(contextId, ref result)
                                           where i.Lnk_Belrobex_Protocol_Property_Containers == dbId &&
                                                     i.Prop_String_Descr == propDescr
                                           orderby i.Prop_String_ListSeqNr ascending
                                           select i.Prop_String_Value
                                          ).ToList<string>();

                // No matching row counts as a missing property. It is logged, but no error code is
                // added to result, and an empty list comes back, not null.
                if (returnList.Count == 0)
                {
                    Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "ProtocolPropContainerStringListPropertyHandler, string value not found {0} for Protocols {1}",
                          propDescr,
                          dbId);
                    // A new empty list is returned instead of returnList, so the caller never
                    // shares the query result.
                    return new List<string>();
                }

                return returnList;
            }
            catch (Exception ex)
            {
                // add error code to result
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ProtocolPropContainerStringListPropertyHandler::read string" ,
                    ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) ));

                // write to system log
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "ProtocolPropContainerStringListPropertyHandler::read: string {0}",
                              ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }

            // Null is returned only after an exception. A property that was simply not found gives
            // an empty list, so callers can tell the two cases apart.
            return null;
        }
        
        /// <summary>
        /// Read property list from database-string-list property of property-container (long-version, not implemented)
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="valid">Validity flag of property</param>
        /// <param name="result">Method result object for error handling</param>
        /// <returns>Value of property</returns>
        public override List<string> Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // not valid
            valid = false;

            // add error code to result
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));  

            // write to system log
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "Read with long dbId not implemented for this handler");
            // Callers get null along with valid set to false and a NotImplemented error code.
            return null;
        }
        
        /// <summary>
        /// Write property list into database-string-list property of property-container 
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="value">String value of property</param>
        /// <param name="valid">Validity flag of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="result">Method result object for error handling</param>
        public override void Write(int contextId, string propDescr, List<string> value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            // Every failure in this method is recorded in result and logged, never rethrown.
            // Callers need to check result.Success after calling.
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                // The context is taken from contextId, so the delete and the inserts run on the
                // same numbered context.
                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);
                   
                // get existing properties
                List<Belrobex_Protocol_Property_Container_String_Property> existingProps = new List<Belrobex_Protocol_Property_Container_String_Property>();
                // Rows are looked up only while ConfigDbAccess.IsMeasuredModelSerializing is
                // false. While it is true the list stays empty, so Delete is skipped and the new
                // items are inserted next to any rows already stored for this container and
                // description.
                if ((ConfigDbAccess.IsMeasuredModelSerializing == false))
                    existingProps = compiledGetProtocolPropContStringProps(dbContext, dbId, propDescr).ToList();

                // delete existing properties
                if (existingProps.Count != 0)
                    Delete(contextId, propDescr, dbId, rowId, ref result);

                // if delete was ok, add new property
                if (result.Success)
                {
                    // Sequence numbers start at 0 and go up by one in list order. Read sorts on
                    // them, so three items are stored as 0, 1 and 2 and come back in the order
                    // they were given.
                    int seqNr = 0;
                    // A null value list throws here and is reported as an error through the catch
                    // block. An empty list leaves the property with no rows, provided the delete
                    // succeeded, and Read then treats it as not found.
                    foreach (string props in value)
                    {
                        // insert property
                        int? newId = 0;
                        // The insert goes through a stored procedure rather than the tracked
                        // table. Delete has already run SubmitChanges, so the removals reach the
                        // database before these rows are added.
                        dbContext.Sp_InsertProtocolPropContStringProperty(propDescr, props, seqNr, dbId, out newId);
                        // The flag is set after every insert. Other code that checks
                        // StoredProcedureExecuted learns from it that the context changed outside
                        // change tracking.
                        dbContext.StoredProcedureExecuted = true;

                        seqNr++;
                    }

                }
              }
            catch (Exception ex)
            {
                // add error code to result
                result.AddErrorCode(new DBMethodResult(
                    DBErrorCode.generalExceptionInMethod,
                    "ProtocolPropContainerStringListPropertyHandler::write string " , 
                     ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) ));

                // write to system log
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "ProtocolPropContainerStringListPropertyHandler::write string {0}",
                              ex.Message + " " + (ex.InnerException == null ? "": ex.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Write property list into database-string-list property of property-container (long-version, not implemented)
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="value">String value of property</param>
        /// <param name="valid">Validity flag of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="result">Method result object for error handling</param>
        public override void Write(int contextId, string propDescr, List<string> value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // add error code to result
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));  

            // write to system log
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Delete property from string list table
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="result">Method result object for error handling</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            // Errors are recorded in result under the ReadingError code even though this is a
            // delete.
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                // The rows are queried from the live context, not the cache. A second Write then
                // finds only the rows that still exist.
                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);

                // delete data base row corresponding to dbId
                foreach (Belrobex_Protocol_Property_Container_String_Property Belrobex_Protocol_Property_Container_String_Property in
                            from i in dbContext.Belrobex_Protocol_Property_Container_String_Properties
                            where i.Lnk_Belrobex_Protocol_Property_Containers == dbId &&
                                  i.Prop_String_Descr == propDescr
                            select i)
                {
                    // Every matching row is marked for deletion, however many duplicates there
                    // are. Nothing leaves the database until SubmitChanges runs.
                    dbContext.Belrobex_Protocol_Property_Container_String_Properties.DeleteOnSubmit(Belrobex_Protocol_Property_Container_String_Property);
                }

                // SubmitChanges runs even when no rows matched. In that case no rows are removed.
                dbContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                // add error code to result
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                     "ProtocolPropContainerStringListPropertyHandler::delete string" ,
                      ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) ));

                // write to system log
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "ProtocolPropContainerStringListPropertyHandler::delete string {0}",
                              ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Delete property from string list table (long-version, not implemented)
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="result">Method result object for error handling</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // add error code to result
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));  

            // write to system log
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Select all rows of property-container 
        /// Not implemented
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="parentLink">Parent link of container</param>
        /// <param name="result">Method result object for error handling</param>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // add error code to result
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));  

            // write to system log
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "SelectAllRows not implemented for this handler");

            // Callers get null and a NotImplemented error code.
            return null;
        }

        /// <summary>
        /// Select all rows of property-container 
        /// Not implemented
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="parentLink">Parent link of container</param>
        /// <param name="result">Method result object for error handling</param>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload only logs. It adds no error code to result, so result.Success is not
            // changed by the call.
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "SelectAllRows not implemented for this handler");

            // Callers get null, but result shows no error.
            return null;
        }
    }
   
    /// <summary>
    /// Property handler for bool properties in protocol property container of database
    /// </summary>
    public class ProtocolPropContainerBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Compiled query object for selecting all bool properties of table Belrobex_Protocol_Property_Container_Bool_Properties
        /// </summary>
        static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Property_Container_Bool_Property>> compiledGetProtocolPropContBoolProps =
           Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, int dbId, string propDescr) => from i in ctx.Belrobex_Protocol_Property_Container_Bool_Properties
                                                                                                                where i.Lnk_Belrobex_Protocol_Property_Containers == dbId &&
                                                                                                                         i.Prop_Bool_Descr == propDescr
                                                                                                                select i);

        /// <summary>
        /// Read property bool from cache
        /// </summary>
        /// <param name="name">Property name</param>
        /// <param name="properties">List of node-notification properties</param>
        /// <param name="result">Method result object for error handling</param>
        /// <returns>Property value</returns>
        public override bool Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            // The in-memory read matches on Prop_Bool_Descr alone and has no container id, so the
            // property list passed in should hold a single container's properties.
            return GetPropertyValue<Belrobex_Protocol_Property_Container_Bool_Property>(properties,
                                                                                    p => p.Prop_Bool_Descr == name,
                                                                                    p => p.Prop_Bool_Value,
                                                                                    ref result);
        }

        /// <summary>
        /// Read property bool from database-bool-property of property-container
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="valid">Validity flag of property</param>
        /// <param name="result">Method result object for error handling</param>
        /// <returns>Value of property</returns>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;

            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                // The returned context is not kept. The lookup below reads only from the cache for
                // contextId.
                dbAccess.GetDatabaseContext(contextId, ref result);

                // get only bool properties for this id
                var returnProp = (from i in CacheManager.GetTableFromCache<Belrobex_Protocol_Property_Container_Bool_Property>(contextId, ref result)
                                  where i.Lnk_Belrobex_Protocol_Property_Containers == dbId &&
                                            i.Prop_Bool_Descr == propDescr
                                  select i).ToList<Belrobex_Protocol_Property_Container_Bool_Property>();

                // Exactly one row counts as a hit. No row and duplicate rows both fall through to
                // the ReadingValueError path, and the caller gets false with valid false.
                if (returnProp.Count == 1)
                {
                    // return property value
                    valid = true;
                    return returnProp[0].Prop_Bool_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));

                // write to system log
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "GetProtocolPropertyContainer Property value not found {0} for node {1}",
                              propDescr,
                              dbId);

                // The false returned here can't be told apart from a stored false by the value
                // alone. Callers need to check valid or result to see the difference.
                return false;
            }
            catch (Exception ex)
            {
                // add error code to result
                result.AddErrorCode(new DBMethodResult(
                    DBErrorCode.generalExceptionInMethod,
                    "ProtocolPropContainerBoolPropertyHandler::read" ,
                    ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) ));

                // write to system log
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "ProtocolPropContainerBoolPropertyHandler::read {0}",
                              ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));

                return false;
            }
        }

        /// <summary>
        /// Read property bool from database-bool-property of property-container (long-version, not implemented)
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="valid">Validity flag of property</param>
        /// <param name="result">Method result object for error handling</param>
        /// <returns>Value of property</returns>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // not valid
            valid = false;

            // add error code to result
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));  

            // write to system log
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "Read with long dbId not implemented for this handler");

            // The returned false carries no meaning. Callers should rely on valid, which is false,
            // and on the NotImplemented error code.
            return false;
        }

        /// <summary>
        /// Write property bool into database-bool-property of property-container 
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="value">Value of property</param>
        /// <param name="valid">Validity flag of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="result">Method result object for error handling</param>
        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            // Every failure in this method is recorded in result and logged, never rethrown.
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);

                // get existing properties
                List<Belrobex_Protocol_Property_Container_Bool_Property> returnProp = compiledGetProtocolPropContBoolProps(dbContext, dbId, propDescr).ToList<Belrobex_Protocol_Property_Container_Bool_Property>();

                // there wasn't an entry for this bool property yet, therefore make one
                if (returnProp.Count == 0)
                {
                    int? newId = 0;
                    // A new row is created with sequence number 0. Convert.ToSByte turns true into
                    // 1 and false into 0.
                    dbContext.Sp_InsertProtocolPropContBoolProperty(propDescr, Convert.ToSByte(value), 0, dbId, out newId);
                    dbContext.StoredProcedureExecuted = true;
                }
                else   // entry for this bool property exists already, so just change the value of it
                {
                    // change entry in row corresponding to dbId
                    returnProp[0].Prop_Bool_Value = value;

                    // Only the first matching row is changed. Any further duplicate rows for the
                    // same container and description keep their old values.
                    dbContext.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                // add error code to result
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ProtocolPropContainerBoolPropertyHandler::write",
                     ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) ));

                // write to system log
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "ProtocolPropContainerBoolPropertyHandler::write {0}",
                              ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Write property bool into database-bool-property of property-container (long-version, not implemented)
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="value">Value of property</param>
        /// <param name="valid">Validity flag of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="result">Method result object for error handling</param>
        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // add error code to result
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));  

            // write to system log
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Delete protocol property bool 
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="result">Method result object for error handling</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            // Errors are recorded in result under the ReadingError code, the same way the string
            // handler's delete does it.
            try
            {
                ConfigDbAccess dbAccess = new ConfigDbAccess();

                ConfigDatabaseDataContext dbContext = dbAccess.GetDatabaseContext(contextId, ref result);

                // delete data base row corresponding to dbId
                foreach (Belrobex_Protocol_Property_Container_Bool_Property Belrobex_Protocol_Property_Container_Bool_Property in
                            from i in dbContext.Belrobex_Protocol_Property_Container_Bool_Properties
                            where i.Lnk_Belrobex_Protocol_Property_Containers == dbId &&
                                  i.Prop_Bool_Descr == propDescr
                            select i)
                {
                    // Every row matching this container and description is marked for deletion,
                    // including duplicates.
                    dbContext.Belrobex_Protocol_Property_Container_Bool_Properties.DeleteOnSubmit(Belrobex_Protocol_Property_Container_Bool_Property);
                }

                // SubmitChanges runs even when no rows matched. In that case no rows are removed.
                dbContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                // add error code to result
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                   "ProtocolPropContainerBoolPropertyHandler::delete",
                    ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()) ));

                // write to system log
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                              "ProtocolPropContainerBoolPropertyHandler::delete {0}",
                              ex.Message + " " + (ex.InnerException == null ? "": ex.InnerException.ToString()));
            }
        }

        /// <summary>
        /// Delete protocol property bool (long-version, not implemented)
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="dbId">Database id of container</param>
        /// <param name="rowId">Database Id of row (obsolete)</param>
        /// <param name="result">Method result object for error handling</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // add error code to result
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));  

            // write to system log
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Select all rows of property-container 
        /// Not implemented
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="parentLink">Parent link of container</param>
        /// <param name="result">Method result object for error handling</param>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // add error code to result
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));  

            // write to system log
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "SelectAllRows not implemented for this handler");

            // Callers get null and a NotImplemented error code.
            return null;
        }

        /// <summary>
        /// Select all rows of property-container 
        /// Not implemented
        /// </summary>
        /// <param name="contextId">ID for specific database context to use for database transaction</param>
        /// <param name="propDescr">String description of property</param>
        /// <param name="parentLink">Parent link of container</param>
        /// <param name="result">Method result object for error handling</param>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // This overload only logs. It adds no error code to result, so result.Success is not
            // changed by the call.
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                          "SelectAllRows not implemented for this handler");

            // Callers get null, but result shows no error.
            return null;
        }
    }
}
