/*
 * Two unit kinds: Star and CriteriaOperator.
 */
namespace DevExpress.Diagram.Core.Shapes.Native {
    public enum UnitType {
        Star,
        CriteriaOperator,
    }
}
