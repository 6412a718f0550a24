/*
 * Keeps a split check button in step with the menu items in its popup that stand for diagram
 * tools. One menu item, the front item, lends its glyph, content and super tip to the button
 * through bindings. The front item is chosen on Loaded and again whenever SelectedTool changes.
 * The button's checked state shows whether the front item's tool is the selected tool.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Bars;
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
namespace DevExpress.Xpf.Diagram.Native {
	public class BarToolsSelectorBehavior : Behavior<BarSplitCheckItem> {
		public static readonly DependencyProperty SelectedToolProperty = DependencyPropertyRegistrator<BarToolsSelectorBehavior>.New()
			.Register(x => x.SelectedTool, out SelectedToolProperty, null, (d, e) => d.OnSelectedToolChanged(e.NewValue));
		/// <summary>
		/// Menu item currently shown on the button face; it is kept when the selected tool matches
		/// no menu item.
		/// </summary>
		BarCheckItem frontItem;
		public DiagramTool SelectedTool {
			get { return (DiagramTool)GetValue(SelectedToolProperty); }
			set { SetValue(SelectedToolProperty, value); }
		}
		IEnumerable<BarCheckItem> MenuItems {
			get {
				if (AssociatedObject == null)
					return Enumerable.Empty<BarCheckItem>();
				// The popup is cast to PopupMenu, and only check items are kept, so items of other
				// types are skipped.
				return ((PopupMenu)AssociatedObject.PopupControl.Popup).Items.Where(x => x is BarCheckItem).Cast<BarCheckItem>();
			}
		}
		protected override void OnAttached() {
			base.OnAttached();
			AssociatedObject.Loaded += AssociatedObject_Loaded;
			AssociatedObject.CheckedChanged += AssociatedObject_CheckedChanged;
		}
		protected override void OnDetaching() {
			base.OnDetaching();
			System.Windows.Data.BindingOperations.ClearAllBindings(AssociatedObject);
			AssociatedObject.Loaded -= AssociatedObject_Loaded;
			AssociatedObject.CheckedChanged -= AssociatedObject_CheckedChanged;
		}
		void AssociatedObject_Loaded(object sender, RoutedEventArgs e) {
			// With no selected tool, FindItem returns the first menu item; when the selected tool
			// is not in the menu, the first visible item is used.
			frontItem = FindItem() ?? MenuItems.FirstOrDefault(x => x.IsVisible);
			SetGlyphAndContent();
		}
		void AssociatedObject_CheckedChanged(object sender, ItemClickEventArgs e) {
			// Checking the button's main part checks the front item. The button's own state is
			// then recomputed: it stays checked only when the front item's tool id equals the
			// selected tool's id, and With yields null for a null tool.
			if (AssociatedObject.IsChecked == true)
				frontItem.IsChecked = true;
			AssociatedObject.IsChecked = object.Equals(GetToolId(frontItem), SelectedTool.With(x => x.ToolId));
		}
		static string GetToolId(BarCheckItem item) {
			// The tool id comes from an attached BarItemToolBehavior when one exists; otherwise it
			// comes from the item's CommandParameter, which must be a DiagramTool.
			var behavior = Interaction.GetBehaviors(item).OfType<BarItemToolBehavior>().FirstOrDefault();
			if (behavior != null)
				return behavior.Tool.With(x => x.ToolId);
			return ((DiagramTool)item.CommandParameter).ToolId;
		}
		void OnSelectedToolChanged(object newTool) {
			if (AssociatedObject == null)
				return;
			var item = FindItem();
			// If no item matches, the old face is kept but the button is unchecked below.
			frontItem = item ?? frontItem;
			SetGlyphAndContent();
			AssociatedObject.IsChecked = item != null;
		}
		BarCheckItem FindItem() {
			if (SelectedTool != null)
				return MenuItems.FirstOrDefault(x => string.Equals(GetToolId(x), SelectedTool.ToolId, StringComparison.Ordinal));
			return MenuItems.First();
		}
		void SetGlyphAndContent() {
			if (frontItem != null) {
				// These are bindings rather than copies, so later changes to the front item's
				// glyph, content or tip reach the button.
				AssociatedObject.SetBinding(BarItem.GlyphProperty, new System.Windows.Data.Binding { Source = frontItem, Path = new PropertyPath("Glyph") });
				AssociatedObject.SetBinding(BarItem.ContentProperty, new System.Windows.Data.Binding { Source = frontItem, Path = new PropertyPath("Content") });
				AssociatedObject.SetBinding(BarItem.SuperTipProperty, new System.Windows.Data.Binding { Source = frontItem, Path = new PropertyPath("SuperTip") });
			} else
				System.Windows.Data.BindingOperations.ClearAllBindings(AssociatedObject);
		}
	}
}
