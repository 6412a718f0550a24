using BELROBEX.Common;

namespace BELROBEX.ElementManager
{
    /// <summary>
    /// A value read from the element once and not refreshed afterwards: polls read it only while
    /// no valid value is kept (at first, or after it was invalidated).
    /// </summary>
    public abstract class Indication<T> : NetworkProperty<T>
    {
        protected Indication(IElement parent)
            : base(parent, PropertyType.Indication)
        {
        }

        protected Indication(IElement parent, string rowIndex)
            : base(parent, rowIndex, PropertyType.Indication)
        {
        }

        protected Indication(PropertyTable table, string rowIndex)
            : base(table, rowIndex, PropertyType.Indication)
        {
        }

        protected Indication(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp)
        {
        }

        public override void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
        {
            var kept = new MethodResult();
            MeasuredValue.Get(ref kept);
            if (pollingMode == PollingMode.Invalidate || !kept.Success)
            {
                base.UpdateMeasuredValue(pollingMode, ref result);
            }
        }
    }
}
