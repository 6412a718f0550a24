/*
 * A collection editor that adds GroupField objects as new items and exposes a ReportModel
 * dependency property. Each change to ReportModel runs the registered callback, which passes the
 * new diagram item to XtraReportDiagramItem.SetReportModel with the editor itself as the target.
 */
using DevExpress.Mvvm.UI.Native;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.PropertyGrid;
using DevExpress.Xpf.Reports.UserDesigner;
using DevExpress.Xpf.Reports.UserDesigner.XRDiagram;
using System.Data;
using System.Drawing.Drawing2D;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Reports.UserDesigner.Editors
{
	public class GroupFieldCollectionUITypeEditor : ExtendedSelectionCollectionEditor
	{
		public DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XtraReportDiagramItem ReportModel
		{
			get
			{
				return (DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XtraReportDiagramItem)base.GetValue(GroupFieldCollectionUITypeEditor.ReportModelProperty);
			}
			set
			{
				base.SetValue(GroupFieldCollectionUITypeEditor.ReportModelProperty, value);
			}
		}

		public static readonly DependencyProperty ReportModelProperty;

		static GroupFieldCollectionUITypeEditor()
		{
			// Runs once for the type, before any instance exists. It stores the created field in
			// ReportModelProperty and sends every ReportModel change to the virtual
			// OnReportModelChanged.
			DependencyPropertyRegistrator<GroupFieldCollectionUITypeEditor>.New().Register<DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XtraReportDiagramItem>((GroupFieldCollectionUITypeEditor owner) => owner.ReportModel, out GroupFieldCollectionUITypeEditor.ReportModelProperty, null, (GroupFieldCollectionUITypeEditor d, DependencyPropertyChangedEventArgs e) => d.OnReportModelChanged(e), null).OverrideDefaultStyleKey();
		}

		/// <summary>
		/// Each call builds a new GroupField, so added entries never share one instance.
		/// </summary>
		public override object CreateItem()
		{
			return new DevExpress.XtraReports.UI.GroupField();
		}

		/// <summary>
		/// The cast of NewValue matches the XtraReportDiagramItem type registered for
		/// ReportModelProperty in the static constructor.
		/// </summary>
		protected virtual void OnReportModelChanged(DependencyPropertyChangedEventArgs e)
		{
			XtraReportDiagramItem.SetReportModel(this, (XtraReportDiagramItem)e.NewValue);
		}
	}
}
