// Stand-in for DevExpress.Data.Filtering.CriteriaOperator (DevExpress.Data): the base of filter and
// expression trees, and the custom functions expressions call. Plain: the diagram's shape templates
// only hold them.
namespace DevExpress.Data.Filtering
{
    public abstract class CriteriaOperator
    {
    }
}

namespace DevExpress.Data.Filtering
{
    // A function that criteria expressions can call by name.
    public interface ICustomFunctionOperator
    {
        string Name { get; }
    }
}
