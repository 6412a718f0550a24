/*
 * Element tag that switches between a default node style and a detail node-and-port style;
 * tooltips show only while the detail style is off. GetCopy keeps both styles and names the copy
 * by the element address, but DetailStyleActive starts false on the copy.
 */
using yWorks.yFiles.UI.Drawing;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class TwoStylesTag : DefaultElementTag
    {
        public override bool ShowToolTip
        {
            get
            {
                return !DetailStyleActive;
            }
        }

        public bool DetailStyleActive { get; set; }

        public IDetailNodePortStyle DetailStyle { get; set; }

        public override DefaultElementTag GetCopy(IElement element)
        {
            return new TwoStylesTag(DefaultNodeStyle, DetailStyle)
            {
                ItsElement = element,
                ItsName = element.ElementAddress.ToString()
            };
        }

        /// <summary>
        /// This constructor leaves DetailStyle null.
        /// </summary>
        public TwoStylesTag(ImageNodeStyle nodeStyle) : base(nodeStyle)
        {
        }

        public TwoStylesTag(IDefaultNodeStyle nodeStyle, IDetailNodePortStyle detailNodePortStyle) : base(nodeStyle)
        {
            DetailStyle = detailNodePortStyle;
        }
    }
}
