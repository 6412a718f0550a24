/*
 * Keeps a public PropertiesPanelVisibility value and a docked LayoutPanel's closed and auto-hidden
 * state in step, in both directions. Two private dependency properties are bound one-way to the
 * panel's IsClosed and AutoHidden. Their change callbacks write the matching enum value, so user
 * actions on the panel reach the public property. Changes to the public property are pushed onto
 * the panel. These writes can feed back through the same bindings, so the callbacks may run
 * reentrantly.
 */
using DevExpress.Xpf.Docking;
using DevExpress.Diagram.Core;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.UI.Interactivity;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity.Internal;
using System.ComponentModel;
using System.Windows.Data;
namespace DevExpress.Xpf.Diagram.Native {
	public class PropertiesPanelVisibilityBehavior : Behavior<LayoutPanel> {
		public static readonly DependencyProperty PropertiesPanelVisibilityProperty = DependencyPropertyRegistrator<PropertiesPanelVisibilityBehavior>.New()
			.Register(x => x.PropertiesPanelVisibility, out PropertiesPanelVisibilityProperty, PropertiesPanelVisibility.Static, (d, e) => d.OnPropertiesPanelVisibilityChanged((PropertiesPanelVisibility)e.NewValue));
		static readonly DependencyProperty PropertiesPaneIsClosedProperty = DependencyPropertyRegistrator<PropertiesPanelVisibilityBehavior>.New()
			.Register(x => x.PropertiesPaneIsClosed, out PropertiesPaneIsClosedProperty, false, (d, e) => d.OnPropertiesPaneIsClosedChanged((bool)e.NewValue));
		static readonly DependencyProperty PropertiesPaneIsAutoHiddenProperty = DependencyPropertyRegistrator<PropertiesPanelVisibilityBehavior>.New()
			.Register(x => x.PropertiesPaneIsAutoHidden, out PropertiesPaneIsAutoHiddenProperty, false, (d, e) => d.OnPropertiesPaneIsAutoHiddenChanged((bool)e.NewValue));
		public PropertiesPanelVisibility PropertiesPanelVisibility {
			get { return (PropertiesPanelVisibility)GetValue(PropertiesPanelVisibilityProperty); }
			set { SetValue(PropertiesPanelVisibilityProperty, value); }
		}
		bool PropertiesPaneIsClosed {
			get { return (bool)GetValue(PropertiesPaneIsClosedProperty); }
			set { SetValue(PropertiesPaneIsClosedProperty, value); }
		}
		bool PropertiesPaneIsAutoHidden {
			get { return (bool)GetValue(PropertiesPaneIsAutoHiddenProperty); }
			set { SetValue(PropertiesPaneIsAutoHiddenProperty, value); }
		}
		LayoutPanel panel;
		public PropertiesPanelVisibilityBehavior() {
			// Lets the behavior attach and run in design mode as well as at runtime.
			InteractionHelper.SetBehaviorInDesignMode(this, InteractionBehaviorInDesignMode.AsWellAsNotInDesignMode);
		}
		protected override void OnAttached() {
			base.OnAttached();
			panel = AssociatedObject;
			DesignerProperties.SetIsInDesignMode(AssociatedObject, false);
			// OneWay bindings only read the panel; they are the route by which the panel's closing
			// or auto-hiding reaches the enum.
			BindingOperations.SetBinding(this, PropertiesPaneIsClosedProperty, new Binding(BaseLayoutItem.IsClosedProperty.Name) { Source = panel, Mode = BindingMode.OneWay });
			BindingOperations.SetBinding(this, PropertiesPaneIsAutoHiddenProperty, new Binding(LayoutPanel.AutoHiddenProperty.Name) { Source = panel, Mode = BindingMode.OneWay });
			// On Loaded the current enum value is applied again, because changes made before the
			// dock layout had a root were skipped by the guard below.
			panel.Loaded += Panel_Loaded;
		}
		protected override void OnDetaching() {
			base.OnDetaching();
			BindingOperations.ClearBinding(this, PropertiesPaneIsClosedProperty);
			BindingOperations.ClearBinding(this, PropertiesPaneIsAutoHiddenProperty);
			panel.Loaded -= Panel_Loaded;
		}
		void Panel_Loaded(object sender, RoutedEventArgs e) {
			OnPropertiesPanelVisibilityChanged(PropertiesPanelVisibility);
		}
		void OnPropertiesPaneIsClosedChanged(bool newState) {
			// Reopening or un-auto-hiding the panel always falls back to Static, even if it was
			// AutoHide before; a panel that loses auto-hide while closed stays Closed.
			PropertiesPanelVisibility = newState ? PropertiesPanelVisibility.Closed : PropertiesPanelVisibility.Static;
		}
		/// <summary>
		/// Turning auto-hide off resolves to Closed or Static, depending on the panel's current
		/// closed state.
		/// </summary>
		void OnPropertiesPaneIsAutoHiddenChanged(bool newState) {
			PropertiesPanelVisibility = newState ? PropertiesPanelVisibility.AutoHide : PropertiesPaneIsClosed ? PropertiesPanelVisibility.Closed : PropertiesPanelVisibility.Static;
		}
		void OnPropertiesPanelVisibilityChanged(PropertiesPanelVisibility newVisibility) {
			// Skips the change when there is no panel, or when a dock manager exists but has no
			// LayoutRoot yet; a panel with no dock manager at all is updated.
			if (panel == null || (LayoutItemsHelper.GetDockLayoutManager(panel) != null && LayoutItemsHelper.GetDockLayoutManager(panel).LayoutRoot == null))
				return;
			switch (newVisibility) {
				case PropertiesPanelVisibility.Static:
					panel.Closed = false;
					panel.AutoHidden = false;
					panel.ShowBorder = false;
					break;
				case PropertiesPanelVisibility.AutoHide:
					// Closed is set before AutoHidden. If the Closed write is fed back as Static,
					// the later AutoHidden write returns the enum to AutoHide. In the opposite
					// order, the state would end as Static.
					panel.Closed = false;
					panel.AutoHidden = true;
					panel.ShowBorder = true;
					break;
				case PropertiesPanelVisibility.Closed:
					// ShowBorder is left as it was when the panel closes.
					panel.Closed = true;
					panel.AutoHidden = false;
					break;
			}
		}
	}
}
