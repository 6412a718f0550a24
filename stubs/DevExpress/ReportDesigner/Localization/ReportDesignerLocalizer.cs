// Stand-in for DevExpress.Xpf.Reports.UserDesigner.Localization.ReportDesignerLocalizer (DevExpress.Xpf.ReportDesigner):
// the report designer's texts by id. The designer's text resources are not shipped, so an id gives its own name,
// as the project's other translations fall back to their keys.
namespace DevExpress.Xpf.Reports.UserDesigner.Localization
{
    public static class ReportDesignerLocalizer
    {
        public static string GetString(ReportDesignerStringId id) { return id.ToString(); }
    }
}
