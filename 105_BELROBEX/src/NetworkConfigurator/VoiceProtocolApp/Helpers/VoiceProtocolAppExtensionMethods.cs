using System.Collections.Generic;
using System.Linq;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.VoiceService;
using BELROBEX.NetworkConfigurator.VoiceServiceWizard;

namespace BELROBEX.NetworkConfigurator.VoiceProtocolApp.Helpers
{
    /// <summary>
    /// Provides extension methods for the IVoiceProtocolApp.
    /// </summary>
    public static class VoiceProtocolAppExtensionMethods
    {
        /// <summary>
        /// Creates a grouped collection of<see cref="IVoiceServiceFxsCard"/> by all ports in the <see cref="IVoiceProtocolApp.PortList"/> of the specified <see cref="INode"/>.
        /// </summary>
        /// <param name="app">
        /// The <see cref="IVoiceProtocolApp"/>.
        /// </param>
        /// <param name="node">
        /// The <see cref="INode"/> to get the FXS cards and its ports.
        /// </param>
        /// <returns>
        /// A collection of <see cref="INCVoiceServiceFxsPort"/> grouped by their <see cref="IVoiceServiceFxsCard"/>.
        /// </returns>
        public static IEnumerable<IGrouping<IVoiceServiceFxsCard, INCVoiceServiceFxsPort>> GetMyFxsCards(this IVoiceProtocolApp app, INode node)
        {
            // Ports whose Card is not an IVoiceServiceFxsCard are not dropped; they all land in
            // one group whose key is null, so callers must handle a null key.
            return
                app.PortList
                   .Where(p => p.Node == node)
                   .GroupBy(p => p.Card as IVoiceServiceFxsCard);
        }

        /// <summary>
        /// Filters the castable <see cref="INCVoiceServiceFxsPort"/> of the specified <see cref="INode"/> from the collection of <see cref="IProtocolDependentElement"/>.
        /// </summary>
        /// <param name="pdes">
        /// The collection of <see cref="IProtocolDependentElement"/> to be filtered.
        /// </param>
        /// <param name="node">
        /// The <see cref="INode"/> of the <see cref="INCVoiceServiceFxsPort"/> that should allowed to pass the filter.
        /// </param>
        /// <returns>
        /// A collection of <see cref="IProtocolDependentElement"/> without the <see cref="IProtocolDependentElement"/> that belongs to another <see cref="INode"/> or are no FXS ports.
        /// </returns>
        public static IEnumerable<IProtocolDependentElement> FilterMyFxsPorts(this ICollection<IProtocolDependentElement> pdes, INode node)
        {
            // The null-conditional yields null for non-FXS elements, and null never equals a real
            // node, so those elements are excluded. If node itself is null, FXS ports without a
            // node would pass.
            return pdes.Where(pde => (pde.NcElement as INCVoiceServiceFxsPort)?.Node == node);
        }

        /// <summary>
        /// Filters the castable <see cref="INCVoiceServiceFxsPort"/> of the specified <see cref="INode"/> from the collection of <see cref="PDEModificationInfo"/>.
        /// </summary>
        /// <param name="pdes">
        /// The collection of <see cref="PDEModificationInfo"/> to be filtered.
        /// </param>
        /// <param name="node">
        /// The <see cref="INode"/> of the <see cref="INCVoiceServiceFxsPort"/> that should allowed to pass the filter.
        /// </param>
        /// <returns>
        /// A collection of <see cref="PDEModificationInfo"/> without the <see cref="PDEModificationInfo"/> that belongs to another <see cref="INode"/> or are no FXS ports.
        /// </returns>
        public static IEnumerable<PDEModificationInfo> FilterMyFxsPorts(this ICollection<PDEModificationInfo> pdes, INode node)
        {
            // Same rule as the PDE overload, applied to the expected PDE of each modification;
            // ExpectedPDE must not be null.
            return
                pdes.Where(pde => (pde.ExpectedPDE.NcElement as INCVoiceServiceFxsPort)?.Node == node);
        }

        /// <summary>
        /// Filters the castable <see cref="IVoiceServiceFxsCard"/> of the specified <see cref="INode"/> from the collection of <see cref="PDEModificationInfo"/>.
        /// </summary>
        /// <param name="pdes">
        /// The collection of <see cref="PDEModificationInfo"/> to be filtered.
        /// </param>
        /// <param name="node">
        /// The <see cref="INode"/> of the <see cref="IVoiceServiceFxsCard"/> that should allowed to pass the filter.
        /// </param>
        /// <returns>
        /// A collection of <see cref="PDEModificationInfo"/> without the <see cref="PDEModificationInfo"/> that belongs to another <see cref="INode"/> or are no FXS cards.
        /// </returns>
        public static IEnumerable<PDEModificationInfo> FilterMyFxsCards(this ICollection<PDEModificationInfo> pdes, INode node)
        {
            // Only card elements pass here, so FXS ports of the same node are filtered out of the
            // result.
            return
                pdes.Where(pde => (pde.ExpectedPDE.NcElement as IVoiceServiceFxsCard)?.Node == node);
        }
    }
}
