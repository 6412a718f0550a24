/*
 * Two handlers that read, write and delete per-group configuration properties, one for text values
 * and one for boolean values, each row keyed by a group link and a description string. Reads
 * filter a table from CacheManager for the given context, while writes and deletes go through a
 * database context that a new ConfigDbAccess returns for the same context id. Failures are not
 * thrown: they are added to the MethodResult passed by reference and written to the database trace
 * as warnings. Overloads taking a long id only report that they are not implemented and return a
 * default.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using Devart.Data.Linq;
using Quavanex.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    #region String
    /// <summary>
    /// Handles group properties whose value is a string, stored as Belrobex_Group_String_Property
    /// rows matched on Lnk_Belrobex_Group and Prop_String_Descr.
    /// </summary>
    public class GroupStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Compiled once for the type because the field is static, then invoked with a live context
        /// on each write, so only the group id and description vary per call.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string /*Descr*/, int /*Group link*/, IQueryable<Belrobex_Group_String_Property>> compiledGetGroupStringProps =
            CompiledQuery.Compile(
                (ConfigDatabaseDataContext ctx, string propDescr, int dbId) => from i in ctx.Belrobex_Group_String_Properties
                                                                               where i.Lnk_Belrobex_Group == dbId && i.Prop_String_Descr == propDescr
                                                                               select i);

        /// <summary>
        /// Looks the value up in an already loaded list of property objects rather than the cache
        /// or database, passing GetPropertyValue a match on description and a selector for the
        /// string value.
        /// </summary>
        public override string Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return this.GetPropertyValue<Belrobex_Group_String_Property>(properties, (p) => p.Prop_String_Descr == name, (p) => p.Prop_String_Value, ref result);
        }

        /// <summary>
        /// Reads from the cached table, not the database, so a value written a moment earlier is
        /// seen only if the cache already holds it. The valid flag is set to true on entry and
        /// stays true on every path of this overload.
        /// </summary>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                List<Belrobex_Group_String_Property> belrobex_Group_String_Properties = CacheManager.GetTableFromCache<Belrobex_Group_String_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_String_Descr == propDescr).ToList();
                // Exactly one row must match: with zero rows, or two rows sharing the same group
                // and description, the code falls through to the not found path.
                if (belrobex_Group_String_Properties.Count == 1)
                    return belrobex_Group_String_Properties[0].Prop_String_Value;

                // Records propertyNotFound with the description and group id, then returns null,
                // so callers must check the result rather than treat null as a stored value.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetGroupProperty value not found {0} for L2 service {1}", propDescr, dbId);
                return null;
            }
            catch (Exception ex)
            {
                // Any exception, including one thrown by the cache lookup, ends here; the message
                // and any inner exception text are joined with a space and reported as
                // generalExceptionInMethod.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "GetGroupProperty::read", ex.Message + " " + ((ex.InnerException != null)
                        ? ex.InnerException.ToString()
                        : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetGroupProperty::read: {0}", ex.Message + " " + ((ex.InnerException != null)
                        ? ex.InnerException.ToString() : ""));
                return null;
            }
        }

        /// <summary>
        /// Group ids are int here, so this long overload marks the read invalid, records
        /// PropertyHandlerNotImplemented and returns null.
        /// </summary>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Upserts one property: it inserts through a stored procedure when no row matches and
        /// otherwise updates the existing row. The valid argument is not used in either branch.
        /// </summary>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configurationDb = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configurationDb.GetDatabaseContext(contextId, ref result);

                // Runs the compiled query against the fresh context, so the rows come from the
                // database and are tracked for the later SubmitChanges.
                List<Belrobex_Group_String_Property> belrobex_Group_String_Properties = compiledGetGroupStringProps(context, propDescr, dbId).ToList();
                // No match means a new row; the insert goes through Sp_InsertGroupStringProperty
                // instead of InsertOnSubmit, so SubmitChanges is not called on this branch.
                if (belrobex_Group_String_Properties.Count == 0)
                {
                    int? result3 = 0;
                    context.Sp_InsertGroupStringProperty(propDescr, value, dbId, out result3);
                    context.StoredProcedureExecuted = true; // since in two threads, and other thread can submit changes to db
                }
                else // update
                {
                    // When more than one row matches, only the first returned row receives the new
                    // value; the others are left unchanged.
                    belrobex_Group_String_Properties[0].Prop_String_Value = value;
                    context.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "GroupStringPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null)
                        ? ex.InnerException.ToString()
                        : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GroupStringPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null)
                       ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Removes every row for this group and description, not just one, and commits them
        /// together in a single SubmitChanges.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configurationDb = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configurationDb.GetDatabaseContext(contextId, ref result);

                // Each matching row is queued with DeleteOnSubmit and nothing is removed until the
                // submit below; with no matches the loop does nothing and the submit has no
                // pending changes.
                foreach (Belrobex_Group_String_Property nsp in context.Belrobex_Group_String_Properties.Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_String_Descr == propDescr))
                {
                    context.Belrobex_Group_String_Properties.DeleteOnSubmit(nsp);
                }
                context.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "GroupPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null)
                        ? ex.InnerException.ToString()
                        : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GroupPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null)
                      ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Row listing is not supported for group properties; this overload records
        /// PropertyHandlerNotImplemented and returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Returns null like the long overload but only logs the warning, so the MethodResult gains
        /// no error code from this call.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
    #endregion String

    #region Bool
    /// <summary>
    /// Same flow as the string handler, but for Belrobex_Group_Bool_Property rows matched on
    /// Prop_Bool_Descr and holding a bool value.
    /// </summary>
    public class GroupBoolPropertyHandler : PropertyHandler<bool>
    {
        /// <summary>
        /// Static compiled lookup shared by all instances, used only by Write to find an existing
        /// row for the group and description.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string /*Descr*/, int /*Group link*/, IQueryable<Belrobex_Group_Bool_Property>> compiledGetGroupBoolProps =
            CompiledQuery.Compile(
                (ConfigDatabaseDataContext ctx, string propDescr, int dbId) => from i in ctx.Belrobex_Group_Bool_Properties
                                                                               where i.Lnk_Belrobex_Group == dbId && i.Prop_Bool_Descr == propDescr
                                                                               select i);

        /// <summary>
        /// Searches the supplied in-memory property objects for a matching description and reads
        /// Prop_Bool_Value through GetPropertyValue.
        /// </summary>
        public override bool Read(string name, List<System.ComponentModel.INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return this.GetPropertyValue<Belrobex_Group_Bool_Property>(properties, (p) => p.Prop_Bool_Descr == name, (p) => p.Prop_Bool_Value, ref result);
        }

        /// <summary>
        /// Reads from the cached table; as in the string handler, valid is true on every path of
        /// this overload, including not found and exception.
        /// </summary>
        public override bool Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                List<Belrobex_Group_Bool_Property> belrobex_Group_Bool_Properties = CacheManager.GetTableFromCache<Belrobex_Group_Bool_Property>(contextId, ref result).Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_Bool_Descr == propDescr).ToList();
                // Only a single match counts as found; duplicates for the same group and
                // description are handled the same as a missing row.
                if (belrobex_Group_Bool_Properties.Count == 1)
                    return belrobex_Group_Bool_Properties[0].Prop_Bool_Value;

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetGroupProperty value not found {0} for node {1}", propDescr, dbId);
                // Returns false when the row is missing, which a caller cannot tell apart from a
                // stored false without checking the MethodResult for propertyNotFound.
                return false;
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ExtLanTYerminationBoolPropertyHandler::read", ex.Message + " " + ((ex.InnerException != null)
                        ? ex.InnerException.ToString()
                        : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "ExtLanTYerminationBoolPropertyHandler::read {0}", ex.Message + " " + ((ex.InnerException != null)
                        ? ex.InnerException.ToString() : ""));
                return false;
            }
        }


        /// <summary>
        /// The long id form sets valid to false, records PropertyHandlerNotImplemented and returns
        /// false.
        /// </summary>
        public override bool Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with long dbId not implemented for this handler");
            return false;
        }


        /// <summary>
        /// Upserts the boolean: inserts through a stored procedure when nothing matches, otherwise
        /// updates the first matching row and submits.
        /// </summary>
        public override void Write(int contextId, string propDescr, bool value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configurationDb = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configurationDb.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Group_Bool_Property> belrobex_Group_Bool_Properties = compiledGetGroupBoolProps(context, propDescr, dbId).ToList();
                if (belrobex_Group_Bool_Properties.Count == 0)
                {
                    int? result3 = 0;
                    // The stored procedure takes the flag as a signed byte, so Convert.ToSByte
                    // maps true to 1 and false to 0.
                    context.Sp_InsertGroupBoolProperty(propDescr, Convert.ToSByte(value), dbId, out result3);
                    context.StoredProcedureExecuted = true;  // since in two threads, and other thread can submit changes to db
                }
                else // update
                {
                    // Assigning the bool to the tracked row lets SubmitChanges write the update;
                    // only the first of several matching rows is changed.
                    belrobex_Group_Bool_Properties[0].Prop_Bool_Value = value;
                    context.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "GroupBoolPropertyHandler::write", ex.Message + " " + ((ex.InnerException != null)
                        ? ex.InnerException.ToString()
                        : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GroupBoolPropertyHandler::write {0}", ex.Message + " " + ((ex.InnerException != null)
                       ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Write(int contextId, string propDescr, bool value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes all rows for this group and description in one submit; with no matching rows
        /// nothing is removed and no error is reported.
        /// </summary>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configurationDb = new ConfigDbAccess();
                ConfigDatabaseDataContext context = configurationDb.GetDatabaseContext(contextId, ref result);

                foreach (Belrobex_Group_Bool_Property nsp in context.Belrobex_Group_Bool_Properties.Where(i => i.Lnk_Belrobex_Group == dbId && i.Prop_Bool_Descr == propDescr))
                {
                    context.Belrobex_Group_Bool_Properties.DeleteOnSubmit(nsp);
                }
                // A failure here, for example from the database during the commit, is caught below
                // and reported rather than rethrown.
                context.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "GroupBoolPropertyHandler::delete", ex.Message + " " + ((ex.InnerException != null)
                        ? ex.InnerException.ToString()
                        : "")));

                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GroupBoolPropertyHandler::delete {0}", ex.Message + " " + ((ex.InnerException != null)
                      ? ex.InnerException.ToString() : ""));
            }
        }

        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Not supported for boolean group properties; records PropertyHandlerNotImplemented and
        /// returns null.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Returns null after logging, without adding an error code to the MethodResult.
        /// </summary>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
    #endregion Bool
}
