using BELROBEX.Common.Model;

namespace BELROBEX.GUIModel
{
    using Common;
    using BELROBEX.GuiRD;
    using System;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Configured node element.
    /// </summary>
    public abstract class ConfiguredNode : NetworkElementGui, IElementWithStack
    {
        /// <summary>
        /// Property that implements IElementWithStack
        /// </summary>
        public ISlotContainer SlotContainer { get; set; }

        /// <summary>
        /// Property that maps partion number to Element Manager Id
        /// </summary>
        public int EMId { get { return base.Number; } }

        /// <summary>
        /// Class constructor.
        /// </summary>
        /// <param name="networkElementData">Interface wcf network element.</param>
        /// <param name="parent">Interface model system.</param>
        public ConfiguredNode(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            // The parent is kept as IModelElement; it becomes null when the parent does not
            // implement that interface.
            ElementParent = parent as IModelElement;
            ElementType = networkElementData.Type;
            NdacServerId = EnumNdacServerId.Core;

            // SetExtraContent runs after ElementType is set, so overrides can rely on it.
            SetExtraContent();
        }
        /// <summary>
        /// Describes the node.
        /// </summary>
        public virtual int NodeNumber
        {
            get
            {
                // The node number is the address Id, while EMId comes from base.Number, so these
                // two identifiers can differ.
                return ElementAddress.Id;
            }
        }

        /// <summary>
        /// Describes the node.
        /// </summary>
        public virtual string NodeNumberString
        {
            get
            {
                return ElementAddress.Id.ToString();
            }
        }

        /// <summary>
        /// Get used ports by services or channels of this node
        /// </summary>
        /// <returns>List of ports (poart).</returns>
        public List<IModelElement> GetUsedPorts()
        {
            var rs = MethodResult.OK;
            var returnList = new List<IModelElement>();

            foreach (var element in GetListChildren(ref rs))
            {
                if (element.ElementAddress.AddressType == AddressType.PortAddress)
                {
                    // A port counts as used when it belongs to either a service or a connection.
                    if (((Port)element).Service_parent != null || ((Port)element).Connection_parent != null)
                    {
                        returnList.Add(element as IModelElement);
                    }
                }
            }

            return returnList;
        }


        /// <summary>
        /// Get all Link Aggregation Ports in this Node
        /// </summary>
        /// <returns>List of Link Aggregation ports (poart) in this node.</returns>
        public List<IModelElement> GetLags()
        {
            var rs = MethodResult.OK;
            var returnList = new List<IModelElement>();

            foreach (var element in GetListChildren(ref rs))
            {
                // The cast assumes that every child with a Port address type is a Port.
                if (element.ElementAddress.AddressType == AddressType.PortAddress)
                    if ((element as Port).IsLag)
                        returnList.Add(element as IModelElement);
            }

            return returnList;
        }


        /// <summary>
        /// Gets List of configured slots where L3 Cards are configured in this node
        /// </summary>
        /// <returns>List of L3 Card Slots</returns>
        public override List<string> GetL3CardSlots()
        {
            List<string> slotList = new List<string>();
            var cards = GetAllChildsOfType(AddressType.CardAddress);
            foreach (var card in cards)
            {
                ConfiguredCard modelCard = card as ConfiguredCard;
                if (modelCard != null)
                {
                    // Only cards that use a double slot for this node's ElementType are listed, by
                    // their address name.
                    if (modelCard.CardImplementationCommon.UsesDoubleSlot(this.ElementType))
                    {
                        slotList.Add((modelCard as ConfiguredCard).ElementAddress.Name);
                    }
                }
            }

            return slotList;
        }

        /// <summary>
        /// Gets List of configured L3 cards in this node
        /// </summary>
        /// <returns>List of L3 Cards</returns>
        public override List<IElement> GetL3Cards()
        {
            List<IElement> cardList = new List<IElement>();
            var cards = GetAllChildsOfType(AddressType.CardAddress);
            foreach (var card in cards)
            {
                // Cards are chosen here by ISwitchCard, not by the double slot check in
                // GetL3CardSlots, so the two lists can differ.
                if (card is ISwitchCard)
                {
                    cardList.Add(card);
                }
            }

            return cardList;
        }

        /// <summary>
        /// Function to enable/disable a device and its child
        /// </summary>
        /// <param name="enable">True to enable, False to disable.</param>
        public void EnableDisableNode(bool enable)
        {
            // Children are changed only when disabling; enabling the node leaves the children as
            // they are.
            if (enable == false)
                DisableEnableChilds(enable);

            // ModelNotifier must be a ViewModelUpdater, or the next line throws a
            // NullReferenceException.
            ElementEnabled = enable;

            (ModelNotifier as ViewModelUpdater).ElementUpdated(this);
        }


        /// <summary>
        /// Function to enable/disable child elements of this device
        /// </summary>
        /// <param name="enable">True to enable, False to disable.</param>
        public void DisableEnableChilds(bool enable)
        {
            var rs = MethodResult.OK;

            var tmpChilds = GetListChildren(ref rs);

            // This sets ElementEnabled only; it does not notify the view model.
            foreach (var attribute in tmpChilds)
            {
                attribute.ElementEnabled = enable;
            }
        }


        /// <summary>
        /// This function removes the children of this node.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // call remove children
                    MethodResult result = MethodResult.OK;
                    // The children are removed before the properties are cleared, and IsDisposed
                    // guards against a second disposal.
                    RemoveAllChildren(ref result);

                    ClearElementProperties();
                }
                IsDisposed = true;
            }
        }



        /// <summary>
        /// The tooltip falls back to ElementId when NodeNumberString is null, and leaves out the
        /// number line when it is blank.
        /// </summary>
        public override string GetToolTipText()
        {
            string nodeNumber = this.NodeNumberString;
            if (nodeNumber == null)
            {
                nodeNumber = this.ElementId.ToString();
            }
            string tmpNodeId = nodeNumber;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(GuiTranslation.Translate("Name") + ": " + this.ElementAddress.Name);
            if (!string.IsNullOrWhiteSpace(tmpNodeId))
            {
                sb.AppendLine(GuiTranslation.Translate("NodeNumber") + ": " + tmpNodeId);
            }
            return sb.ToString();
        }


        public class GuiAlarmStateProperty : PropertyImplementationGUI<int>
        {
            public override void LoadPropertyBehaviours()
            {
                // Marking this as a state change property sets it apart from
                // GuiMelremexConfigRestoreStatus, which does not set the flag.
                StateChangeProperty = true;
                GuiPropertyBehaviour textblock = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
                    IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.eint,
                    EIndicatorStatus.eIndicatorOn, EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(textblock);

            }
        }

        public class GuiRecoveryStateProperty : PropertyImplementationGUI<int>
        {
            public override void LoadPropertyBehaviours()
            {
                StateChangeProperty = true;
                GuiPropertyBehaviour textblock = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
                    IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.eint,
                    EIndicatorStatus.eIndicatorOn, EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(textblock);

            }
        }

        public class GuiMelremexConfigRestoreStatus : PropertyImplementationGUI<int>
        {
            public override void LoadPropertyBehaviours()
            {
                GuiPropertyBehaviour textblock = new GuiPropertyBehaviour(IPropertyImplementationGUI.EGuiType.TextBox,
                    IPropertyImplementationGUI.EGuiType.TextBox, false, true, true, EmType.eint,
                    EIndicatorStatus.eIndicatorOn, EmPropertyType, null, true, false, 80);
                PropertyBehaviours.Add(textblock);

            }
        }

    }
}
