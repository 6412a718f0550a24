/*
 * Read-only value source for the card type. Get returns the Type of the owning property's parent
 * network element, and Set always refuses. Subscription and source-change calls have no effect.
 */
using System;
using BELROBEX.Common;
using BELROBEX.Common.Model;


namespace BELROBEX.ElementManager
{
    public partial class CardTypeValue : ICustomConfiguredValue<string>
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

        public string Get(ref MethodResult result)
        {
            // OwningProperty must have been assigned an IPropertyEM whose Parent is a
            // NetworkElement before this is called.
            return ((owningProperty.Parent as NetworkElement).Type);
        }

        public bool Set(NullableValue<string> nullableValue, ref MethodResult result)
        {
            // Every set attempt adds propertyNotSettable and returns false, leaving the value
            // unchanged.
            result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotSettable, owningProperty.Name));
            return false;

        }

        #endregion
    }
}
