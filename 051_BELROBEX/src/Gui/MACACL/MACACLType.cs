namespace BELROBEX.Gui.MACACL
{
    using Common;
    using GuiModel.Model.HelperClasses;
    using GuiRD;
    using GUIModel;
    using System.Collections.Generic;

    /// <summary>
    ///   Element for Wizard, which means the type for an element
    /// </summary>
    [Order(Order = 410, DisplayNameKey = "MACACLType")]
    public class MACACLType : ProtocolType
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="MACACLType" /> class.   
        /// </summary>
        /// <param name="guimodel">
        ///   The gui model of xGUI.
        /// </param>
        /// <param name="elementAddress">
        ///   Address of this element.
        /// </param>
        public MACACLType(Model guimodel, Address elementAddress)
            : base(elementAddress, EnumLedStatus.Init)
        {
            // Registers the "Generic" expander group for this element type in the shared model
            // each time an instance is constructed.
            Statics.ItsIModel.AddExpanderGroup(GetType(), 0, "Generic", Model.GROUP_DEF_GENERIC_KEY, true, false, true);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Context menu for the type node: load a new element or configure one.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"), true, EnumCommand.ncLoadElement), 
                new AMenuItem(GuiTranslation.Translate("ContextMenuConfigureElement"), true, EnumCommand.ncGeneralElementProperty)
            };
        }

        #endregion

        public override ProtocolCategory ProtocolCategory
        {
            get
            {
                return ProtocolCategory.Other;
            }
        }

        /// <summary>
        /// ProtocolListMode.None is always refused. The base class decides every other mode.
        /// </summary>
        public override bool SupportsProtocolListMode(ProtocolListMode protocolListMode)
        {
            if (protocolListMode == ProtocolListMode.None)
            {
                return false;
            }

            return base.SupportsProtocolListMode(protocolListMode);
        }
    }
}
