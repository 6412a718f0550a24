/*
 * Bundles what a load-scenario domain event needs: the protocol, the element, the
 * protocol-dependent elements to load, unload and modify, and the measured model. The constructor
 * fixes all of these, and only Element has a public setter. Scenario is left unset so that the
 * event's handler can assign it.
 */
using System.Collections.Generic;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.DomaineventInterfaces;
using BELROBEX.Common;
namespace BELROBEX.DomainEvents
{
    public class LoadPreScenarios : ILoadPreScenarios
    {
        public LoadPreScenarios(NCProtocol protocol, NetworkConfigurator.Interface.ILoadableElementNC element,
                              ICollection<IProtocolDependentElement> pdesToLoad,
                              ICollection<IProtocolDependentElement> pdesToUnload,
                              ICollection<PDEModificationInfo> pdesToModify,
                              IMeasuredModel  measuredModel)
        {
            this.Element = element;
            this.PdesToLoad = pdesToLoad;
            this.PdesToUnload = pdesToUnload;
            this.PdesToModify = pdesToModify;
            this.MeasuredModel = measuredModel;
            // The protocol arrives as an NCProtocol but is exposed only through the INCProtocol
            // interface.
            this.Protocol = protocol;
        }

        /// <summary>
        /// This property is typed more broadly than the constructor's ILoadableElementNC parameter,
        /// so a later assignment may store any IElementNc.
        /// </summary>
        public IElementNc Element { get; set; }

        public ICollection<IProtocolDependentElement> PdesToLoad { get; private set; }

        public ICollection<IProtocolDependentElement> PdesToUnload { get; private set; }

        public ICollection<PDEModificationInfo> PdesToModify { get; private set; }

        public IMeasuredModel MeasuredModel { get; private set; }

        /// <summary>
        /// The constructor never sets this, so it stays null until assigned.
        /// </summary>
        public Scenario Scenario { get; set; }

        public INCProtocol Protocol { get; private set; }
    }
}
