/*
 * Mouse button data that adds the click count and which button changed.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IMouseButtonArgs : IMouseArgs {
        int ClickCount { get; }
        MouseButtonKind ChangedButton { get; }
    }
}
