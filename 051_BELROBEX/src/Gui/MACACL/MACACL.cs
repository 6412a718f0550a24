namespace BELROBEX.Gui.MACACL
{
    using Common;
    using GuiRD;
    using GUIModel;
    using System.Collections.Generic;

    /// <summary>
    /// Protocol element for one configured MAC ACL. Its state comes from the base Protocol.
    /// </summary>
    public class MACACL : Protocol
    {
        #region Constructors and Destructors

        /// <summary>
        ///   Initializes a new instance of the <see cref="MACACL" /> class.
        /// </summary>
        /// <param name="guimodel">
        ///   The gui model of xGUI.
        /// </param>
        /// <param name="databaseId">
        ///   the database identifier
        /// </param>
        /// <param name="protocolName">The protocol name.</param>
        /// <param name="protAdd">
        ///   Address of this element.
        /// </param>
        public MACACL(Model guimodel, int databaseId, string protocolName, Address protAdd) 
            : base(guimodel, EnumLedStatus.Init, protAdd)
        {
        }

        #endregion

        /// <summary>
        /// Context menu for a configured instance: view, modify or delete it. The type-level menu
        /// in MACACLType loads or configures instead.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            return new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap), 
                new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncGeneralElementProperty), 
                new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement)
            };
        }
    }
}
