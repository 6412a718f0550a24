/*
 * Two drop-down kinds: a popup or a gallery drop-down.
 */
namespace DevExpress.Diagram.Core.Native.Ribbon {
    public enum DropDownType {
        Popup,
        GalleryDropDown
    }
}
