// Stand-in for DevExpress.Xpf.Grid.LookUp LookUpEdit: a lookup editor whose popup is a grid.
using DevExpress.Xpf.Editors;

namespace DevExpress.Xpf.Grid.LookUp
{
    public class LookUpEdit : LookUpEditBase
    {
    }
}
