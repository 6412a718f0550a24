/*
 * Wraps a row's element together with a bandwidth profile and exposes that profile's Cir and Cbs
 * values as read-only doubles for the bandwidth selection page.
 */
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Service;

namespace BELROBEX.EvveLia
{
    public class BandwidthProfileRowTag : ElementRowTag
    {
        #region Fields

        private BandwidthProfile bwProfile;

        #endregion Fields

        #region Properties

        public double BandwidthInBeSelectionPage
        {
            // The value is read from the constructor's profile on every get; if that profile was
            // null, reading this throws.
            get { return bwProfile.Cir; }
        }

        public double BurstsizeInBeSelectionPage
        {
            get { return bwProfile.Cbs; }
        }

        #endregion Properties

        #region Constructors

        /// <summary>
        /// base constructor with an element as input
        /// </summary>
        /// <param name="element"></param>
        public BandwidthProfileRowTag(IElement element, BandwidthProfile bwProfile)
            : base(element)
        {
            this.bwProfile = bwProfile;
        }

        #endregion Constructors
    }
}
