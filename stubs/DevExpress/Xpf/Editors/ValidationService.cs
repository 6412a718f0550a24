// Stand-in for DevExpress.Xpf.Editors.ValidationService: whether an element holds an editor with a validation
// error (set by the editors; false until one sets it).
using System.Windows;

namespace DevExpress.Xpf.Editors
{
    public static class ValidationService
    {
        public static readonly DependencyProperty HasValidationErrorProperty = DependencyProperty.RegisterAttached("HasValidationError", typeof(bool), typeof(ValidationService),
            new FrameworkPropertyMetadata(false, FrameworkPropertyMetadataOptions.Inherits));

        public static bool GetHasValidationError(DependencyObject element) => (bool)element.GetValue(HasValidationErrorProperty);

        public static void SetHasValidationError(DependencyObject element, bool value) => element.SetValue(HasValidationErrorProperty, value);
    }
}
