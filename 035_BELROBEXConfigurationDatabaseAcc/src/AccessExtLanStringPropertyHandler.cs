namespace BELROBEX.ConfigurationDatabaseAccess
{
    using BELROBEX.Common;
    using Quavanex.Linq;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;

    /// <summary>
    /// definition of methods to access the ExtLan properties of type string
    /// </summary>
    /// <seealso cref="BELROBEX.ConfigurationDatabaseAccess.PropertyHandler{System.String}" />
    public class AccessExtLanStringPropertyHandler : PropertyHandler<string>
    {
        /// <summary>
        /// Compiled once in the static constructor and shared by all instances; takes the data
        /// context, the property description and the int external LAN id, in that order.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Accessexternallan_String_Property>> compiledGetAccessExtLanStringProps;
        /// <summary>
        /// Reads from properties.
        /// </summary>
        /// <param name="name">The name.</param>
        /// <param name="properties">The properties.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public override string Read(string name, List<INotifyPropertyChanged> properties, ref MethodResult result)
        {
            return GetPropertyValue<Belrobex_Accessexternallan_String_Property>(properties,
                p => (p.Prop_String_Descr == name), (p => p.Prop_String_Value), ref result);
        }

        /// <summary>
        /// Reads from database. Int version.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property descr.</param>
        /// <param name="dbId">The database identifier.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <param name="valid">if set to <c>false</c> this property is an Enumeration which can be non-existent in the database.
        /// This is indicated with the invalid value in this handler. For invalid values the GUI shows a warning on node logging</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public override string Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            valid = true;
            try
            {
                List<Belrobex_Accessexternallan_String_Property> listOP =
                    CacheManager.GetTableFromCache<Belrobex_Accessexternallan_String_Property>(contextId, ref result)
                        .Where(i => (i.Lnk_Belrobex_AccessExternalLans == dbId) &&
                                        (i.Prop_String_Descr == propDescr)).ToList();
                // Exactly one match is required. No row, or more than one row for the same id and
                // description, both fall through to the not-found error below.
                if (listOP.Count == 1)
                {
                    return listOP[0].Prop_String_Value;
                }
                // Not finding the value reports ValueNotInDatabase through result but leaves valid
                // set to true, so callers must check result rather than valid.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAccessExtLanProperty value not found {0} for L2 service {1}",
                                        propDescr, dbId);
                 // Null is returned both for a missing value and after an exception; only the
                 // error code in result tells the two apart.
                 return null;
            }
            catch(Exception ex)
            {
                // The inner exception is appended in full through ToString, so its stack trace
                // goes into both the error code and the log.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "GetAccessExtLanProperty::read",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "GetAccessExtLanProperty::read: {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
                return null;
            }
        }
        /// <summary>
        /// Reads from database. Long version. Not implemented handler.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property descr.</param>
        /// <param name="dbId">The database identifier.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <param name="valid">if set to <c>false</c> this property is an Enumeration which can be non-existent in the database.
        /// This is indicated with the invalid value in this handler. For invalid values the GUI shows a warning on node logging</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public override string Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Long ids are not supported here; valid is set to false so callers can tell this
            // apart from a plain missing value, which keeps valid true.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return null;
        }
        /// <summary>
        /// Write to database. Int version.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property descr.</param>
        /// <param name="value">The value.</param>
        /// <param name="valid">if set to <c>false</c> this property is an Enumeration which can be non-existent in the database.
        /// This is indicated with the invalid value in this handler. For invalid values the GUI shows a warning on node logging</param>
        /// <param name="dbId">The database identifier.</param>
        /// <param name="rowId"> is used when there are more properties with the same propDescr as parameter for key</param>
        /// <param name="result">The result.</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // A new ConfigDbAccess is created on each call, and the data context comes from it
                // per contextId rather than from the cache used by Read.
                ConfigDbAccess configDbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result);
                // The write looks the row up in the database, not in the cache, so a value added
                // since the cache was filled is updated instead of inserted a second time.
                List<Belrobex_Accessexternallan_String_Property> listOP =
                    compiledGetAccessExtLanStringProps(dbContext, propDescr, dbId).ToList();
                // When no row exists, the stored procedure inserts one. The new id it returns
                // through newId is not used afterwards.
                if (listOP.Count == 0)
                {
                    // insert new record
                    int? newId = new int?(0);
                    dbContext.Sp_InsertAccesExternalLanStringProperty(propDescr, value, dbId, out newId);
                    // The stored procedure runs outside SubmitChanges, so this flag is set on the
                    // context to record that a change already reached the database.
                    dbContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // When several rows match, only the first one is updated and the others keep
                    // their old values.
                    listOP[0].Prop_String_Value = value;

                    // SubmitChanges is only needed on this branch because the change is tracked on
                    // an entity; the insert branch has already written to the database.
                    dbContext.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AccessExtLanStringPropertyHandler::write",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "AccessExtLanStringPropertyHandler::write {0}",
                    ex.Message + " " + ( ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }


        }

        /// <summary>
        /// Write to database. Long version. Not implemented handler.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property descr.</param>
        /// <param name="value">The value.</param>
        /// <param name="valid">if set to <c>false</c> this property is an Enumeration which can be non-existent in the database.
        /// This is indicated with the invalid value in this handler. For invalid values the GUI shows a warning on node logging</param>
        /// <param name="dbId">The database identifier.</param>
        /// <param name="rowId"> is used when there are more properties with the same propDescr as parameter for key</param>
        /// <param name="result">The result.</param>
        public override void Write(int contextId, string propDescr, string value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // Long ids are only reported as not supported, and nothing is written.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Delete record. Int version.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property descr.</param>
        /// <param name="dbId">The database identifier.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <param name="result">The result.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                ConfigDbAccess configDbAccess = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result);
                
                // Every row matching the id and description is marked for deletion, so duplicates
                // are removed too. No match still leads to an empty SubmitChanges and no error.
                foreach (Belrobex_Accessexternallan_String_Property op in dbContext.Belrobex_Accessexternallan_String_Properties.Where(i => (i.Lnk_Belrobex_AccessExternalLans == dbId) &&
                                        (i.Prop_String_Descr == propDescr)))
                {
                    dbContext.Belrobex_Accessexternallan_String_Properties.DeleteOnSubmit(op);
                }
                // All deletions are sent in one SubmitChanges after the loop, so nothing is
                // removed if the enumeration throws before this line.
                dbContext.SubmitChanges();
            }
            catch(Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, "AccessExtLanPropertyHandler::delete",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "AccessExtLanPropertyHandler::delete {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }
        /// <summary>
        /// Delete record. Long version. Not implemented.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property descr.</param>
        /// <param name="dbId">The database identifier.</param>
        /// <param name="rowId">The row identifier.</param>
        /// <param name="result">The result.</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }
        /// <summary>
        /// Select all rows which describe string properties in the external layer two node.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property descr.</param>
        /// <param name="parentLink">The parent link.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // The long overload reports MethodNotImplemented in result, while the int overload
            // below only logs it.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
        /// <summary>
        /// Select all rows which describe string properties in the external layer two node.
        /// </summary>
        /// <param name="contextId">The context identifier.</param>
        /// <param name="propDescr">The property descr.</param>
        /// <param name="parentLink">The parent link.</param>
        /// <param name="result">The result.</param>
        /// <returns></returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // Unlike the other unsupported methods, this one adds no error code to result, so a
            // caller sees only the null return.
            Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Builds the Queryable.Where call by hand as an expression tree:
        /// ctx.Belrobex_Accessexternallan_String_Properties.Where(i =&gt;
        /// i.Lnk_Belrobex_AccessExternalLans == dbId &amp;&amp; i.Prop_String_Descr == propDescr).
        /// </summary>
        static AccessExtLanStringPropertyHandler()
        {
            // --precompiled linq query
            var parmDatabaseContext = System.Linq.Expressions.Expression.Parameter(typeof(ConfigDatabaseDataContext), "ctx");
            var parmPropDescr = System.Linq.Expressions.Expression.Parameter(typeof(string), "propDescr");
            var parmDbId = System.Linq.Expressions.Expression.Parameter(typeof(int), "dbId");
            // Single picks the Where overload whose predicate is Expression<Func<T,bool>>, which
            // rules out the overload that also takes an index. It throws if no overload, or more
            // than one, matches.
            System.Reflection.MethodInfo whereMi = typeof(System.Linq.Queryable)
                                            .GetMethods(System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly)
                .Single(m1 =>
                    (m1.Name == "Where") &&
                    (m1.IsGenericMethodDefinition) &&
                    (m1.IsStatic == true) &&
                    (m1.GetGenericArguments().Length == 1) &&
                    (m1.GetParameters().Length == 2) &&
                    (m1.ReturnType == typeof(IQueryable<>).MakeGenericType(m1.GetGenericArguments()[0])) &&
                    (m1.GetParameters().Select(p => p.ParameterType)
                       .SequenceEqual(new Type[] {
                                typeof(IQueryable<>).MakeGenericType(m1.GetGenericArguments()[0]),
                                typeof(System.Linq.Expressions.Expression<>).MakeGenericType(typeof(Func<,>).MakeGenericType(m1.GetGenericArguments()[0], typeof(bool)))})))
                                .MakeGenericMethod(typeof(Belrobex_Accessexternallan_String_Property));
            System.Linq.Expressions.Expression[] args = new System.Linq.Expressions.Expression[2];
            // Properties are looked up by their getter names, so renaming a generated property
            // breaks the static constructor when the type is first used.
            args[0] = System.Linq.Expressions.Expression.Property(parmDatabaseContext, typeof(ConfigDatabaseDataContext).GetMethod("get_Belrobex_Accessexternallan_String_Properties"));
            var parmItem = System.Linq.Expressions.Expression.Parameter(typeof(Belrobex_Accessexternallan_String_Property), "i");
            // Quote wraps the predicate so Where receives it as an expression tree that Devart can
            // translate to SQL, rather than as a compiled delegate.
            args[1] = System.Linq.Expressions.Expression.Quote(System.Linq.Expressions.Expression.Lambda<Func<Belrobex_Accessexternallan_String_Property, bool>>(
                   System.Linq.Expressions.Expression.AndAlso(
                       System.Linq.Expressions.Expression.Equal(
                         System.Linq.Expressions.Expression.Property(parmItem,
                             typeof(Belrobex_Accessexternallan_String_Property).GetMethod("get_Lnk_Belrobex_AccessExternalLans"))
                             , parmDbId)
                       ,// end first equal, dbId
                     System.Linq.Expressions.Expression.Equal(
                         System.Linq.Expressions.Expression.Property(parmItem,
                             typeof(Belrobex_Accessexternallan_String_Property).GetMethod("get_Prop_String_Descr"))
                             , parmPropDescr)
                  ), // end second equal, name
               parmItem
               ));
            // The lambda parameters must stay in the order ctx, propDescr, dbId to match the Func
            // signature of the compiled query field.
            compiledGetAccessExtLanStringProps = Devart.Data.Linq.CompiledQuery.Compile<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Accessexternallan_String_Property>>
                 (System.Linq.Expressions.Expression.Lambda<Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Accessexternallan_String_Property>>>(
                     System.Linq.Expressions.Expression.Call(null, whereMi, args),
                        parmDatabaseContext, parmPropDescr, parmDbId));
        }
    }
}
