/*
 * Internal contract for components that carry a chart annotation collection alongside an
 * ILockableCollection.
 */
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	interface IAnnotatedComponent {
		AnnotationCollection Annotations { get; }
		ILockableCollection LockableCollection { get; }
	}
}
