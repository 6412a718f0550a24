using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using Quavanex.Linq;
using BELROBEX.Common;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    /// <summary>
    /// This class handles reading, writing and deleting protocol type container integer properties.
    /// </summary>
    public class ProtocolTypeULongPropertyHandler : PropertyHandler<ulong>
    {
        #region Private members

        /// <summary>
        /// The compiled query is built once per type and shared by Read and Write, so the
        /// expression is translated only once. Its key is the protocol type link plus the property
        /// description, and each pair is expected to match at most one row.
        /// </summary>
        private static Func<ConfigDatabaseDataContext, int, string, IQueryable<Belrobex_Protocol_Type_Integer_Property>> compiledGetIntProps = Devart.Data.Linq.CompiledQuery.Compile(
            (ConfigDatabaseDataContext ctx, int dbId, string propDescr) =>
                ctx.Belrobex_Protocol_Type_Integer_Properties.Where(
                    i => i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_Int_Descr == propDescr)
        );

        #endregion Private members

        #region Public members

        /// <summary>
        /// Read the value of a protocol type container integer property from the CDB
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the read was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Property description</param>
        /// <param name="dbId">The database id of the entry to read</param>
        /// <param name="rowId">Not relevant for integer properties</param>
        /// <param name="valid">Valid if value retrieval succeeded</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>Value of the property or 0 in error case</returns>
        public override ulong Read(int contextId, string propDescr, int dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // This is set before the try so the out parameter is assigned on every path. It is
            // only raised once a value has actually been found.
            valid = false;

            try
            {
                var cdb = new ConfigDbAccess();
                // The context is taken per client context id, which keeps connections used by
                // different channels apart.
                var ctx = cdb.GetDatabaseContext(contextId, ref result);

                // ToList runs the query once, so the count check and the value read below come
                // from the same rows.
                var pList = compiledGetIntProps(ctx, dbId, propDescr).ToList();

                // Only exactly one row counts as found. Zero rows and duplicate rows both fall
                // through to PROPERTY_NOT_FOUND.
                if (pList.Count == 1)
                {
                    // The column is signed 64-bit, and the unchecked cast keeps the bit pattern.
                    // For example, a stored -1 is returned as 18446744073709551615.
                    valid = true;
                    return (ulong) pList[0].Prop_Type_Int_Value;
                }

                result.AddErrorCode(new DBMethodResult(DBErrorCode.propertyNotFound, propDescr, dbId));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "GetProtocolTypeProperty value not found {0} for protocol {1}",
                    propDescr, dbId);
                // Zero is also a legal stored value, so callers must inspect valid or result to tell a
                // missing property from a stored zero.
                return 0;
            }
            catch (Exception e)
            {
                // The inner exception's ToString is appended so its message and stack are kept in
                // the result. When there is no inner exception, only the outer message and a
                // trailing space remain.
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ProtocolTypeIntPropertyHandler::read", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ProtocolTypeIntPropertyHandler::read {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
                return 0;
            }
        }

        /// <summary>
        /// Write the value of a protocol type container integer property to the CDB
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the write was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Property description</param>
        /// <param name="value">Property value</param>
        /// <param name="valid">Validity of value to write</param>
        /// <param name="dbId">The database id of the entry to write</param>
        /// <param name="rowId">The row id of the entry to write</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                // The timing covers the whole write, including fetching the context, and is logged
                // at INFO level.
                var sw = new Stopwatch();
                sw.Start();
                var cdb = new ConfigDbAccess();
                var ctx = cdb.GetDatabaseContext(contextId, ref result);

                var pList = compiledGetIntProps(ctx, dbId, propDescr).ToList();

                // When no row exists, it is inserted through a stored procedure. Otherwise the
                // loaded row is updated through change tracking.
                if (pList.Count == 0)
                {
                    // The out argument needs an initialised local. Its returned value is not used
                    // afterwards.
                    int? i = 0;
                    // Convert.ToInt64 throws OverflowException for values above
                    // 9223372036854775807, for example ulong.MaxValue. The catch below records
                    // that as INTERNAL_ERROR.
                    ctx.Sp_InsertProtocolTypeIntegerProperty(propDescr, Convert.ToInt64(value), dbId, out i);
                    // This flag is raised only on the insert path, which bypasses SubmitChanges.
                    ctx.StoredProcedureExecuted = true;
                }
                else
                {
                    // If duplicate rows match, only the first one is updated.
                    pList[0].Prop_Type_Int_Value = Convert.ToInt64(value);
                    // The change is submitted on the same context that loaded and tracks the row.
                    // Using a different context would persist nothing.
                    ctx.SubmitChanges();
                }
                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Information, " ProtocolTypeIntPropertyHandler write : {0}", sw.ElapsedMilliseconds);
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ProtocolTypeIntPropertyHandler::write", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ProtocolTypeIntPropertyHandler::write {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Reading with a long database id is not supported for protocol type integer properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the read was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Property description</param>
        /// <param name="dbId">Not relevant for protocol type integer properties</param>
        /// <param name="rowId">Not relevant for protocol type integer properties</param>
        /// <param name="valid">Valid if value retrieval succeeded.
        /// Only present to ensure compatibility. Always false in this method</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>Zero. Only present to ensure compatibility.</returns>
        public override ulong Read(int contextId, string propDescr, long dbId, string rowId, out bool valid, ref MethodResult result)
        {
            // The long key variant always reports INTERNAL_METHOD, returns zero and sets valid to
            // false, without touching the database.
            valid = false;
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Read with long dbId not implemented for this handler");
            return 0;
        }

        /// <summary>
        /// Writing with a long database id is not supported for protocol type integer properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the write was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the container property</param>
        /// <param name="value">Value of the container property</param>
        /// <param name="valid">Only present to ensure compatibility.</param>
        /// <param name="dbId">The database id of the entry to write</param>
        /// <param name="rowId">Not relevant for property containers</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        public override void Write(int contextId, string propDescr, ulong value, bool valid, long dbId, string rowId, ref MethodResult result)
        {
            // The long key variant always reports INTERNAL_METHOD and writes nothing.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Write with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Delete integer protocol type properties in the CDB
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the delete was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the container property</param>
        /// <param name="dbId">The database id of the entry to write</param>
        /// <param name="rowId">Not relevant for property containers</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        public override void Delete(int contextId, string propDescr, int dbId, string rowId, ref MethodResult result)
        {
            try
            {
                var sw = new ConfigDbAccess();
                var ctx = sw.GetDatabaseContext(contextId, ref result);

                // Every matching row is removed, duplicates included. Rows are only marked here,
                // so enumerating the query is not disturbed by the deletions.
                foreach (var pdo in (from i in ctx.Belrobex_Protocol_Type_Integer_Properties where i.Lnk_Belrobex_Protocol_Types == dbId && i.Prop_Type_Int_Descr == propDescr select i))
                {
                    ctx.Belrobex_Protocol_Type_Integer_Properties.DeleteOnSubmit(pdo);
                }
                // All marked deletions go in one submit. With no matching rows nothing is pending
                // and no error is recorded.
                ctx.SubmitChanges();
            }
            catch (Exception e)
            {
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod,
                    "ProtocolTypeIntPropertyHandler::delete", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : "")));
                Logging.Write(KnownTracer.Database, TracingLevel.Error,
                    "ProtocolTypeIntPropertyHandler::delete {0}", e.Message + " " + (e.InnerException != null ? e.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Deleting with a long database id is not supported for protocol type integer properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the delete was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the container property</param>
        /// <param name="dbId">Not relevant for protocol type integer properties</param>
        /// <param name="rowId">Not relevant for protocol type integer properties</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        public override void Delete(int contextId, string propDescr, long dbId, string rowId, ref MethodResult result)
        {
            // The long key variant always reports INTERNAL_METHOD and deletes nothing.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "Delete with long dbId not implemented for this handler");
        }

        /// <summary>
        /// Selecting all rows is not supported for protocol type integer properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the call was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the property</param>
        /// <param name="parentLink">Not relevant in this context</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>Null. Only present to ensure compatibility.</returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, long parentLink, ref MethodResult result)
        {
            // Always reports INTERNAL_METHOD and returns null, so callers must handle a null list.
            result.AddErrorCode(new DBMethodResult(DBErrorCode.PropertyHandlerNotImplemented));
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
                "SelectAllRows not implemented for this handler");
            return null;
        }

        /// <summary>
        /// Selecting all rows is not supported for protocol type integer properties
        /// </summary>
        /// <param name="contextId">BELROBEX context_id of the client from which the call was called.
        /// BELROBEX caches id's for performance reasons.
        /// Thereby possible conflicting usage of connections by multiple channels could be solved</param>
        /// <param name="propDescr">Text description of the property</param>
        /// <param name="parentLink">Not relevant in this context</param>
        /// <param name="result">Method result structure containing error information in case of trouble</param>
        /// <returns>Null. Only present to ensure compatibility.</returns>
        public override List<string> SelectAllRows(int contextId, string propDescr, int parentLink, ref MethodResult result)
        {
            // Unlike the long overload, this variant adds no error code to result. It only logs
            // and returns null.
            Logging.Write(KnownTracer.Database, TracingLevel.Error,
            "SelectAllRows not implemented for this handler");
            return null;
        }

        #endregion Public members
    }
}
