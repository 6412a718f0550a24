/*
 * Paints a Border with the color that a diagram edit unit resolves to, and sets IsPopupOpen on
 * mouse down. Changes to ColorEditUnit or Theme repaint through UpdateColor. A change of Diagram
 * instead rebinds Theme to the diagram's own Theme property, so later theme switches also repaint.
 * Painting needs both an attached Border and a Diagram, so OnAttached repaints once in case those
 * values arrived before attachment.
 */
#region usings
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Mvvm.UI.Native;
using Color = System.Drawing.Color;
#endregion
namespace DevExpress.Xpf.Diagram.Native {
   public class ColorViewerBehavior : Behavior<Border> {
      public static readonly DependencyProperty ColorEditUnitProperty;
      public static readonly DependencyProperty DiagramProperty;
      public static readonly DependencyProperty ThemeProperty;
      public static readonly DependencyProperty IsPopupOpenProperty;
      /// <summary>
      /// Registers the properties with change callbacks; IsPopupOpen has no callback and defaults
      /// to false.
      /// </summary>
      static ColorViewerBehavior() {
         DependencyPropertyRegistrator<ColorViewerBehavior>.New()
            .Register(x => x.ColorEditUnit, out ColorEditUnitProperty, null,
               (d, e) => d.UpdateColor())
            .Register(x => x.Diagram, out DiagramProperty, null,
               (d, e) => d.OnDiagramChanged())
            .Register(x => x.Theme, out ThemeProperty, null,
               (d, e) => d.UpdateColor())
            .Register(x => x.IsPopupOpen, out IsPopupOpenProperty, false);
      }
      public DiagramItemEditUnit ColorEditUnit {
         get { return (DiagramItemEditUnit)GetValue(ColorEditUnitProperty); }
         set { SetValue(ColorEditUnitProperty, value); }
      }
      public DiagramControl Diagram {
         get { return (DiagramControl)GetValue(DiagramProperty); }
         set { SetValue(DiagramProperty, value); }
      }
      public DiagramTheme Theme {
         get { return (DiagramTheme)GetValue(ThemeProperty); }
         set { SetValue(ThemeProperty, value); }
      }
      public bool IsPopupOpen {
         get { return (bool)GetValue(IsPopupOpenProperty); }
         set { SetValue(IsPopupOpenProperty, value); }
      }
      /// <summary>
      /// Plain CLR property: setting it does not repaint, and the new name only takes effect on the
      /// next UpdateColor.
      /// </summary>
      public string EditablePropertyName { get; set; }

      protected override void OnAttached() {
         base.OnAttached();
         AssociatedObject.MouseDown += AssociatedObject_MouseDown;
         UpdateColor();
      }
      void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e) {
         IsPopupOpen = true;
      }
      /// <summary>
      /// Unsubscribes before base.OnDetaching so AssociatedObject is still set.
      /// </summary>
      protected override void OnDetaching() {
         AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
         base.OnDetaching();
      }

      /// <summary>
      /// Resolves the edit unit against the theme palette, passing null through With when the
      /// diagram has no theme. When that yields no color, it falls back to the diagram's default
      /// brush color for EditablePropertyName. If the platform conversion still gives no color, the
      /// border becomes transparent and the tooltip is removed.
      /// </summary>
      void UpdateColor() {
         if (AssociatedObject == null || Diagram == null) return;
         Color? color = DiagramItemStyleHelper.GetColorByEditUnit(ColorEditUnit, EditablePropertyName, Diagram.Theme.With(x => x.ColorPalette));
         var wpfColor = (color ?? DiagramItemStyleHelper.GetDefaultColorFromBrush(Diagram, EditablePropertyName)).ToPlatformColor();
         if (wpfColor != null) {
            AssociatedObject.Background = new SolidColorBrush(wpfColor.Value);
            UpdateToolTip();
         }
         else {
            AssociatedObject.Background = new SolidColorBrush(Colors.Transparent); ;
            AssociatedObject.ToolTip = null;
         }
      }

      /// <summary>
      /// Shows the brush color as ARGB hex with two digits per channel; opaque red gives #FFFF0000.
      /// </summary>
      void UpdateToolTip() {
         if (AssociatedObject.Background is SolidColorBrush) {
            var color = ((SolidColorBrush)AssociatedObject.Background).Color;
            AssociatedObject.ToolTip = string.Format("#{0}{1}{2}{3}",
               color.A.ToString("X2"),
               color.R.ToString("X2"),
               color.G.ToString("X2"),
               color.B.ToString("X2"));
         }
         else AssociatedObject.ToolTip = null;         
      }

      /// <summary>
      /// Clears the old Theme binding first so a replaced or removed diagram no longer drives this
      /// behavior; with a null Diagram, Theme returns to its default.
      /// </summary>
      void OnDiagramChanged() {
         BindingOperations.ClearBinding(this, ThemeProperty);
         if (Diagram != null)
            BindingOperations.SetBinding(this,
               ThemeProperty,
               new Binding(DiagramControl.ThemeProperty.Name) { Source = Diagram });

      }
      void OnThemeChanged(object sender, EventArgs args) {
         UpdateColor();
      }
   }
}
