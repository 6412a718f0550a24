// Stand-in for DevExpress.Utils.Design.NullableBooleanConverter (DevExpress.Data): a three-state
// (true, false, unset) converter for bool? properties in property grids.
using System.ComponentModel;

namespace DevExpress.Utils.Design
{
    public class NullableBooleanConverter : NullableConverter
    {
        public NullableBooleanConverter() : base(typeof(bool?))
        {
        }
    }
}
