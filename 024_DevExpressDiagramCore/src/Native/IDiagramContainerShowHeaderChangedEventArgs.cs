/*
 * Event data naming the container whose header visibility changed.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramContainerShowHeaderChangedEventArgs {
        IDiagramContainer Item { get; }
    }
}
