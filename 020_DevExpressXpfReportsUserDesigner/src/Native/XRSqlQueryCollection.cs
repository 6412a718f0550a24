/*
 * Exposes a SqlDataSource's Queries list as an IList<SqlQuery> and forwards every operation to it.
 * Add and Insert then rebuild the data source's result schema. Remove and RemoveAt drop the schema
 * part named after the removed query. Reads, Clear, CopyTo and the indexer setter reach the list
 * without touching the schema.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.DataAccess.Sql;
using DevExpress.DataAccess.Native.Sql;
using DevExpress.Utils;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	/// <summary>
	/// Keeps the data source alongside its list so that schema upkeep can follow the edits.
	/// </summary>
	public class XRSqlQueryCollection : IList<SqlQuery> {
		readonly SqlDataSource sqlDataSource;
		readonly IList<SqlQuery> queryCollection;
		public XRSqlQueryCollection(SqlDataSource sqlDataSource) {
			Guard.ArgumentNotNull(sqlDataSource, "sqlDataSource");
			this.sqlDataSource = sqlDataSource;
			// Queries is read once here, and every later call goes to this stored reference.
			queryCollection = sqlDataSource.Queries;
		}
		public SqlQuery this[int index] {
			get { return queryCollection[index]; }
			set { queryCollection[index] = value; }
		}
		public int Count { get { return queryCollection.Count; } }
		public bool IsReadOnly { get { return queryCollection.IsReadOnly; } }
		public void Add(SqlQuery item) {
			queryCollection.Add(item);
			sqlDataSource.RebuildResultSchema();
		}
		public void Clear() {
			queryCollection.Clear();
		}
		public bool Contains(SqlQuery item) {
			return queryCollection.Contains(item);
		}
		public void CopyTo(SqlQuery[] array, int arrayIndex) {
			queryCollection.CopyTo(array, arrayIndex);
		}
		public IEnumerator<SqlQuery> GetEnumerator() {
			return queryCollection.GetEnumerator();
		}
		public int IndexOf(SqlQuery item) {
			return queryCollection.IndexOf(item);
		}
		public void Insert(int index, SqlQuery item) {
			queryCollection.Insert(index, item);
			sqlDataSource.RebuildResultSchema();
		}
		public bool Remove(SqlQuery item) {
			bool res = queryCollection.Remove(item);
			// Runs whether or not Remove found the item, and is keyed by the query's Name, so a
			// null item throws at this point.
			sqlDataSource.RemoveResultSchemaPart(item.Name);
			return res;
		}
		public void RemoveAt(int index) {
			// The query is fetched before removal so that its Name is still available afterwards.
			// An out-of-range index throws here, before anything changes.
			SqlQuery itemToRemove = queryCollection[index];
			queryCollection.RemoveAt(index);
			sqlDataSource.RemoveResultSchemaPart(itemToRemove.Name);
		}
		IEnumerator IEnumerable.GetEnumerator() {
			return queryCollection.GetEnumerator();
		}
	}
}
