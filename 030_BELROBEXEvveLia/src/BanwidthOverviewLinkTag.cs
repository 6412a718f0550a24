/*
 * Colours an overview link by its bandwidth, using three thresholds set through
 * SetBandwidthLevels. SetBandwidth stores the value, picks a brush, flags the element for
 * re-rendering and shows the label. DisableEdge swaps in the disabled brush. Two status methods
 * combine connection-info states. Tags compare equal when their elements share an address. Levels
 * start at zero, so they must be set before SetBandwidth for the colours to mean anything.
 */
using System.Windows.Controls;
using System.Windows.Media;
using BELROBEX.GuiRD;
using yWorks.yFiles.UI.Drawing;

namespace BELROBEX.EvveLia
{
    public class BanwidthOverviewLinkTag : NetworkLinkTag
    {
        double green;
        double orange;
        double red;

        public double Bandwidth { get; private set; }

        public Brush EdgeBrush { get; private set; }

        public bool ClickEnabled { get; set; }

        public bool LabelSelected { get; set; }

        public override bool ShowToolTip
        {
            get
            {
                return false;
            }
        }

        public BanwidthOverviewLinkTag(IEdgeStyle edgeStyle) : base(edgeStyle, EnumEdgeStatus.eDisabled)
        {
            // SetBandwidth(0) runs after DisableEdge, so a new tag ends with the green brush and a
            // visible label, while EdgeStatus is put back to disabled.
            Bandwidth = 0;
            DisableEdge();
            SetBandwidth(Bandwidth);
            EdgeStatus = EnumEdgeStatus.eDisabled;
        }

        public override DefaultLinkTag GetCopy(IElement element)
        {
            // The copy keeps only the link style; bandwidth and the three levels start fresh at
            // zero on it.
            return new BanwidthOverviewLinkTag(DefaultLinkStyle)
            {
                ItsElement = element
            };
        }

        public void SetBandwidthLevels(double green, double orange, double red)
        {
            this.green = green;
            this.orange = orange;
            this.red = red;
        }

        /// <summary>
        /// Stores the value and picks a colour. With levels 10, 50 and 80, bandwidth 60 fails the
        /// 10 and 50 tests and passes 80, so the brush is red; 90 gives dark red.
        /// </summary>
        public void SetBandwidth(double bandwidth)
        {
            ReRenderElement = true;
            // Values between 0 and 1 are stored as 1, so any nonzero load keeps a visible value,
            // while 0 stays 0.
            if (bandwidth != 0 && bandwidth < 1)
            {
                Bandwidth = 1;
            }
            else
            {
                Bandwidth = bandwidth;
            }

            // The colour is chosen from the argument, not the clamped value, so 0.4 is still
            // tested as 0.4. Zero is always green, even when the levels are zero.
            if (bandwidth == 0 || bandwidth < green)
            {
                EdgeBrush = Brushes.Green;
            }
            else if (bandwidth < orange)
            {
                EdgeBrush = Brushes.Orange;
            }
            else if (bandwidth < red)
            {
                EdgeBrush = Brushes.Red;
            }
            else
            {
                EdgeBrush = Brushes.DarkRed;
            }
            LabelVisible = true;
        }

        /// <summary>
        /// Reapplies the stored bandwidth, e.g. after new levels have been set.
        /// </summary>
        public void SetBandwidth()
        {
            SetBandwidth(Bandwidth);
        }

        public override void DisableEdge()
        {
            base.DisableEdge();
            EdgeBrush = MyBrushes.DisabledEdgeBrush();
            EdgeStatus = EnumEdgeStatus.eDisabled;
        }
        
        /// <summary>
        /// Disabled becomes sub-ring or connection info, connection info stays as it is, red
        /// connection info becomes the combined X state, and any other status is left unchanged.
        /// </summary>
        protected override void SetEdgeStatusAddConnectionInfo(bool asSubRing)
        {
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eDisabled:
                    if (asSubRing)
                    {
                        EdgeStatus = EnumEdgeStatus.esubRingbrush;
                    }
                    else
                    {
                        EdgeStatus = EnumEdgeStatus.eConnectionInfo;
                    }
                    break;
                case EnumEdgeStatus.eConnectionInfo:
                    EdgeStatus = EnumEdgeStatus.eConnectionInfo;
                    break;
                case EnumEdgeStatus.eRedConnectionInfo:
                    EdgeStatus = EnumEdgeStatus.eXConnectionInfo;
                    break;
            }
        }

        /// <summary>
        /// Disabled becomes red connection info; connection info or red connection info becomes the
        /// combined X state; other statuses stay unchanged.
        /// </summary>
        protected override void SetEdgeStatusAddRedConnectionInfo()
        {
            switch (EdgeStatus)
            {
                case EnumEdgeStatus.eDisabled:
                    EdgeStatus = EnumEdgeStatus.eRedConnectionInfo;
                    break;
                case EnumEdgeStatus.eConnectionInfo:
                case EnumEdgeStatus.eRedConnectionInfo:
                    EdgeStatus = EnumEdgeStatus.eXConnectionInfo;
                    break;
            }
        }

        public override bool Equals(object obj)
        {
            var other = obj as BanwidthOverviewLinkTag;
            if (other == null)
            {
                return false;
            }
            // Both tags must have ItsElement set, because the address is read from each without a
            // null check.
            return ItsElement.ElementAddress.Equals(other.ItsElement.ElementAddress);
        }

        public override int GetHashCode()
        {
            return ItsElement.ElementAddress.GetHashCode();
        }
    }
}
