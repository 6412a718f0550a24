/*
 * Wraps a sited report component as a diagram item and keeps the component's site in step with the
 * diagram. Attaching and detaching the item add the site to or remove it from the designer host.
 * Initialization links the ControlName property to the site's Name in both directions. Explorer
 * deletion goes through the diagram's own delete command. ControlName is also added to the item's
 * editable properties.
 */
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using DevExpress.Diagram.Core;
using DevExpress.Mvvm;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram;
using DevExpress.Xpf.Reports.UserDesigner.Native;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions;
using DevExpress.Xpf.Reports.UserDesigner.ReportExplorer;
using System;
using System.ComponentModel.Design;
using System.Windows.Media;
using DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtension;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram {
	public abstract class XRComponentDiagramItemBase : XRObjectDiagramItem, IReportExplorerItem, IXRComponentDiagramItem, IXRDiagramItem {
		string IReportExplorerItem.TypeString { get { return DefaultNameHelper.GetDisplayName(XRObject); } }
		void IReportExplorerItem.Delete() {
			DiagramControl diagram = GetDiagram();
			// Selecting the item first makes the delete command act on it. If the command cannot
			// run, nothing happens.
			diagram.SelectItem(this);
			if(diagram.Commands.CanExecute(DiagramCommandsBase.DeleteCommand))
				diagram.Commands.Execute(DiagramCommandsBase.DeleteCommand);
		}
		protected override void OnAttachItem() {
			DesignSite.OnAddToDesignerHost();
		}
		protected override void OnDetachItem() {
			DesignSite.OnRemoveFromDesignerHost();
		}
		protected DesignSite DesignSite { get { return (DesignSite)XRObject.Site; } }
		public new System.ComponentModel.IComponent XRObject { get { return (System.ComponentModel.IComponent)base.XRObject; } }
		public XtraReportDiagramItem Report {
			get { return (XtraReportDiagramItem)ModelOwner; }
		}
		public virtual ImageSource Icon {
			get { return ReportDesignerImageLoader.GetImageSource("ReportExplorer16x16/Component"); }
		}
		public virtual bool HasDataBindings { get { return false; } }
		protected override void InitializeCore() {
			base.InitializeCore();
			// A component with no site fails here, before the name hookup runs.
			if(DesignSite == null)
				throw new InvalidOperationException();
			// The site calls this callback to push name changes back into ControlName.
			DesignSite.NameOwner = x => ControlName = x;
			// The name is read before binding, because a OneWayToSource binding writes the
			// target's current value, at first empty, into Site.Name. Assigning it back then
			// restores the original name.
			string name = XRObject.Site.Name;
			SetBinding(ControlNameProperty, new Binding(BindableBase.GetPropertyName(() => XRObject.Site.Name)) { Source = XRObject.Site, Mode = BindingMode.OneWayToSource });
			ControlName = name;
		}
		protected override void InitializeXRObjectIfNeeded() {
			base.InitializeXRObjectIfNeeded();
			// Design mode is told whether the factory reports this component as newly created.
			DesignSite.EnableDesignMode(XRObject, Report.Factory.IsNew(XRObject), Report.DesignerHost);
		}
		public static readonly DependencyProperty ControlNameProperty;
		static XRComponentDiagramItemBase() {
			var dpRegistrator = DependencyPropertyRegistrator<XRComponentDiagramItemBase>.New();
			// Defaults to an empty string, and every change raises PropertyChanged for
			// ControlName.
			dpRegistrator.Register(d => d.ControlName, out ControlNameProperty, string.Empty, d => d.RaisePropertyChanged(() => d.ControlName));
		}
		[DevExpress.XtraReports.SRCategory(DevExpress.XtraReports.Localization.ReportStringId.CatDesign), DisplayName("Name"), ParenthesizePropertyName(true)]
		public string ControlName {
			get { return (string)GetValue(ControlNameProperty); }
			set { SetValue(ControlNameProperty, value); }
		}
		protected override IEnumerable<PropertyDescriptor> GetEditableProperties() {
			IEnumerable<PropertyDescriptor> originalProperties = base.GetEditableProperties();
			// Appends exactly one name descriptor to the base property list.
			return originalProperties.Concat(new NamePropertyDescriptor(DependencyPropertyDescriptor.FromProperty(ControlNameProperty, typeof(XRComponentDiagramItemBase))).Yield());
		}
	}
}
