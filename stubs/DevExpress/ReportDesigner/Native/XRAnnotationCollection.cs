// Stand-in for the rest of DevExpress.Xpf.Reports.UserDesigner.Native.XRAnnotationCollection<T>
// (DevExpress.Xpf.ReportDesigner; the part holds the other half): the list of a chart's annotations as the
// diagram edits it. While the list is locked, additions are ignored, as removals are in the part's half.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.Native
{
    public partial class XRAnnotationCollection<T>
    {
        public int Count { get { return annotationCollection.Count; } }

        public void Add(Annotation item) { InsertCore(Count, item); }

        public void Clear()
        {
            foreach (Annotation annotation in this.ToList())
                RemoveCore(annotation);
        }

        public void CopyTo(Annotation[] array, int arrayIndex)
        {
            foreach (Annotation annotation in this)
                array[arrayIndex++] = annotation;
        }

        public IEnumerator<Annotation> GetEnumerator() { return annotationCollection.Cast<Annotation>().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

        void InsertCore(int index, Annotation item)
        {
            if (isLocked)
                return;
            ((IList)annotationCollection).Insert(index, item);
        }
    }
}
