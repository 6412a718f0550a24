/*
 * Models the RGERP ring protection protocol on top of RingProtectionBase, typed to RGERP nodes and
 * external devices. Every constructor path registers one integer ring id property, which RingId
 * then reads and writes by the name "RingIdProperty". Load, modify, PDE-modification and unload
 * scenarios are built by the element itself once it is cast to IRGERPLoadableElementNC; a helper
 * is prepared first where one is needed. Enabling enforces a per-node instance limit read from
 * application settings, and monitoring collects ring-id-specific properties from every involved
 * external device.
 */
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Protocol;
using BELROBEX.NetworkConfigurator.Service;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Wizard;

namespace BELROBEX.NetworkConfigurator.MRP
{
    public class RGERP :
        RingProtectionBase<IRGERPNode, IRGERPExternalDevice>
    {
        #region Constructors

        /// <summary>
        /// Forwards to the next constructor with ProtocolTypeName, so the ring id property is
        /// registered there.
        /// </summary>
        public RGERP(INetworkElementContainer owner, IVlanService service, string name,
            ref MethodResult result)
            : this(owner, service, name, ProtocolTypeName, ref result) { }

        public RGERP(INetworkElementContainer owner, IVlanService service, string name,
            string protocolTypeName, ref MethodResult result)
            : base(owner, service, name, protocolTypeName, ref result)
        {
            // Registers the ring id property that RingId later looks up by the string
            // "RingIdProperty"; a constructor that skips this leaves RingId with nothing to read
            // or write.
            AddProperty(new GenericNCProperty<int>(this, new RingIdProperty(), false));
        }

        /// <summary>
        ///     Used when loading mrp protocol(s) from the database. Type less
        ///     definition is not necessary anymore since loaded elements have
        ///     non null parent.
        /// </summary>
        /// <param name="owner">protocol's parent</param>
        /// <param name="databaseId">protocol's db identifier</param>
        public RGERP(INetworkElementContainer owner, int databaseId)
            : base(owner, databaseId)
        {
            // Loaded instances need the same property registration as newly created ones.
            AddProperty(new GenericNCProperty<int>(this, new RingIdProperty(), false));
        }

        /// <summary>
        /// Forwards to the next constructor with ProtocolTypeName, so the property is registered
        /// once.
        /// </summary>
        public RGERP(INetworkElementContainer owner, string name, System.Guid guid)
            : this(owner, name, ProtocolTypeName, guid)
        { }

        public RGERP(INetworkElementContainer owner, string name,
            string protocolTypeName, System.Guid guid)
            : base(owner, name, protocolTypeName, guid)
        {
            AddProperty(new GenericNCProperty<int>(this, new RingIdProperty(), false));
        }

        #endregion

        #region Overrides

        protected override int MaxAllowedProtocols
        {
            get
            {
                // Read from application settings on every access, so a changed setting takes
                // effect at the next EnableProtocol check.
                return NetworkConfigurator.NC.AppSettings.GetSetting<int>("MaxRGERPInstancesPerNode");
            }
        }

        public static string ProtocolTypeName => "RGERP";

        #endregion

        #region Properties

        /// <summary>
        /// RGERP ring Id
        /// </summary>
        public int RingId
        {
            get
            {
                // The result stays local and is not inspected, so callers receive only the
                // returned value.
                MethodResult result = MethodResult.OK;
                return GetPropertyValue<int>("RingIdProperty", ref result);
            }

            set
            {
                MethodResult result = MethodResult.OK;
                SetPropertyValue("RingIdProperty", value, ref result);
            }
        }

        #endregion

        /// <summary>
        /// The base class must accept the port first; on rejection nothing is added and false is
        /// returned.
        /// </summary>
        public override bool InsertPort(INCPort port)
        {
            if (!base.InsertPort(port))
                return false;

            MethodResult result = new MethodResult();
            // Only a port whose load owner is a card implementing IRGERPLoadableElementNC adds
            // that card to the protocol; the add result is not checked and true is still returned.
            var owner = port.LoadOwner as ICard;
            if (owner is IRGERPLoadableElementNC)
                AddElementToProtocol(owner, ref result);

            return true;
        }

        public override Scenario GetLoadNCElementScenarios(ILoadableElementNC element)
        {
            // Returns null for elements that are not RGERP-loadable.
            return ((element as IRGERPLoadableElementNC)?.GetLoadNCElementScenarios(this));
        }

        public override Scenario GetModifyNCElementScenarios(ILoadableElementNC element,
            System.Collections.Generic.ICollection<string> changedProperties, IMeasuredModel measuredModel)
        {
            return ((element as IRGERPLoadableElementNC)?.GetModifyNCElementScenarios(this, changedProperties, measuredModel));
        }

        public override Scenario GetPDEModificationScenarios(ILoadableElementNC element,
            ICollection<IProtocolDependentElement> pdesToLoad,
            ICollection<IProtocolDependentElement> pdesToUnload,
            ICollection<PDEModificationInfo> pdesToModify,
            IMeasuredModel measuredModel)
        {
            // May be null, yet the load helper is still built and prepared; the null-conditional
            // call then yields a null scenario.
            var loadableElement = (element as IRGERPLoadableElementNC);

            var loadHelper = new RGERPLoadHelper(this, loadableElement,
                pdesToLoad, pdesToUnload, pdesToModify, measuredModel);

            loadHelper.PerformPreparations();

            return loadableElement?.GetPDEModificationScenarios(loadHelper);
        }


        protected internal override Scenario GetUnloadNCElementScenarios(ILoadableElementNC element,
            IMeasuredModel measuredModel, INetworkConfigurator nc)
        {
            var loadableElement = (element as IRGERPLoadableElementNC);

            // Unload preparations run before the null check, so they happen even for elements that
            // produce no scenario.
            var unloadHelper = new RGERPUnloadHelper(nc, this, Owner, measuredModel);
            unloadHelper.DoUnloadPreparations();

            if (loadableElement == null)
                return null;

            return loadableElement.GetUnloadNCElementScenarios(unloadHelper);
        }

        protected internal override void EnableProtocol(ref MethodResult result)
        {
            // The instance limit is checked only outside the measured model.
            if (MeasuredModel == false)
            {
                // A node is flagged when the number of other enabled RGERP instances with a port
                // on it reaches the limit; e.g. with a limit of 2 and two other rings already on
                // node N, the count is 2 >= 2 and N is reported.
                List<INode> involvedNodes = (from p in InsertedPorts select p.Node)
                                            .Where(n => n.GetEnabledProtocols<RGERP>()
                                            .Count(p => p != this && (from o in p.InsertedPorts select o.Node).Contains(n)) >= MaxAllowedProtocols).ToList();

                if (involvedNodes.Count > 0)
                {
                    string nodes = string.Join(", ", involvedNodes.Select(n => n.Address));
                    result.AddErrorCode(new NCMethodResult(NCErrorCode.maximumAllowedRingProtectionProtocolsExceeded, ProtocolType, MaxAllowedProtocols, nodes));
                    // Returning here skips base.EnableProtocol, so the protocol is not enabled
                    // when any node is over the limit.
                    return;
                }
            }

            base.EnableProtocol(ref result);
        }

        #region Monitoring & Visualization

        //Function which creates the monitoring data and fills it with the involved devices
        public override MonitoringData GetMonitoringProperties(ref MethodResult result)
        {
            // The handler writes into monitoringData, which is what gets returned; the handler
            // itself is discarded.
            RGERPMonitoringData monitoringData = new RGERPMonitoringData();
            RGERPMonitoringDataHandler infoHandler = new RGERPMonitoringDataHandler(monitoringData);

            infoHandler.SetProtocolData(new RGERPProtocolData(this.Address));

            foreach (IRGERPExternalDevice node in (GetInvolvedExternalDevices(InsertedPorts)))
            {
                // Each device is asked for the property identifiers tied to this ring's RingId.
                List<FullPropertyIdentifier> propertyIdentifiers = node.GetProperties(RingId);
                infoHandler.AddInvolvedNode(node.Address, propertyIdentifiers);
            }

            return monitoringData;
        }

        #endregion
    }

    /// <summary>
    /// RingId property definition, NCProperty implementation for RGERP
    /// </summary>
    internal class RingIdProperty : NCPropertyImplementation<int>
    {
		#region Constructors

        /// <summary>
        /// Has no state of its own; the integer value behaviour comes from
        /// NCPropertyImplementation&lt;int&gt;.
        /// </summary>
        public RingIdProperty() { }

		#endregion
    }
}
