/*
 * Maps each LinkDcnBandwidthProfile value to a fixed bandwidth figure; any value outside the four
 * listed throws ArgumentOutOfRangeException.
 */
using System;

namespace BELROBEX.NetworkConfigurator
{
    public static class LinkDcnBandwidthProfileExtensions
    {
        public static double GetBandWidth(this LinkDcnBandwidthProfile linkDcnBandwidthProfile)
        {
            switch (linkDcnBandwidthProfile)
            {
                case LinkDcnBandwidthProfile.UltraLow:
                    // Each figure is a sum of two constants; for example, Medium gives 16.0 + 4.0
                    // = 20.0.
                    return 1.0 + 0.5;

                case LinkDcnBandwidthProfile.Low:
                    return 4.0 + 1.0;

                case LinkDcnBandwidthProfile.Medium:
                    return 16.0 + 4.0;

                case LinkDcnBandwidthProfile.Normal:
                    return 32.0 + 8.0;

                default:
                    throw new ArgumentOutOfRangeException("linkDcnBandwidthProfile", linkDcnBandwidthProfile, null);
            }
        }
    }
}
