using System;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Used for the subscribe event, easier to follow that the 
    /// GuiCommon.SubscribeEventHandler uses SubscribeEventHandlerType and SubscribeEventArgs
    /// </summary>
    public class SubscribeEventArgs : EventArgs
    {
        /// <summary>
        /// States whether the subscription comes from selecting or from expanding the element.
        /// </summary>
        public enum SubscribeTrigger
        {
            Selected,
            Expanded
        }

        public SubscribeEventArgs(BELROBEX.GuiRD.IElement iElement, bool subscribe, SubscribeTrigger trigger)
        {
            this.ThisTrigger = trigger;
            // An element that is not an IModelElement is stored as null.
            this.ThisElement = iElement as IModelElement;
            this.Subscribe = subscribe;
        }

        public SubscribeTrigger ThisTrigger { get; private set; }

        public IModelElement ThisElement { get; private set; }

        public bool Subscribe { get; private set; }
    }
}
