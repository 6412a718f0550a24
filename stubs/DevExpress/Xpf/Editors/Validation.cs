// Stand-in for DevExpress.Xpf.Editors ValidationEventArgs (and Validation.Native UpdateEditorSource): the value an
// editor validates and what made it validate, with the verdict and the error the validating code sets.
using System.Windows;
using DevExpress.Xpf.Editors.Validation.Native;
using DevExpress.XtraEditors.DXErrorProvider;

namespace DevExpress.Xpf.Editors.Validation.Native
{
    /// <summary>What made an editor validate its value.</summary>
    public enum UpdateEditorSource
    {
        DoValidate,
        ValueChanging
    }
}

namespace DevExpress.Xpf.Editors
{
    public class ValidationEventArgs : RoutedEventArgs
    {
        public ValidationEventArgs(object value, UpdateEditorSource updateSource)
        {
            Value = value;
            UpdateSource = updateSource;
        }

        public object Value { get; }
        public UpdateEditorSource UpdateSource { get; }
        public bool IsValid { get; set; } = true;
        public object ErrorContent { get; set; }
        public ErrorType ErrorType { get; private set; }

        public void SetError(object errorContent) => SetError(errorContent, ErrorType.Default);

        public void SetError(object errorContent, ErrorType errorType)
        {
            ErrorContent = errorContent;
            ErrorType = errorType;
        }
    }
}
