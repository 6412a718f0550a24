/*
 * Multi-model that can also raise a change notification for a named property.
 */
namespace DevExpress.Diagram.Core.Native {
    public interface IRaisePropertyChangedMultiModel : IMultiModel {
        void RaisePropertyChanged(string propertyName);
    }
}
