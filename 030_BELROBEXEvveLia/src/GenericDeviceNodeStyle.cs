/*
 * Device node style sized 90 by 20, whose corner radius min(45, 10) = 10 equals half the height
 * and rounds both ends fully.
 */
using System;
using yWorks.Canvas.Geometry.Structs;

namespace BELROBEX.EvveLia
{
    public class GenericDeviceNodeStyle : BaseNodeStyle
    {
        #region private ReadOnly fields
        private static readonly SizeD nodeSize = new SizeD { Height = 20, Width = 90 };
        #endregion

        #region Base Node style Overrides
        public override SizeD NodeSize { get { return nodeSize; } }
        public override double BaseRadius { get { return Math.Min(nodeSize.Width * .5, nodeSize.Height * .5); } }
        #endregion
    }
}
