/*
 * Generic LINQ to SQL helpers that read, update and delete mapped entities, matched either by
 * primary key or by a named column value. The context comes from GetDatabaseContext by contextId,
 * or is passed in directly. Remove and Update read the primary key from the caller's object and
 * reload the row through the context-taking SelectByPK, so the entity they change is tracked by
 * the same context that SubmitChanges runs on. Exceptions are caught and added to result as a
 * DBMethodResult holding the method name and message, so callers check result rather than
 * catching.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using BELROBEX.Common;
using Quavanex.Linq;

namespace BELROBEX.ConfigurationDatabaseAccess
{
    public partial class ConfigDbAccess : IConfigDbAccess, IDisposable
    {
        #region IDatabaseObjectAccess Members

        public void SelectByPK<T>(int contextId, string id, ref T outclass, ref MethodResult result)
            where T : class
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "SelectByPK");

            var sw = Stopwatch.StartNew();

            try
            {
                //Get the Table for the specified Type
                var table = GetDatabaseContext(contextId, ref result, null).GetTable<T>();
                // The data members come from the context's mapping metadata, not from the CLR
                // type, so only mapped columns are searched for the key.
                var properties = table.Context.Mapping.GetMetaType(typeof(T)).DataMembers;

                // Single throws if the type maps no key or a composite key; that exception is
                // caught below and recorded in result.
                var pk = properties.Single(m => m.IsPrimaryKey).Name;

                //Get the item with the Primary-Key
                outclass = Enumerable.SingleOrDefault(table, t =>
                                                 {
                                                     // Keys are compared as strings, so an int key 42
                                                     // matches id "42" but not "042".
                                                     var val = t.GetType().GetProperty(pk).GetValue(t, null).ToString();
                                                     // The stopwatch stops at the first row tested, so
                                                     // every logged time is the time up to that first
                                                     // test.
                                                     sw.Stop();
                                                     Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                                                                   "DB: SelectByPK: time in method: {0} ms",
                                                                   sw.ElapsedMilliseconds);
                                                     return val.ToString() == id.ToString();
                                                 });
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "SelectByPK", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectByPK error {0}  : {0}",
                              ex.Message + " " +
                              (ex.InnerException != null
                                   ? ex.InnerException.ToString()
                                   : ""));
            }

        }

        /// <summary>
        /// Same lookup as the contextId overload, but on a caller-supplied context. Remove and
        /// Update use it so the returned entity belongs to the context they submit on.
        /// </summary>
        public void SelectByPK<T>(ConfigDatabaseDataContext ctx, string id, ref T outclass, ref MethodResult result)
            where T : class
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "SelectByPK");

            var sw = Stopwatch.StartNew();

            try
            {
                //Get the Table for the specified Type
                var table = ctx.GetTable<T>();
                var properties = table.Context.Mapping.GetMetaType(typeof(T)).DataMembers;

                var pk = properties.Single(m => m.IsPrimaryKey).Name;

                //Get the item with the Primary-Key
                outclass = Enumerable.SingleOrDefault(table, t =>
                                                 {
                                                     var val = t.GetType().GetProperty(pk).GetValue(t, null).ToString();
                                                     sw.Stop();
                                                     Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                                                                   "DB: SelectByPK: time in method: {0} ms",
                                                                   sw.ElapsedMilliseconds);
                                                     return val.ToString() == id.ToString();
                                                 });
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "SelectByPK", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectByPK error {0}  : {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Looks up one row whose named property, as a string, equals searchtext. It throws, and
        /// records an error, when two rows match or when no property has that name.
        /// </summary>
        public void SelectUniqueByColumcValue<T>(int contextId, string columnName, string searchtext, ref T outclass, ref MethodResult result)
            where T : class
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "SelectUniqueByColumcValue");

            var sw = Stopwatch.StartNew();

            try
            {
                //Get the Table for the specified Type
                var table = GetDatabaseContext(contextId, ref result, null).GetTable<T>();
                var properties = table.Context.Mapping.GetMetaType(typeof(T)).DataMembers;

                //Get the item with the column value
                outclass = Enumerable.SingleOrDefault(table, t =>
                                                 {
                                                     // GetProperty returns null for an unknown
                                                     // columnName, so the call fails inside the predicate
                                                     // and lands in the catch block.
                                                     var val = t.GetType().GetProperty(columnName).GetValue(t, null).ToString();
                                                     sw.Stop();
                                                     Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                                                                   "DB: SelectUniqueByColumcValue: time in method: {0} ms",
                                                                   sw.ElapsedMilliseconds);
                                                     return val.ToString() == searchtext.ToString();
                                                 });
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "SelectUniqueByColumcValue", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "SelectUniqueByColumcValue error {0}  : {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));
            }
        }

        /// <summary>
        /// Deletes the stored row that has the same primary key as item, on the context chosen by
        /// contextId.
        /// </summary>
        public void Remove<T>(int contextId, T item, ref MethodResult result)
            where T : class
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Remove");

            var sw = Stopwatch.StartNew();

            try
            {
                var ctx = GetDatabaseContext(contextId, ref result, null);
                var table = ctx.GetTable<T>();
                var properties = table.Context.Mapping.GetMetaType(typeof(T)).DataMembers;
                // Only the key value of item is used; its other properties play no part in the
                // delete.
                var pk = item.GetType().GetProperty(properties.Single(m => m.IsPrimaryKey).Name).GetValue(item, null).ToString();

                T dbItem = default(T);
                // SelectByPK records its own failures in result instead of throwing, so dbItem
                // stays default when the lookup fails.
                this.SelectByPK(ctx, pk, ref dbItem, ref result);
                // The reloaded dbItem is deleted rather than item, because DeleteOnSubmit works on
                // entities tracked by this table's context.
                table.DeleteOnSubmit(dbItem);
                ctx.SubmitChanges();

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                              "DB: Remove: time in method: {0} ms", sw.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "Remove", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Remove error {0}  : {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));

                // RefreshContext runs only on the failure path of the writing methods, after the
                // error is recorded. The select methods do not call it.
                RefreshContext();
            }
        }

        /// <summary>
        /// Copies item's values onto the stored row with the same primary key, then submits. Change
        /// tracking on the reloaded entity decides which columns are written.
        /// </summary>
        public void Update<T>(int contextId, T item, ref MethodResult result)
            where T : class
        {
            Logging.Write(KnownTracer.Database, TracingLevel.Debug, "Update");

            var sw = Stopwatch.StartNew();

            try
            {
                var ctx = GetDatabaseContext(contextId, ref result, null);
                var properties = ctx.GetTable<T>().Context.Mapping.GetMetaType(typeof(T)).DataMembers;
                var pk = item.GetType().GetProperty(properties.Single(m => m.IsPrimaryKey).Name).GetValue(item, null).ToString();

                T dbItem = default(T);

                this.SelectByPK(ctx, pk, ref dbItem, ref result);

                // Properties are read from item's runtime type and matched by name on dbItem.
                // Names with no match on dbItem are skipped.
                foreach (PropertyInfo property in item.GetType().GetProperties())
                {
                    var dbPropery = (dbItem).GetType().GetProperty(property.Name);
                    // Null values are never copied. If item has Name "A" and Description null,
                    // only Name changes, so this method cannot set a column to null.
                    if (dbPropery != null && property.GetValue(item, null) != null)
                        dbPropery.SetValue(dbItem, property.GetValue(item, null), null);
                }

                // SubmitChanges writes every pending change on ctx, including changes made earlier
                // on the same context.
                ctx.SubmitChanges();

                sw.Stop();
                Logging.Write(KnownTracer.Database, TracingLevel.Debug,
                              "DB: Update: time in method: {0} ms", sw.ElapsedMilliseconds);
            }
            catch (Exception ex)
            {
                sw.Stop();
                result.AddErrorCode(new DBMethodResult(DBErrorCode.generalExceptionInMethod, new object[] { "Update", ex.Message }));
                Logging.Write(KnownTracer.Database, TracingLevel.Error, "Update error {0}  : {0}",
                    ex.Message + " " + (ex.InnerException != null ? ex.InnerException.ToString() : ""));

                RefreshContext();
            }

        }

        /// <summary>
        /// Exposes the connection string held by CacheManager; no context is touched.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return CacheManager.ConnectionString;
            }
        }

        #endregion
    }
}
