// Stand-in for DevExpress.Data.ResFinder (DevExpress.Data): marks the namespace and assembly of the
// library's resources (PropertyNamesRes: display names of enum values). The names are not shipped:
// PropertyNamesRes is an empty resource set, so a name falls back to the value itself.
namespace DevExpress.Data
{
    public sealed class ResFinder
    {
    }
}
