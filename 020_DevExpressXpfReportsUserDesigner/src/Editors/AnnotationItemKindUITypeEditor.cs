/*
 * Abstract WPF control for editors that let the user replace an annotation's chart element with
 * another kind. Setting Annotation makes the subclass build Items and then pick the SelectedItem
 * that matches the annotation. SaveCommand clones the element of the selected item and assigns the
 * current EditValue onto that clone. It then writes the clone back into EditValue, which binds
 * two-way by default, so the result reaches the bound property. Subclasses can tighten saving by
 * overriding CanSave.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using DevExpress.Diagram.Core;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Reports.UserDesigner.Editors.Native;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public abstract class AnnotationItemKindUITypeEditor : Control {
		public static readonly DependencyProperty AnnotationProperty;
		public static readonly DependencyProperty EditValueProperty;
		public static readonly DependencyProperty SelectedItemProperty;
		public static readonly DependencyProperty ItemTemplateProperty;
		public static readonly DependencyProperty ItemsProperty;
		static readonly DependencyPropertyKey ItemsPropertyKey;
		/// <summary>
		/// Created once per instance in the constructor and exposed through SaveCommand.
		/// </summary>
		readonly ICommand saveCommand;

		/// <summary>
		/// Items is registered read-only, so only this class can set it, through ItemsPropertyKey.
		/// A change to Annotation triggers OnAnnotationChanged.
		/// </summary>
		static AnnotationItemKindUITypeEditor() {
			DependencyPropertyRegistrator<AnnotationItemKindUITypeEditor>.New()
				.Register(d => d.Annotation, out AnnotationProperty, null, (d) => d.OnAnnotationChanged())
				.Register(d => d.EditValue, out EditValueProperty, null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
				.Register(d => d.SelectedItem, out SelectedItemProperty, null)
				.Register(d => d.ItemTemplate, out ItemTemplateProperty, null)
				.RegisterReadOnly(d => d.Items, out ItemsPropertyKey, out ItemsProperty, null)
				.OverrideDefaultStyleKey();
		}
		protected abstract IEnumerable<ChartElementItem> CreateItems();
		protected abstract void ConfigureSelectedItem();
		protected AnnotationItemKindUITypeEditor() {
			// CanSave is virtual, so the command uses the most derived save condition.
			saveCommand = DelegateCommandFactory.Create(Save, CanSave);
		}
		public ICommand SaveCommand { get { return saveCommand; } }
		public Annotation Annotation {
			get { return (Annotation)GetValue(AnnotationProperty); }
			set { SetValue(AnnotationProperty, value); }
		}
		void OnAnnotationChanged() {
			// A null Annotation leaves the previous Items and SelectedItem unchanged.
			if (Annotation == null)
				return;
			// Order matters: ConfigureSelectedItem searches Items, so Items must be rebuilt first.
			Items = CreateItems();
			ConfigureSelectedItem();
		}
		public object EditValue {
			get { return GetValue(EditValueProperty); }
			set { SetValue(EditValueProperty, value); }
		}
		public ChartElementItem SelectedItem {
			get { return (ChartElementItem)GetValue(SelectedItemProperty); }
			set { SetValue(SelectedItemProperty, value); }
		}
		public DataTemplate ItemTemplate {
			get { return (DataTemplate)GetValue(ItemTemplateProperty); }
			set { SetValue(ItemTemplateProperty, value); }
		}
		public IEnumerable<ChartElementItem> Items {
			get { return (IEnumerable<ChartElementItem>)GetValue(ItemsProperty); }
			private set { SetValue(ItemsPropertyKey, value); }
		}
		void Save() {
			var value = (ChartElement)EditValue;
			// The element held by the listed item is cloned rather than handed out, so that item
			// is not itself placed into EditValue and can still be reused on a later save.
			var resultValue = (ChartElement)SelectedItem.Item.Clone();
			// Assign is given the existing value, so settings carried by the old element are
			// applied onto the element of the chosen kind.
			resultValue.Assign(value);
			// SetCurrentValue changes the value without replacing a binding on EditValue, so the
			// two-way binding keeps working.
			this.SetCurrentValue(EditValueProperty, resultValue);
		}
		internal virtual bool CanSave() {
			return SelectedItem != null;
		}
	}
}
