namespace BELROBEX.NetworkConfigurator.Wizard
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using Common;
    using Common.Util;
    using Interface;
    using MSTP;

    /// <summary>
    /// Gets the regions, where this device is part of.
    /// </summary>
    internal class GetRegions : MstpXtranWizardStep
    {
        /// <summary>
        /// Two regions count as the same when their names match ignoring case and their revisions
        /// are equal, so "Core"/1 and "CORE"/1 collapse into one entry while "Core"/2 stays
        /// separate.
        /// </summary>
        private readonly PredicatedEqualityComparer<MstpRegion> eq = new PredicatedEqualityComparer<MstpRegion>((x, y) => x.Name.Equals(y.Name, StringComparison.InvariantCultureIgnoreCase) && x.Revision == y.Revision);

        /// <summary>
        /// Initializes a new instance of the <see cref="GetRegions"/> class.
        /// </summary>
        /// <param name="owner">The owning NC.</param>
        public GetRegions(INetworkConfigurator owner) : base(owner)
        {
        }

        /// <summary>
        /// Handle this step using given data handler, cookie and method result.
        /// </summary>
        /// <param name="wizardDataHandler">The data handler.</param>
        /// <param name="cookie">A cookie.</param>
        /// <param name="result">The method result.</param>
        public override void HandleThisStep(MstpDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result)
        {
            // Every MSTP protocol on the device contributes its region; Distinct with the comparer
            // keeps the first of each name and revision pair in protocol list order.
            List<MstpRegion> regions = NetworkConfigurator.ProtocolList.OfType<BELROBEX.NetworkConfigurator.MSTP.MSTP>().ToList().Select(i => new MstpRegion(i.RegionName, i.RegionRevision)).Distinct(this.eq).ToList();
            wizardDataHandler.Regions = regions;
        }
    }
}
