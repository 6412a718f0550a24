/*
 * Platform-neutral mouse data: position, modifier keys, and capture and release of the mouse.
 */
using System.Windows;
using System.Windows.Input;

namespace DevExpress.Diagram.Core.Native
{
    public interface IMouseArgs
    {
        Point Position { get; }
        ModifierKeys Modifiers { get; }
        void Capture();
        void Release();
    }
}
