/*
 * Connects ribbon clicks to diagram tools and keeps an image-scale menu in step with the diagram
 * selection. SelectToolsBehaviorBase runs a command hook and then selects the ribbon page named by
 * ToolsPageName. The container and image behaviors call it from a gallery item click and from a
 * button's pre-execute event. The scale sub-item enables itself from its Diagram's selection and
 * checks the matching preset scale when its popup opens.
 */
using System;
using System.Linq;
using System.Windows;
using DevExpress.Diagram.Core;
using DevExpress.Internal;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Bars;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Ribbon;
using DevExpress.Diagram.Core.Native;
using System.Globalization;

namespace DevExpress.Xpf.Diagram.Native {
	public abstract class SelectToolsBehaviorBase<T> : Behavior<T> where T : DependencyObject {
		public string ToolsPageName { get; set; }
		protected virtual void ExecuteCommand(EventArgs e) {
		}
		public void Click(object sender, EventArgs e) {
			ExecuteCommand(e);
			// Searches the layout and visual parents of the associated element. If no ribbon is
			// found or no page name is set, only the command runs.
			RibbonControl ribbon = LayoutHelper.FindLayoutOrVisualParentObject<RibbonControl>(AssociatedObject, true, null);
			if(ribbon != null && !string.IsNullOrEmpty(ToolsPageName))
				ribbon.Categories.ForEach(category => {
					category.Pages.ForEach(page => {
						// Hidden pages are skipped, and every visible page with a matching name is
						// selected.
						if(page.Name == ToolsPageName && page.ActualIsVisible)
							page.IsSelected = true;
					});
				});
		}
	}

	public class SelectContainerToolsBehavior : SelectToolsBehaviorBase<Gallery> {
		protected override void OnAttached() {
			base.OnAttached();
			AssociatedObject.ItemClick += Click;
		}
		protected override void OnDetaching() {
			AssociatedObject.ItemClick -= Click;
			base.OnDetaching();
		}
		protected override void ExecuteCommand(EventArgs e) {
			((AssociatedObject.Tag as DiagramControl)).Do(x => {
				x.Commands.UseTool.Execute(
					new ContainerTool((ContainerShapeDescription)((GalleryItemEventArgs)e).Item.DataContext));
				// Focus moves back to the diagram surface once the tool is chosen.
				x.layersHost.Focus();
			});
		}
	}

	public class SelectImageToolsBehavior : SelectToolsBehaviorBase<BarButtonItem> {
		protected override void OnAttached() {
			base.OnAttached();
			AssociatedObject.BeforeCommandExecute += SelectImageTools;
		}
		void SelectImageTools(object sender, ItemClickEventArgs e) {
			// The button's command runs here, before the ribbon page switch, and the event is then
			// marked handled.
			AssociatedObject.Command.Do(x => x.Execute(null));
			Click(sender, e);
			e.Handled = true;
		}
		protected override void OnDetaching() {
			AssociatedObject.BeforeCommandExecute -= SelectImageTools;
			base.OnDetaching();
		}
	}

	public class SetImageScaleBarSubItemBehavior : Behavior<BarSubItem> {
		public static readonly DependencyProperty DiagramProperty;
		static SetImageScaleBarSubItemBehavior() {
			var dependencyPropertyRegistrator = DependencyPropertyRegistrator<SetImageScaleBarSubItemBehavior>.New();
			dependencyPropertyRegistrator.Register(x => x.Diagram, out DiagramProperty, null,
				(s, e) => s.OnDiagramChanged((DiagramControl)e.OldValue));
		}
		public DiagramControl Diagram {
			get { return (DiagramControl)GetValue(DiagramProperty); }
			set { SetValue(DiagramProperty, value); }
		}
		protected override void OnDetaching() {
			base.OnDetaching();
			AssociatedObject.Popup -= OnPopupOpen;
		}
		protected override void OnAttached() {
			base.OnAttached();
			UpdateUIState();
			AssociatedObject.Popup += OnPopupOpen;
		}
		void UpdateCheck(BarCheckItem checkItem) {
			if(checkItem.CommandParameter == null) return;
			// Invariant culture keeps "0.5" parsed as 0.5 even where the current culture uses a
			// comma as the decimal separator.
			var checkValue = Convert.ToDouble(checkItem.CommandParameter, CultureInfo.InvariantCulture);
			checkItem.IsChecked = DiagramControlActions.IsScaleAppliedForSelectedImages(Diagram, checkValue);
		}
		void OnPopupOpen(object sender, EventArgs e) {
			// Check states are refreshed only when the popup opens, not on selection changes.
			AssociatedObject.Items.OfType<BarCheckItem>().ForEach(x => UpdateCheck(x));
		}
		void OnDiagramChanged(DiagramControl oldValue) {
			if(oldValue != null)
				oldValue.SelectionChanged -= Diagram_SelectionChanged;
			if(Diagram != null)
				Diagram.SelectionChanged += Diagram_SelectionChanged;
			UpdateUIState();
		}
		void Diagram_SelectionChanged(object sender, DiagramSelectionChangedEventArgs e) {
			UpdateUIState();
		}
		void UpdateUIState() {
			// Either may still be missing, because Diagram can be set before or after attaching.
			if(AssociatedObject == null)
				return;
			if(Diagram == null)
				return;
			AssociatedObject.IsEnabled = DiagramControlActions.CanSetSelectedImagesScale(Diagram);
		}
	}
}
