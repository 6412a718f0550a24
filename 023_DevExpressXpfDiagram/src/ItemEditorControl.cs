/*
 * Hosts an in-place text editor for a diagram item. Once the template is applied, it fills the
 * editor TextBox with the item's text, copies the item's font and padding scaled by the diagram
 * zoom, selects all text and takes keyboard focus. Zoom changes re-run UpdateAppearance. The
 * interface members forward editing commands to the TextBox and re-raise its TextChanged and
 * LostFocus events, and most of them need the template to have been applied first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Mvvm.Native;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Diagram.Themes;

namespace DevExpress.Xpf.Diagram {
	[TemplatePart(Name = "Editor", Type = typeof(FrameworkElement))]
	public class ItemEditorControl : Control<ItemEditorControl>, IInplaceEditorAdorner {
		/// <summary>
		/// Caps the scaled font size, since an item font multiplied by a high zoom factor could
		/// otherwise exceed this limit, which is converted from points to pixels.
		/// </summary>
		static readonly double MaxFontSize = DiagramValuesConverter.PointsToPixels(26250d);
		static ItemEditorControl() {
			DependencyPropertyRegistrator<ItemEditorControl>.New()
				.OverrideMetadata(AdornerLayer.ZoomProperty, x => x.UpdateAppearance());
		}
		public const string PART_Editor = "Editor";
		readonly DiagramItem item;
		TextBox editor;
		DiagramControl Diagram { get { return item.GetDiagram(); } }
		DiagramCommands Commands { get { return Diagram.Commands; } }
		public ItemEditorControl(IDiagramItem item) {
			// The cast requires a DiagramItem, so other IDiagramItem implementations throw
			// InvalidCastException here.
			this.item = (DiagramItem)item;
		}
		protected override Size ArrangeOverride(Size arrangeBounds) {
			var transofrm = new TranslateTransform();
			// Only when neither Width nor Height is set is the editor shifted by half its arranged
			// size, centring it on its origin; for example, an arranged size of 100x40 gives an
			// offset of (-50,-20).
			if(Double.IsNaN(Width) && Double.IsNaN(Height)) {
				transofrm.X = -arrangeBounds.Width / 2;
				transofrm.Y = -arrangeBounds.Height / 2;
			}
			RenderTransform = transofrm;
			return base.ArrangeOverride(arrangeBounds);
		}
		public override void OnApplyTemplate() {
			base.OnApplyTemplate();
			// The direct cast throws if the Editor part is not a TextBox, while a missing part
			// leaves editor null and skips all setup.
			editor = (TextBox)GetTemplateChild(PART_Editor);
			if(editor != null) {
				editor.Text = item.GetTextPropertyValue();
				UpdateAppearance();
				editor.TextChanged += (o, e) => textChanged.Do(x => x(this, EventArgs.Empty));
				editor.LostFocus += (o, e) => lostFocus.Do(x => x(this, EventArgs.Empty));
				editor.SelectAll();
				Keyboard.Focus(editor);
			}
		}

		void UpdateAppearance() {
			if(editor == null) {
				return;
			}
			editor.VerticalContentAlignment = item.VerticalContentAlignment;
			editor.TextAlignment = item.TextAlignment;
			editor.FontFamily = item.FontFamily;
			editor.FontStretch = item.FontStretch;
			editor.FontWeight = item.FontWeight;
			editor.FontStyle = item.FontStyle;
			editor.TextDecorations = item.TextDecorations;
			editor.FontSize = Math.Min(item.FontSize * Diagram.ZoomFactor, MaxFontSize);
			editor.Padding = item.ContentPadding.Scale(Diagram.ZoomFactor);
			MinHeight = item.Controller.GetInplaceEditAdornerMinHeight() * Diagram.ZoomFactor;
		}
		#region IInplaceEditorAdorner
		string IInplaceEditorAdorner.SelectedText {
			get { return editor.SelectedText; }
			set { editor.SelectedText = value; }
		}
		string IInplaceEditorAdorner.Text { get { return editor == null ? item.GetTextPropertyValue() : editor.Text; } }

		bool IInplaceEditorAdorner.CanUndo { get { return editor.CanUndo; } }
		void IInplaceEditorAdorner.Undo() { editor.Undo(); }
		bool IInplaceEditorAdorner.CanRedo { get { return editor.CanRedo; } }
		void IInplaceEditorAdorner.Redo() { editor.Redo(); }
		void IInplaceEditorAdorner.Cut() { editor.Cut(); }
		void IInplaceEditorAdorner.Copy() { editor.Copy(); }
		void IInplaceEditorAdorner.Paste() { editor.Paste(); }
		EventHandler textChanged;
		event EventHandler IInplaceEditorAdorner.TextChanged {
			add { textChanged += value; }
			remove { textChanged -= value; }
		}
		EventHandler lostFocus;
		event EventHandler IInplaceEditorAdorner.LostFocus {
			add { lostFocus += value; }
			remove { lostFocus -= value; }
		}
		void IInplaceEditorAdorner.UpdateAppearance() { UpdateAppearance(); }
		#endregion
	}
}
