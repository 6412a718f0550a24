using Devart.Data.Linq;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// This class handles properties of ULong datatype for LT Services NetworkElements and reading and writing this properties only in the NDB using Concrete factory
    /// </summary>
    public class LTServicesNetworkElementsULongPropertyHandler : PropertyHandler<ulong>
    {


        /// <summary>
        /// Same compiled query as the long handler; ulong values share the signed integer table.
        /// </summary>
        static Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_Integer_Property>> compiledGetLTServicesNetworkElementsIntProps;

        /// <summary>
        /// Builds the same expression tree as the long handler; the reflection names must match the
        /// entity and data context in the same way.
        /// </summary>
        static LTServicesNetworkElementsULongPropertyHandler()
        {
            var ctx = Expression.Parameter(typeof(ConfigDatabaseDataContext), "ctx");
            var propDescr = Expression.Parameter(typeof(string), "propDescr");
            var dbId = Expression.Parameter(typeof(int), "dbId");
            var theTableExpression = Expression.Property(ctx, typeof(ConfigDatabaseDataContext).GetMethod("get_Belrobex_Lt_Networkelements_Services_Integer_Properties"));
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
            var expression = Expression.Lambda<Func<ConfigDatabaseDataContext, string, int, IQueryable<Belrobex_Lt_Networkelements_Services_Integer_Property>>>(Expression.Call(null, whereMethod, new Expression[]{
                theTableExpression, Expression.Quote(lamdaExpression) }), ctx, propDescr, dbId);
            compiledGetLTServicesNetworkElementsIntProps = CompiledQuery.Compile(expression);
        }


        /// <summary>
        /// It is a method read ulong value from database using cache or non cache implementation.
        /// This method return actual value from database.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="dbId"></param>
        /// <param name="valid"></param>
        /// <param name="result"></param>
        /// <returns></returns>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref Common.MethodResult result)
        {
            // Set to false on the not-found and exception paths, where result holds the error
            // code.
            valid = true;
            try
            {
                ConfigDbAccess dbo = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbo.GetDatabaseContext(contextId, ref result);
                // Reads from the int-property handler's cache with the key "dbId|propDescr", e.g.
                // "42|Timeout".
                if (LTServicesNetworkElementsIntPropertyHandler.GetCachedLTServicesNetworkElementsIntProps(contextId, ref result).ContainsKey(dbId + "|" + propDescr))
                {
                    // Unchecked cast by default: a stored negative value wraps around, e.g. -1
                    // reads as 18446744073709551615.
                    return (ulong)LTServicesNetworkElementsIntPropertyHandler.GetCachedLTServicesNetworkElementsIntProps(contextId, ref result)[dbId + "|" + propDescr].Prop_Int_Value;
                }
                else
                {
                    result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.propertyNotFound, propDescr, dbId));
                    Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "GetLTServicesNetworkElementsProperty ulong value not found {0} for LT Services NetworkElements {1}",
                                                 propDescr, dbId);
                    // 0 is the failure value and cannot be told from a stored 0 except through
                    // valid or result.
                    valid = false;
                    return 0;
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::read ulong", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString())));
                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::read ulong {0}",
                            ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString()));
                valid = false;
                return 0;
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
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref Common.MethodResult result)
        {
            // Long identifiers are not supported by this handler.
            valid = false;
            result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.PropertyHandlerNotImplemented));
            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        ///  It is a method write ulong value to database.
        ///  The method update the value is exist in database else insert the new value.
        /// </summary>
        /// <param name="contextId"></param>
        /// <param name="propDescr"></param>
        /// <param name="value"></param>
        /// <param name="valid"></param>
        /// <param name="dbId"></param>
        /// <param name="result"></param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref Common.MethodResult result)
        {
            try
            {
                ConfigDbAccess dbo = new ConfigDbAccess();
                ConfigDatabaseDataContext dbContext = dbo.GetDatabaseContext(contextId, ref result);

                List<Belrobex_Lt_Networkelements_Services_Integer_Property> props = new List<Belrobex_Lt_Networkelements_Services_Integer_Property>();
                // Skipping the lookup while serializing means every write becomes an insert.
                if (!ConfigDbAccess.IsMeasuredModelSerializing)
                {
                    props = compiledGetLTServicesNetworkElementsIntProps(dbContext, propDescr, dbId).ToList();
                }

                if (props.Count == 0)
                {
                    int? resPropId = 0;
                    // Convert.ToInt64 throws OverflowException for values above long.MaxValue
                    // (9223372036854775807); the catch block then reports it and nothing is
                    // written.
                    dbContext.Sp_InsertLTServicesNetworkElementsIntegerProperty(propDescr, Convert.ToInt64(value), 0, dbId, out resPropId);
                    dbContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // Same checked conversion as the insert path; only the first matching row is
                    // updated.
                    props[0].Prop_Int_Value = Convert.ToInt64(value);
                    dbContext.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::write ulong", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString())));
                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::write ulong {0}",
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
        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref Common.MethodResult result)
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
                // Deletes all rows for the id and description in one SubmitChanges.
                foreach (var item in dbContext.Belrobex_Lt_Networkelements_Services_Integer_Properties.Where(i => i.Lnk_Belrobex_Lt_Networkelements_Services == dbId && i.Prop_Int_Descr == propDescr))
                {
                    dbContext.Belrobex_Lt_Networkelements_Services_Integer_Properties.DeleteOnSubmit(item);
                }
                dbContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new Common.DBMethodResult(Common.DBErrorCode.generalExceptionInMethod, "LTServicesNetworkElementsIntPropertyHandler::delete ulong", ex.Message + " " + (ex.InnerException == null ? "" : ex.InnerException.ToString())));
                Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "LTServicesNetworkElementsIntPropertyHandler::delete ulong {0}",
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
            // Returns null, not an empty list.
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
            // Logs only; result gets no error code, so the null return is the only signal.
            Common.Logging.Write(Common.KnownTracer.Database, Common.TracingLevel.Error, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
