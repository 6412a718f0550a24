/*
 * Event data with the pointer's document point, which is nullable and may be absent.
 */
using System.Windows;

namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramCustomMouseMoveFeedbackEventArgs {
        Point? DocumentPoint { get; }
    }
}
