/*
 * Extends the link row with the addresses of the two configured ports that a ConfiguredLink joins,
 * and each address raises a change notification when set.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator;

namespace BELROBEX.EvveLia
{
    public class OverviewLinkRowTag : LinkRowTag
    {
        #region Fields

        private string firstEndPoint;
        private string secondEndPoint;
        #endregion

        #region Properties
        public string FirstEndPoint
        {
            get { return this.firstEndPoint; }
            set
            {
                this.firstEndPoint = value;
                this.OnPropertyChanged("FirstEndPoint");
            }
        }

        public string SecondEndPoint
        {
            get { return this.secondEndPoint; }
            set
            {
                this.secondEndPoint = value;
                this.OnPropertyChanged("SecondEndPoint");
            }
        }

        #endregion

        #region Constructor 

        public OverviewLinkRowTag(IElement itsElement) : base(itsElement, null)
        {
            // The base constructor has already run, so LinkName and LinkType are set before the
            // endpoints are looked up here.
            ConfiguredLink configuredLink = itsElement as ConfiguredLink;

            if (configuredLink != null)
            {
                Port port = Statics.ItsIModel.ModelGetConfiguredElement<Port>((configuredLink.ElementAddress as LinkAddress).FirstEndPoint);
                // A port missing from the model leaves its endpoint null rather than falling back
                // to the link address text.
                if(port != null)
                {
                    this.FirstEndPoint = port.ElementAddress.ToString();
                }
                // Each endpoint is looked up on its own, so one can be filled while the other
                // stays null.
                Port port2 = Statics.ItsIModel.ModelGetConfiguredElement<Port>((configuredLink.ElementAddress as LinkAddress).SecondEndPoint);
                if(port2 != null)
                {
                    this.SecondEndPoint = port2.ElementAddress.ToString();
                }
            }
        }


        #endregion
    }
}
