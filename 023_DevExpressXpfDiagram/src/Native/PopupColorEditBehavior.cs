/*
 * Keeps an ExtendedColorEdit popup and a diagram color edit unit in sync in both directions. A
 * color the user applies reaches LastAppliedColor through a binding to the editor and is turned
 * into an edit unit in EditorColor. That unit is then copied to the two-way DiagramColor, which in
 * turn redraws the editor. Diagram also comes from the editor by binding, and its Theme is bound
 * in turn, so theme changes replace the editor's palettes. Setting EditablePropertyName seeds
 * EditorColor with a default theme color when none is set.
 */
namespace DevExpress.Xpf.Diagram.Native {
   using System.Windows;
   using System.Windows.Data;
   using System.Windows.Media;
   using DevExpress.Diagram.Core;
   using DevExpress.Diagram.Core.Native;
   using DevExpress.Mvvm.UI.Interactivity;
   using DevExpress.Mvvm.UI.Native;
   using DevExpress.Xpf.Core.Native;
   using DevExpress.Xpf.Editors;
   using DevExpress.Internal;
   using Color = System.Drawing.Color;
   public class PopupColorEditBehavior : Behavior<ExtendedColorEdit> {
      /// <summary>
      /// Theme color used for the initial edit unit when EditablePropertyName is set and no
      /// EditorColor exists yet.
      /// </summary>
      const DiagramThemeColorId DefaultColorId = DiagramThemeColorId.ShapeTeal;

      public static readonly DependencyProperty DiagramProperty;
      public static readonly DependencyProperty ThemeProperty;
      public static readonly DependencyProperty LastAppliedColorProperty;
      public static readonly DependencyProperty DiagramColorProperty;
      /// <summary>
      /// EditorColor is read-only to outside code; only this class writes it through the key.
      /// </summary>
      public static readonly DependencyPropertyKey EditorColorPropertyKey;
      public static readonly DependencyProperty EditorColorProperty;
      string editablePropertyName;
      static PopupColorEditBehavior() {
         DependencyPropertyRegistrator<PopupColorEditBehavior>.New()
             .Register(x => x.Diagram, out DiagramProperty, null,
                     (d, e) => d.OnDiagramChanged())
             .Register(x => x.Theme, out ThemeProperty, null,
                     (d, e) => d.OnThemeChanged())
             .Register(x => x.LastAppliedColor, out LastAppliedColorProperty, Colors.Transparent,
                     (d, e) => d.OnColorEditLastAppliedColorChanged())
             .Register(x => x.DiagramColor, out DiagramColorProperty, null,
                     (d, e) => d.UpdateColorEditColor(), FrameworkPropertyMetadataOptions.BindsTwoWayByDefault)
             .RegisterReadOnly(x => x.EditorColor, out EditorColorPropertyKey, out EditorColorProperty, null,
                     (d, e) => d.OnEditorColorChanged());
      }
      public DiagramControl Diagram {
         get { return (DiagramControl)GetValue(DiagramProperty); }
         set { SetValue(DiagramProperty, value); }
      }
      public DiagramTheme Theme { get { return (DiagramTheme)GetValue(ThemeProperty); } set { SetValue(ThemeProperty, value); } }
      public System.Windows.Media.Color LastAppliedColor {
         get { return (System.Windows.Media.Color)GetValue(LastAppliedColorProperty); }
         set { SetValue(LastAppliedColorProperty, value); }
      }
      public DiagramItemEditUnit DiagramColor {
         get { return (DiagramItemEditUnit)GetValue(DiagramColorProperty); }
         set { SetValue(DiagramColorProperty, value); }
      }
      public DiagramItemEditUnit EditorColor {
         get { return (DiagramItemEditUnit)GetValue(EditorColorProperty); }
         private set { SetValue(EditorColorPropertyKey, value); }
      }
      static DiagramItemEditUnit GetDefaultEditUnit(string editablePropertyName) {
         return DiagramItemEditUnit.CreateEditUnit(
             DiagramItemStyleHelper.GetColorIdPropertyDescriptor(editablePropertyName),
             DefaultColorId);
      }
      /// <summary>
      /// Ignores assignments of the same name, so the default seeding runs only on real changes.
      /// </summary>
      public string EditablePropertyName {
         get { return editablePropertyName; }
         set {
            if (editablePropertyName != value) {
               editablePropertyName = value;
               OnEditablePropertyNameChanged();
            }
         }
      }

