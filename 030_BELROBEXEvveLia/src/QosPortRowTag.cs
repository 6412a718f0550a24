/*
 * Port row that holds a bounded maximum frame size next to QoS display texts read through from
 * QosData. MinMaxFrameSize and MaxMaxFrameSize set the allowed range, and changing either
 * re-clamps MaxFrameSize through its setter. That setter notifies the view and hands the row to
 * QosData.ApplyCommand. For card addresses the display name and element type are taken from the
 * element's card-port data.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Linq;
using System.Windows;
using Common=BELROBEX.Common;
using GuiRD=BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class QosPortRowTag : ElementRowTag
	{
		#region private members
        private int minMaxFrameSize;
        /// <summary>
        /// Starts at int.MaxValue, so the frame size has no upper bound until MaxMaxFrameSize is
        /// set. The lower bound starts at 0.
        /// </summary>
        private int maxMaxFrameSize = int.MaxValue;
        private int maxFrameSize;
	    #endregion
        #region properties

        public QosData QosData {get;set;}

        public string TsElementType
        {
            get;
            set;
        }

        public int MinMaxFrameSize
        {
            get { return this.minMaxFrameSize; }
            set
            {
                this.minMaxFrameSize = value;
                UpdateMaxFrameSizeProperties();
            }
        }

        public int MaxMaxFrameSize
        {
            get { return this.maxMaxFrameSize; }
            set
            {
                this.maxMaxFrameSize = value;
                UpdateMaxFrameSizeProperties();
            }
        }

        /// <summary>
        /// Writes through the MaxFrameSize setter rather than the field. A bound change therefore
        /// also raises notifications and runs ApplyCommand, even when the clamped value is the same
        /// as before.
        /// </summary>
        private void UpdateMaxFrameSizeProperties()
        {
            this.MaxFrameSize = Math.Min(Math.Max(this.MaxFrameSize, this.MinMaxFrameSize), this.MaxMaxFrameSize);
        }

        public int MaxFrameSize
        {
            get
            {
                return this.maxFrameSize;
            }
            set
            {
                // Clamps to [MinMaxFrameSize, MaxMaxFrameSize]. With 64 and 9600, 10000 becomes
                // 9600 and 20 becomes 64. The upper bound is applied last, so if the minimum
                // exceeds the maximum, the maximum wins.
                this.maxFrameSize = Math.Min(Math.Max(value, this.MinMaxFrameSize),this.MaxMaxFrameSize);
                this.OnPropertyChanged("MaxFrameSize");
                this.OnPropertyChanged("DisplayMaxFrameSize");
                // Runs after both notifications, with the row as parameter, so the command sees
                // the clamped value.
                if (this.QosData.ApplyCommand != null)
                {
                    this.QosData.ApplyCommand.Execute(this);
                }
            }
        }

        public string DisplayBandwidth
        {
            get { return this.QosData.DisplayBandwidth; }
            set
            {
            }
        }

        public string DisplayBurstSize
        {
            get { return this.QosData.DisplayBurstSize; }
            set
            {
            }
        }

        public string DisplayPeakBandwidth
        {
            get { return this.QosData.DisplayPeakBandwidth; }
            set
            {
            }
        }

        public string DisplayPeakBurstSize
        {
            get { return this.QosData.DisplayPeakBurstSize; }
            set
            {
            }
        }

        public string DisplayMaxFrameSize
        {
            get
            {
                // A hidden row shows an empty cell. A stored 0, possible only while
                // MinMaxFrameSize is 0 or less, shows "-". Any other value shows its digits.
                if (!this.QosData.IsVisible)
                {
                    return "";
                }
                
                if (maxFrameSize != 0)
                {
                    return maxFrameSize + "";
                }
                return "-";
            }
            set
            {
            }
        }

        #endregion
        #region constructors
        public QosPortRowTag(IElement element, IElement parent, QosData qosData) : base(element, parent, false, false, "", "")
        {
            this.QosData = qosData;
        }
        #endregion

        #region public methods
        #endregion

        #region private methods

        #endregion

		protected override void OnDispose()
		{
		}

        public override void UpdateElementDisplayName()
        {
            // A card-address element gets the card-port name and also sets TsElementType. Other
            // addresses fall back to the base naming and leave TsElementType unchanged.
            if (ItsElement.ElementAddress.AddressType == BELROBEX.Common.AddressType.CardAddress)
            {
                ElementDisplayName = ItsElement.GetCardPortName();
                TsElementType = ItsElement.ElementType;
                return;
            }
            base.UpdateElementDisplayName();
        }
    }
}
