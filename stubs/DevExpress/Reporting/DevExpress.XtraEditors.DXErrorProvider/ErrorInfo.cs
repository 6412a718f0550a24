// Stands in for DevExpress.XtraEditors.DXErrorProvider (DevExpress.Data): the error kinds and the
// per-row error information that editors and grids ask a row object for.
namespace DevExpress.XtraEditors.DXErrorProvider
{
    public enum ErrorType
    {
        None,
        Default,
        Information,
        Critical
    }

    /// <summary>The error text and kind that a row object fills in when asked.</summary>
    public class ErrorInfo
    {
        public string ErrorText { get; set; }

        public ErrorType ErrorType { get; set; }
    }

    /// <summary>A row object that reports its own errors, for the whole row and per property.</summary>
    public interface IDXDataErrorInfo
    {
        void GetPropertyError(string propertyName, ErrorInfo info);

        void GetError(ErrorInfo info);
    }
}
