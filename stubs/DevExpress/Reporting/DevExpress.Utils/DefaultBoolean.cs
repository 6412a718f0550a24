// Stands in for DevExpress.Utils.DefaultBoolean (DevExpress.Data): the three-state flag that DevExpress
// properties take (e.g. DXTabItem.AllowHide).
namespace DevExpress.Utils
{
    public enum DefaultBoolean
    {
        True,
        False,
        Default
    }
}
