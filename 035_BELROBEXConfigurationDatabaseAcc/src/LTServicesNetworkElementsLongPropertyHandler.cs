using Devart.Data.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// This class handles properties of Long datatype for LT Services NetworkElements and reading and writing this properties only in the NDB using Concrete factory
    /// </summary>
    public class LTServicesNetworkElementsLongPropertyHandler : PropertyHandler<long>
    {


        /// <summary>
        /// Compiled once per type in the static constructor and shared by all instances, so the
        /// query translation cost is paid only on first use of the class.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_Integer_Property>> compiledGetLTServicesNetworkElementsIntProps;

        /// <summary>
        /// Builds the query by hand as an expression tree equivalent to
        /// ctx.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(i =&gt;
        /// i.Lnk_Belrobex_Lt_Networkelements_Services == dbId &amp;&amp; i.Prop_Int_Descr ==
        /// propDescr).
        /// </summary>
        static LTServicesNetworkElementsLongPropertyHandler()
        {
            var ctx = Expression.Parameter(typeof(ConfigDatabaseDataContext), "ctx");
            var propDescr = Expression.Parameter(typeof(string), "propDescr");
            var dbId = Expression.Parameter(typeof(int), "dbId");
            // The table is reached through its property getter by name; renaming that property in
            // the data context makes this lookup return null and the static constructor throw.
            var theTableExpression = Expression.Property(ctx, typeof(ConfigDatabaseDataContext).GetMethod("get_Belrobex_Lt_Networkelements_Services_Integer_Properties"));
            // Picks the Where overload taking Expression<Func<T, bool>>, not the one whose
            // predicate also gets the element index; Single throws if the filter matches no
            // overload or more than one.
            var whereMethod = typeof(Queryable).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.DeclaredOnly)
                                               .Single(m1 => m1.Name == "Where" && m1.IsGenericMethodDefinition && m1.IsStatic
                                                   && m1.GetGenericArguments().Length == 1
                                                   && m1.GetParameters().Length == 2
                                                   && m1.ReturnType == typeof(IQueryable<>).MakeGenericType(m1.GetGenericArguments()[0])
                                                   && m1.GetParameters().Select(p => p.ParameterType)
                                                        .SequenceEqual(new Type[]{
                                                              typeof(IQueryable<>).MakeGenericType(m1.GetGenericArguments()[0]),
                                                              typeof(Expression<>).MakeGenericType(
                                                                  typeof(Func<,>).MakeGenericType(m1.GetGenericArguments()[0], typeof(bool))) 
                                                       })
                                              )
                                              .MakeGenericMethod(typeof(Belrobex_Lt_Networkelements_Services_Integer_Property));
            var i = Expression.Parameter(typeof(Belrobex_Lt_Networkelements_Services_Integer_Property), "i");
            var lamdaExpression = Expression.Lambda<Func<Belrobex_Lt_Networkelements_Services_Integer_Property, bool>>(
                Expression.AndAlso(
                    Expression.Equal(Expression.Property(i, typeof(Belrobex_Lt_Networkelements_Services_Integer_Property).GetMethod("get_Lnk_Belrobex_Lt_Networkelements_Services")), dbId),
                    Expression.Equal(Expression.Property(i, typeof(Belrobex_Lt_Networkelements_Services_Integer_Property).GetMethod("get_Prop_Int_Descr")), propDescr)),
                    i);
            // Parameter order here (context, description, id) fixes the argument order of the
            // compiled delegate called in Write.
            var expression = Expression.Lambda<Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_Integer_Property>>>(Expression.Call(null, whereMethod, new Expression[]{
                theTableExpression, Expression.Quote(lamdaExpression) }), ctx, propDescr, dbId);
            compiledGetLTServicesNetworkElementsIntProps = CompiledQuery.Compile(expression);
        }


        /// <summary>
        /// It is a method read long value from database using cache or non cache implementation.
        /// This method return actual value from database.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override long Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref Common.MethodResult result)
        {
            // Set before the lookup and set to false on the not-found and exception paths, where
            // result holds the error.
            valid = true;
            try
            {
                ConfigDbAccess dbo = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbo.GetDatabaseContext(contextId, ref result);
                // The cache belongs to the int-property handler and is keyed "dbId|propDescr",
                // e.g. dbId 42 and "Timeout" give "42|Timeout"; the key must be built the same way
                // here.
                if (LTServicesNetworkElementsIntPropertyHandler.GetCachedLTServicesNetworkElementsIntProps(contextId, ref result).ContainsKey(dbId + "|" + propDescr))
                {
                    // The cache is fetched a second time for the indexer; a cache rebuilt between
                    // the two calls without the key would throw and be reported through the catch
                    // block.
                    return LTServicesNetworkElementsIntPropertyHandler.GetCachedLTServicesNetworkElementsIntProps(contextId, ref result)[dbId + "|" + propDescr].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.propertyNotFound, propDescr, dbId));
                    Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "GetLTServicesNetworkElementsProperty long value not found {0} for LT Services NetworkElements {1}",
                                                propDescr, dbId);

                    // -1 is the failure value, but a stored -1 reads the same, so only valid and
                    // the error code in result tell them apart.
                    valid = false;
                    return -1;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::read long", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString())));
                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::read long {0}",
                            ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                valid = false;
                return -1;
            }

        }

        /// <summary>
        /// This method is not implemented for this handler and reports a not implemented error.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override long Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref Common.MethodResult result)
        {
            // Long identifiers are not supported by this handler; valid is false here, unlike the
            // int overload.
            valid = false;
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return -1;
        }

        /// <summary>
        ///  It is a method write long value to database.
        ///  The method update the value is exist in database else insert the new value.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="value"></param>
        /// <param name="valid"></param>
        /// <param name="dbId"></param>
        /// <param name="result"></param>
        public override void Write(int contextId, string propDescr, long value, bool valid, int dbId, string rowId, ref Common.MethodResult result)
        {
            try
            {
                ConfigDbAccess dbo = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbo.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Lt_Networkelements_Services_Integer_Property> props = new List<Belrobex_Lt_Networkelements_Services_Integer_Property>();
                // While the measured model is being serialized the lookup is skipped, so every
                // write goes down the insert path even if a matching row already exists.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    props = compiledGetLTServicesNetworkElementsIntProps(dbContext, propDescr, dbId).ToList();
                }

                // With no matching row the value is inserted through the stored procedure, which
                // adds the row without this context tracking it.
                if (props.Count == 0)
                {
                    int? resPropId = 0;
                    // resPropId receives the new row id but is not used further.
                    dbContext.Sp_InsertLTServicesNetworkElementsIntegerProperty(propDescr, value, 0, dbId, out resPropId);
                    // Marks the context so code that owns it knows a stored procedure changed the
                    // database outside SubmitChanges.
                    dbContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // Only the first match is updated; if duplicates for the same id and
                    // description exist the rest keep their old values.
                    props[0].Prop_Int_Value = value;
                    dbContext.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::write long", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString())));
                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::write long {0}",
                            ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }

        /// <summary>
        /// This method is not implemented for this handler and reports a not implemented error.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="value"></param>
        /// <param name="valid"></param>
        /// <param name="dbId"></param>
        /// <param name="result"></param>
        public override void Write(int contextId, string propDescr, long value, bool valid, long dbId, string rowId, ref Common.MethodResult result)
        {
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// This method delete the particular property from the database.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="result"></param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref Common.MethodResult result)
        {
            try
            {
                ConfigDbAccess dbo = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbo.GetDatabaseContext(contextId, ref result);
                // Every row matching the id and description is deleted, so duplicates are removed
                // together; no match means SubmitChanges has nothing to do and no error is
                // reported.
                foreach (var item in dbContext.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Int_Descr == propDescr))
                {
                    dbContext.Belrobex_Lt_Networkelements_Services_Integer_Properties.DeleteOnSubmit(item);
                }
                dbContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::delete long", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString())));
                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::delete long {0}",
                            ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
            }
        }

        /// <summary>
        /// This method is not implemented for this handler and reports a not implemented error.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="result"></param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref Common.MethodResult result)
        {
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// This method is not implemented for this handler and reports a not implemented error.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="parentLink"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref Common.MethodResult result)
        {
            // Returns null rather than an empty list, so callers must check for null.
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;

        }

        /// <summary>
        /// This method is not implemented for this handler; it only logs and returns null.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="parentLink"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref Common.MethodResult result)
        {
            // Unlike the long overload, no error code is added to result, so only the null return
            // signals the missing support.
            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
