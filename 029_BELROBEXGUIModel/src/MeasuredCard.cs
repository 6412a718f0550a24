/*
 * Serves as the abstract base for card elements in the network-monitor view. The constructor
 * starts a card as unconfigured and served by the network-monitor NDAC server. Each virtual
 * PropertyIdentifier returns null here, so a subclass overrides only the identifiers its card type
 * supports. Disposal clears element properties once, and equality depends only on the element
 * address. A nested property class sets the GUI behaviour of the alarm-state integer.
 */
using BELROBEX.NetworkConfigurator.BunkerHill;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using System.Runtime.InteropServices;
using System.Runtime.Remoting.Messaging;

namespace BELROBEX.GUIModel
{
    [Guid("51E139E3-0367-4D90-A54D-A905D6275D7E")]
    public abstract class MeasuredCard : NetworkElementGui
    {
        /// <summary>
        /// Defaults to true and is changed only through the constructor argument; there is no
        /// setter.
        /// </summary>
        private bool hasFirmWareOnBoard = true;

        public bool HasFirmWareOnBoard
        {
            get { return hasFirmWareOnBoard; }
        }

        /// <summary>
        /// Null means this card type supplies no such property; the same holds for every identifier
        /// below unless overridden.
        /// </summary>
        public virtual PropertyIdentifier PropertyIdentifierCurrentVersion
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierAcceptTime
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierPldVersion
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierDiCardName
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierIfcMgrDetectedCardType
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierSpareVersion
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierHardwareEdition
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierVersionState
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierAutoFallback
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierUpgradeStatus
        {
            get { return null; }
        }
      
        public virtual PropertyIdentifier PropertyIdentifierUpgradeProgress
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierUpgradeVersion
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierBootLoaderVersion
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierConfigurationAction
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierNmsCommand
        {
            get { return null; }
        }

        public virtual PropertyIdentifier PropertyIdentifierVoltageMonitorSettingsVersion
        {
            get { return null; }
        }

        /// <summary>
        /// hasFirmWareOnBoard is optional, so callers that omit it get a card treated as carrying
        /// firmware.
        /// </summary>
        protected MeasuredCard(NetworkElementData networkElementData, INetworkElement parent, bool hasFirmWareOnBoard = true)
            : base(networkElementData, parent)
        {
            this.hasFirmWareOnBoard = hasFirmWareOnBoard;

            // Becomes null when parent isn't an IModelElement.
            ElementParent = parent as IModelElement;
            ElementType = networkElementData.Type;
            IsConfigured = false;
            NdacServerId = EnumNdacServerId.eNdacNetworkMonitor;
        }

        /// <summary>
        /// The IsDisposed guard turns repeated calls into no-ops. Properties are cleared only on
        /// the explicit-dispose path, not when disposing is false.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    ClearElementProperties();                              
                }
                IsDisposed = true;
            }
        }

        /// <summary>
        /// Compares against any NetworkElementGui, so a card equals any element with the same
        /// address. GetHashCode uses the same address to stay consistent.
        /// </summary>
        public override bool Equals(object obj)
        {
            var ne = obj as NetworkElementGui;
            return ne != null && ElementAddress.Equals(ne.ElementAddress);
        }
        public override int GetHashCode()
        {
            return ElementAddress.GetHashCode();
        }

        /// <summary>
        /// Marks the property as a state change and registers one behaviour for an integer value.
        /// </summary>
        public class GuiAlarmStateProperty : PropertyImplementationGUI<int>
        {
            public override void LoadPropertyBehaviours()
            {
                StateChangeProperty = true;

                var p = new GuiPropertyBehaviour(default(IPropertyImplementationGUI.EGuiType),
                    default(IPropertyImplementationGUI.EGuiType), false, true, true, EmType.eint,
                    default(EIndicatorStatus), EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(p);
            }
        }
    }
}
