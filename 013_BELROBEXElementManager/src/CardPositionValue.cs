/*
 * Read-only value source for the card position. Get returns the Number of the owning property's
 * parent network element, and Set always refuses. Subscription and source-change calls have no
 * effect.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;


namespace BELROBEX.ElementManager
{
    public partial class CardPositionValue : ICustomConfiguredValue<int>
    {
        private IPropertyEM owningProperty = null;

        public void ChangeSubscription(NotificationProfile profile, SubscriptionType type)
        {

        }

        public void NotifySourceDataChanged(PropertyData[] data)
        {

        }

        #region IConfiguredValue<T> members

        public IProperty OwningProperty
        {
            set { owningProperty = value as IPropertyEM; }
        }

        public int Get(ref MethodResult result)
        {
            // OwningProperty must have been assigned an IPropertyEM whose Parent is a
            // NetworkElement before this is called.
            return ((owningProperty.Parent as NetworkElement).Number);
        }

        public bool Set(NullableValue<int> nullableValue, ref MethodResult result)
        {
            // Every set attempt adds propertyNotSettable and returns false, leaving the value
            // unchanged.
            result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotSettable, owningProperty.Name));
            return false;
        }

        #endregion
    }
}
