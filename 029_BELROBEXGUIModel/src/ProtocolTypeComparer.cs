using System;
using System.Collections.Generic;
using System.Reflection;
using GuiModel.Model.HelperClasses;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Compare protocol names and give result based on the compare result of the protocols' order
    /// </summary>
    public class ProtocolTypeComparer : IComparer<ProtocolType>
    {
        /// <summary>
        /// Compare the order of two protocol types
        /// </summary>
        /// <param name="x">A ProtocolType</param>
        /// <param name="y">A ProtocolType</param>
        /// <returns>Zero if one or both protocols are null.
        /// Zero if neither protocol has an order.
        /// 1 (one) if only the first protocol has no order.
        /// Minus 1 (-1) if the second protocol has no order.
        /// Else the integer result of the first protocol compared to the second</returns>
        public int Compare(ProtocolType x, ProtocolType y)
        {
            if (x == null || y == null)
            {
                return 0;
            }

            var xOrder = (OrderAttribute)Attribute.GetCustomAttribute(x.GetType(), typeof(OrderAttribute));
            // A protocol type without an OrderAttribute sorts after the other protocol. This is
            // checked before looking at y's order below; two unordered types compare as equal.
            if (xOrder == null)
            {
                return Attribute.GetCustomAttribute(y.GetType(), typeof(OrderAttribute)) == null ? 0 : 1;
            }

            var yOrder = (OrderAttribute)Attribute.GetCustomAttribute(y.GetType(), typeof(OrderAttribute));
            if (yOrder == null)
            {
                return -1;
            }

            // The attribute is read from the runtime type, so a subclass needs its own
            // OrderAttribute.
            return xOrder.Order.CompareTo(yOrder.Order);
        }
    }
}
