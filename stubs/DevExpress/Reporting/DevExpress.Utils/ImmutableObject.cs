// Stand-in for DevExpress.Utils.ImmutableObject (DevExpress.Data): the base of small objects whose values
// are set once, in the constructor.
namespace DevExpress.Utils
{
    public abstract class ImmutableObject
    {
    }
}
