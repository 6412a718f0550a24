/*
 * Port row holding three editable voice QoS numbers: the voice channel count, additional user
 * bandwidth and additional burst size. Each property setter notifies and passes the row to
 * ApplyCommand, while the constructors write the fields directly and so apply nothing. For card
 * addresses the row takes the card-port name and records the element type.
 */
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Windows;
using System.Windows.Input;
using Common=BELROBEX.Common;
using GuiRD=BELROBEX.GuiRD;


namespace BELROBEX.EvveLia
{
    public class VoiceServiceQosPortRowTag : ElementRowTag
	{
        #region private members

        /// <summary>
        /// Defaults to false and is only exposed for binding; no property in this class is blanked
        /// by it.
        /// </summary>
        private bool isVisible;

        private int voiceChannels;
        private int additionalUserBandwidth;
        private int additionalUserBurstSizeBandwidth;
	    #endregion
	    #region properties
        public string TsElementType { get; set; }

        public ICommand ApplyCommand
        {
            get;
            set;
        }

        public bool IsVisible
        {
            get { return this.isVisible; }
            set { this.isVisible = value;
                this.OnPropertyChanged("IsVisible");
            }
        }

        public int VoiceChannels
        {
            get { return this.voiceChannels; }
            set
            {
                // No equality check, so assigning the current value again still notifies and runs
                // ApplyCommand. The same holds for the two bandwidth setters below.
                this.voiceChannels = value;
                this.OnPropertyChanged("VoiceChannels");
                if (ApplyCommand != null)
                {
                    ApplyCommand.Execute(this);
                }
            }
        }

        public int AdditionalUserBandwidth
        {
            get { return this.additionalUserBandwidth; }
            set
            {
                this.additionalUserBandwidth = value;
                this.OnPropertyChanged("AdditionalUserBandwidth");
                if (ApplyCommand != null)
                {
                    ApplyCommand.Execute(this);
                }
            }
        }

        public int AdditionalUserBurstSizeBandwidth
        {
            get { return this.additionalUserBurstSizeBandwidth; }
            set
            {
                this.additionalUserBurstSizeBandwidth = value;
                this.OnPropertyChanged("AdditionalUserBurstSizeBandwidth");
                if (ApplyCommand != null)
                {
                    ApplyCommand.Execute(this);
                }
            }
        }
	    #endregion
	    #region constructors
		public VoiceServiceQosPortRowTag(BELROBEX.GuiRD.IElement element, BELROBEX.GuiRD.IElement parent) : base(element, parent, false, false, "", "")
		{
		}

        /// <summary>
        /// Fields are written directly, so no notification is raised, and ApplyCommand, still unset
        /// here, is not used. The other constructor leaves all three values at 0.
        /// </summary>
        public VoiceServiceQosPortRowTag(
            BELROBEX.GuiRD.IElement element, 
            BELROBEX.GuiRD.IElement parent,
            int voiceChannels,
            int additionalUserBandwidth,
            int additionalUserBurstSizeBandwidth)
            : base(element, parent, false, false, "", "")
        {
            this.voiceChannels = voiceChannels;
            this.additionalUserBandwidth = additionalUserBandwidth;
            this.additionalUserBurstSizeBandwidth = additionalUserBurstSizeBandwidth;
        }
        #endregion

        protected override void OnDispose()
		{
		}

        public override void UpdateElementDisplayName()
        {
            // A card-address element gets the card-port name and sets TsElementType. Otherwise the
            // base naming runs and TsElementType keeps its previous value.
            if (ItsElement.ElementAddress.AddressType == Common.AddressType.CardAddress)
            {
                ElementDisplayName = ItsElement.GetCardPortName();
                TsElementType = ItsElement.ElementType;
                return;
            }
            base.UpdateElementDisplayName();
        }
    }
}
