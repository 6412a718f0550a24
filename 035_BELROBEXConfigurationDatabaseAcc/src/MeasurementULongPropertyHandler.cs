namespace BELROBEX.ConfigurationDatabaseAccess
{
    using Common;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Linq.Expressions;

    /// <summary>
    /// Handles integer properties attached to measurement rows. Only the overloads taking a long
    /// dbId reach the database; the int dbId overloads and both SelectAllRows overloads only report
    /// that they are unimplemented.
    /// </summary>
    public class MeasurementULongPropertyHandler : PropertyHandler<ulong>
    {
        /// <summary>
        /// Compiled once per type and shared by every call, so the translation cost is paid once.
        /// The arguments are (context, description, measurement id); the service type handler takes
        /// its id before the description, so keep the order in mind when calling either query.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, string, long, IQueryable<Belrobex_Measurement_Integer_Property>> compiledGetMeasurementIntProps =
            Devart.Data.Linq.CompiledQuery.Compile((ConfigDatabaseDataContext ctx, string propDescr, long dbId) =>
                ctx.Belrobex_Measurement_Integer_Properties.Where(i => i.Lnk_Belrobex_Measurements == dbId && i.Prop_Int_Descr == propDescr));

        /// <summary>
        /// Reads the value of the property from the database. Is likely not to be fast so use sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="valid">True if the value is valid (read from the database)</param>
        /// <param name="result">The result.</param>
        /// <returns>The property value</returns>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This starts false and is set to true only when a stored value is read, so a missing
            // property or a failed query leaves it false.
            valid = false;
            try
            {
                BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess configDbAccess = new BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess();
                // A new context is built on every call, so rows loaded here are tracked only by
                // this context and changes to them must be submitted through it.
                BELROBEX.ConfigurationDatabaseAccess.ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result);
                List<BELROBEX.ConfigurationDatabaseAccess.Belrobex_Measurement_Integer_Property> props = BELROBEX.ConfigurationDatabaseAccess.MeasurementULongPropertyHandler.compiledGetMeasurementIntProps(dbContext, propDescr, dbId).ToList<BELROBEX.ConfigurationDatabaseAccess.Belrobex_Measurement_Integer_Property>();
                // Exactly one matching row is required. No rows and duplicate rows both take the
                // not-found path, so duplicates read as 0 with a PropertyNotFoundForNode error
                // instead of one of the stored values.
                if (props.Count == 1)
                {
                    valid = true;
                    // The column is signed and the cast is unchecked. A stored -1 comes back as
                    // 18446744073709551615, not as an error.
                    return (ulong)props[0].Prop_Int_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, new object[]
				{
                    propDescr,
					dbId
				}));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "GetMeasurementProperty value not found {0} for node {1}", new object[]{propDescr, dbId});

                // A stored 0 and a missing property both return 0; valid and the error code added
                // above tell them apart.
                return 0;
            }
            catch (Exception ex)
            {
                // Any exception, including a failure to get a context, ends here as GenericError
                // plus a warning. Nothing is rethrown, so callers see the failure only through
                // result and valid.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"MeasurementIntPropertyHandler::read",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::read {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});

                return 0;
            }
        }

        /// <summary>
        /// Reads the value of the property from the database. Is likely not to be fast so use sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="valid">True if the value is valid (read from the database)</param>
        /// <param name="result">The result.</param>
        /// <returns>The property value</returns>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // Unlike the long overload, this one reports valid as false, so its 0 is never taken
            // as a stored value.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Read with int dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Writes the value of the  property to the database.  Is likely not to be fast so use sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="value">The property value.</param>
        /// <param name="valid">If true, the value is being stored in the database. If false, any existing value is deleted.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="result">The result.</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            if (!valid)
            {
                Delete(contextId, propDescr, dbId, rowId, ref result);
                return;
            }
            try
            {
                BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess configDbAccess = new BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess();
                BELROBEX.ConfigurationDatabaseAccess.ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result);
                List<BELROBEX.ConfigurationDatabaseAccess.Belrobex_Measurement_Integer_Property> props = BELROBEX.ConfigurationDatabaseAccess.MeasurementULongPropertyHandler.compiledGetMeasurementIntProps(dbContext, propDescr, dbId).ToList<BELROBEX.ConfigurationDatabaseAccess.Belrobex_Measurement_Integer_Property>();
                // Inserts when no row matches, otherwise updates the first match only. If
                // duplicates exist, the others keep their old values. A call with valid false
                // deletes the property instead and never reaches this point.
                if (props.Count == 0)
                {
                    // This is only the out target for the new row id; it is overwritten by the
                    // call and not used afterwards.
                    long? newId = new long?(0);

                    // Convert.ToInt64 is checked. A value above 9223372036854775807 throws
                    // OverflowException, which the catch below logs as GenericError with nothing
                    // written.
                    dbContext.Sp_InsertMeasurementIntegerProperty(propDescr, new long?(System.Convert.ToInt64(value)), new long?(dbId), out newId);
                    // The insert runs through a stored procedure rather than SubmitChanges, so
                    // this flag is raised on the context to record that a write already happened.
                    dbContext.StoredProcedureExecuted = true;
                }
                else
                {
                    // The same checked conversion as in the insert path applies, so an overflow
                    // here throws before SubmitChanges and the row keeps its old value.
                    props[0].Prop_Int_Value = System.Convert.ToInt64(value);
                    dbContext.SubmitChanges();
                }
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"MeasurementIntPropertyHandler::write",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::write {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});
            }
        }

        /// <summary>
        /// Writes the value of the  property to the database.  Is likely not to be fast so use sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="value">The property value.</param>
        /// <param name="valid">If true, the value is being stored in the database. If false, any existing value is deleted.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="result">The result.</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Write with int dbId not implemented for this handler");
        }

        /// <summary>
        /// Deletes the property from the database
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="result">The result.</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            try
            {
                BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess configDbAccess = new BELROBEX.ConfigurationDatabaseAccess.ConfigDbAccess();
                BELROBEX.ConfigurationDatabaseAccess.ConfigDatabaseDataContext dbContext = configDbAccess.GetDatabaseContext(contextId, ref result);
                // Removes every matching row, duplicates included. With no match the loop does
                // nothing and SubmitChanges has no changes to send, so deleting a missing property
                // is not an error.
                foreach (BELROBEX.ConfigurationDatabaseAccess.Belrobex_Measurement_Integer_Property prop in from i in dbContext.Belrobex_Measurement_Integer_Properties
                    where i.Lnk_Belrobex_Measurements == dbId
                    where i.Prop_Int_Descr == propDescr
                    select i)
                {
                    dbContext.Belrobex_Measurement_Integer_Properties.DeleteOnSubmit(prop);
                }
                // The removals are queued by DeleteOnSubmit and only reach the database here, all
                // in one submit. If it throws, none of them are sent.
                dbContext.SubmitChanges();
            }
            catch (Exception ex)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[]
				{
					"MeasurementIntPropertyHandler::delete",
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				}));
                Logging.Write(KnownTracer.Database, TracingLevel.Warning, "MeasurementIntPropertyHandler::delete {0}", new object[]
				{
					ex.Message + " " + ((ex.InnerException != null) ? ex.InnerException.ToString() : "")
				});
            }
        }

        /// <summary>
        /// Deletes the property from the database
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="dbId">The database id of the row that contains this property.</param>
        /// <param name="rowId">The hardawre access id (the value must appear in the first hardware properties for this type).</param>
        /// <param name="result">The result.</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "Delete with int dbId not implemented for this handler");
        }

        /// <summary>
        /// Selects all of the rows that match the property description and parent table link. This is likely to be an expensive operation in the 
        /// configuration database, so should be uswed sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="parentLink">The database id that links to the parent table.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// List of values of this property in different rows
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            // Callers get null here, not an empty list, along with an Unimplemented error.
            return null;
        }

        /// <summary>
        /// Selects all of the rows that match the property description and parent table link. This is likely to be an expensive operation in the 
        /// configuration database, so should be uswed sparingly.
        /// </summary>
        /// <param name="contextId">The context containing the node id of the property</param>
        /// <param name="propDescr">The property description.</param>
        /// <param name="parentLink">The database id that links to the parent table.</param>
        /// <param name="result">The result.</param>
        /// <returns>
        /// List of values of this property in different rows
        /// </returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // Unlike the long overload, this one adds no error code to result. Only the log and
            // the null return show that nothing was selected.
            Logging.Write(KnownTracer.Database, TracingLevel.Warning, "SelectAllRows not implemented for this handler");
            return null;
        }
    }
}