      /// <summary>
      /// Both values come from the attached editor; OnDetaching clears the same two bindings.
      /// </summary>
      protected override void OnAttached() {
         base.OnAttached();
         BindingOperations.SetBinding(this,
             LastAppliedColorProperty,
             new Binding(ExtendedColorEdit.LastAppliedColorProperty.Name) { Source = AssociatedObject });
         BindingOperations.SetBinding(this,
             DiagramProperty,
             new Binding(ExtendedColorEdit.DiagramProperty.Name) { Source = AssociatedObject });
      }

      protected override void OnDetaching() {
         BindingOperations.ClearBinding(this, LastAppliedColorProperty);
         BindingOperations.ClearBinding(this, DiagramProperty);
         base.OnDetaching();
      }

      /// <summary>
      /// Rebinds Theme to the new diagram and redraws the editor, since color resolution depends on
      /// the diagram.
      /// </summary>
      void OnDiagramChanged() {
         BindingOperations.ClearBinding(this, ThemeProperty);
         if (Diagram != null) {
            BindingOperations.SetBinding(this,
                ThemeProperty,
                new Binding(DiagramControl.ThemeProperty.Name) { Source = Diagram });
         }
         UpdateColorEditColor();
      }

      /// <summary>
      /// Needs both a theme and an attached editor; if either is missing, the editor keeps its
      /// current palettes.
      /// </summary>
      void OnThemeChanged() {
         if (Theme != null && AssociatedObject != null) {
            AssociatedObject.Palettes = DiagramThemeHelper.GetColorEditPalette(Theme.ColorPalette);
         }
      }

      void OnColorEditLastAppliedColorChanged() {
         if (AssociatedObject.LastAppliedColor == null) return;

         // A pick from the shape palette is stored as a theme color id looked up in the diagram's
         // palette; any other pick is stored as a solid brush with the exact color.
         var isShape = AssociatedObject.EditColorPaletteName == EditorLocalizer.GetString(EditorStringId.PopupColorEditShapePalette);
         var descriptor = isShape ? DiagramItemStyleHelper.GetColorIdPropertyDescriptor(EditablePropertyName) : DiagramItemStyleHelper.GetColorPropertyDescriptor(EditablePropertyName);
         var color = AssociatedObject.LastAppliedColor.Value.ToCoreColor();
         var value = isShape ? (object)DiagramItemStyleHelper.GetColorIdByColor(Diagram.Theme.ColorPalette, color).Value : new SolidColorBrushInfo(color);

         EditorColor = DiagramItemEditUnit.CreateEditUnit(descriptor, value);
      }

      /// <summary>
      /// Forwarding to DiagramColor pushes the choice out through its two-way binding, then the
      /// editor is redrawn from it.
      /// </summary>
      void OnEditorColorChanged() {
         DiagramColor = EditorColor;
         UpdateColorEditColor();
      }

      void OnEditablePropertyNameChanged() {
         // Keeps an existing EditorColor and replaces only a null one; the new value then flows to
         // DiagramColor through OnEditorColorChanged.
         EditorColor = EditorColor ?? GetDefaultEditUnit(EditablePropertyName);
      }

      void UpdateColorEditColor() {
         if (Diagram != null && AssociatedObject != null) {
            var editor = AssociatedObject;
            // Resolves the color the same way as the color viewer: the edit unit against the theme
            // palette, or else the diagram's default brush color for the property.
            Color? color = DiagramItemStyleHelper.GetColorByEditUnit(DiagramColor, EditablePropertyName, Diagram.Theme.With(x => x.ColorPalette));
            editor.EditValue = (color ?? DiagramItemStyleHelper.GetDefaultColorFromBrush(Diagram, EditablePropertyName)).ToPlatformColor();
            // Clearing the editor's last applied color makes the next apply, even of the same
            // color, a change again; the change handler ignores this null.
            AssociatedObject.LastAppliedColor = null;
         }
      }
   }
}
