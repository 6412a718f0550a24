/*
 * Wrapper exposing an adorner and a method to refresh it.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IUpdatableAdorner {
        IAdorner Adorner { get; }
        void Update();
    }
}
