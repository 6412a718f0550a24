// Stand-in for DevExpress.Xpf.Editors ContentDisplayMode: what a progress bar editor shows over its bar.
namespace DevExpress.Xpf.Editors
{
    public enum ContentDisplayMode
    {
        None,
        Value
    }
}
