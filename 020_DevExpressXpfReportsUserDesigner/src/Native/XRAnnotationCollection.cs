/*
 * Exposes a chart's annotation collection as IList<Annotation> for the designer. Lookups and reads
 * by index go straight to the wrapped collection. Removals go through helpers that do nothing
 * while the collection is locked through ILockableCollection. Replacing an item by index throws
 * NotSupportedException.
 */
using System.Collections.Generic;
using DevExpress.XtraCharts;
using DevExpress.XtraCharts.Native;
namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
	public partial class XRAnnotationCollection<T> : IList<Annotation>, ILockableCollection where T : ChartCollectionBase, IAnnotationCollection
	{
		readonly T annotationCollection;
		bool isLocked;
		int lockedCount;


		IAnnotationCollection AnnotationCollection { get { return annotationCollection; } }

		public XRAnnotationCollection(T annotationCollection) {
			this.annotationCollection = annotationCollection;
		}

		int IList<Annotation>.IndexOf(Annotation item) {
			return annotationCollection.IndexOf(item);
		}

		void IList<Annotation>.Insert(int index, Annotation item) {
			InsertCore(index, item);
		}

		void IList<Annotation>.RemoveAt(int index) {
			RemoveCore(index);
		}

		Annotation IList<Annotation>.this[int index] {
			get { return annotationCollection[index]; }
			set { throw new System.NotSupportedException(); }
		}

		bool ICollection<Annotation>.Contains(Annotation item) {
			return annotationCollection.Contains(item);
		}

		bool ICollection<Annotation>.IsReadOnly {
			get { return ((System.Collections.IList)annotationCollection).IsReadOnly; }
		}

		bool ICollection<Annotation>.Remove(Annotation item) {
			RemoveCore(item);
			return true;
		}

		#region helpers
		/// <summary>
		/// The lock is checked before indexing, so a locked collection ignores the call without
		/// reading the index.
		/// </summary>
		void RemoveCore(int index) {
			if(isLocked)
				return;
			RemoveCore(annotationCollection[index]);
		}

		void RemoveCore(Annotation annotation) {
			if(isLocked)
				return;
			// Removal uses the IAnnotationCollection view of the wrapped collection.
			AnnotationCollection.Remove(annotation);
		}
		#endregion
		/// <summary>
		/// Lock stores the count it is given. Unlock only clears the flag and keeps the stored
		/// count.
		/// </summary>
		void ILockableCollection.Lock(int lockedCount) {
			isLocked = true;
			this.lockedCount = lockedCount;
		}

		void ILockableCollection.Unlock() {
			isLocked = false;
		}
	}
}
