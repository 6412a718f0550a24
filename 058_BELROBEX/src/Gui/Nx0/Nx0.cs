/*
 * Builds context-menu definitions for a set of network element classes. Each class passes its two
 * constructor arguments straight to its Nx0-prefixed base and adds one static GetContextMenu that
 * returns a new list of AMenuItem entries. Each entry pairs a label from GuiTranslation.Translate
 * with a literal true and an EnumCommand value that names the action. The element-level classes
 * (the 24C, 48C and 24CF variants) have the widest menus, the LAG classes offer property, modify
 * and delete, and the virtual port classes add deletion of the virtual port. Every other port
 * class offers property viewing only. No class here keeps state of its own, and the only runtime
 * branch is the AppDebugEnabled check in N7024C and N5024C.
 */
using System.Collections.Generic;


using BELROBEX.Common.Model;
using BELROBEX.GUIModel;
using BELROBEX.Gui;
using BELROBEX.GuiRD;

namespace BELROBEX.Gui.Nx0
{    
    /// <summary>
    /// Element class whose menu has seven fixed commands: view, property, CLI, load, clear,
    /// rollback and add virtual port. A delete command is added only when the model is in debug
    /// mode.
    /// </summary>
    public class N7024C : Nx024C
    {
        /// <summary>
        /// Passes both arguments unchanged to Nx024C; this class declares no fields, so all element
        /// data is held by the base.
        /// </summary>
        public N7024C(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }

        /// <summary>
        /// Because this method is static, the call is bound to the type named at the call site, not
        /// to the runtime type of an element instance, so a base-typed reference never reaches this
        /// version. A new list is built on every call, so a caller can add or remove entries
        /// without changing the menu returned by a later call.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            // The entries go into the list in the order written here. Each label is translated
            // when the method is called and is never stored in a field.
            List<AMenuItem> menu = new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true,EnumCommand.ncGeneralElementProperty),
                new AMenuItem(GuiTranslation.Translate("ContextMenuCLI"), true, EnumCommand.ncCLI),
                new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"),true, EnumCommand.ncLoadElement),
                new AMenuItem(GuiTranslation.Translate("ContextMenuClear"),true,EnumCommand.ncClear),
                new AMenuItem(GuiTranslation.Translate("ContextMenuRollback"),true,EnumCommand.ncElementRollbackPage),
                new AMenuItem(GuiTranslation.Translate("ContextMenuAddVirtualPort"),true,EnumCommand.ncAddVirtualPort)            
            };
            // With AppDebugEnabled false, the method returns exactly the seven fixed entries and
            // offers no delete command for this element.
            if (Statics.ItsIModel.AppDebugEnabled)
            {
                // It is appended after the initializer, so when present it is always the eighth
                // and last entry.
                menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement));              
            }
            return menu;
        }        
    }

    /// <summary>
    /// Element class with the same seven fixed entries as N7024C but no debug-only delete, so its
    /// menu is the same whatever AppDebugEnabled is.
    /// </summary>
    public class N7048C : Nx048C
    {
        /// <summary>
        /// Passes both arguments to Nx048C with no further setup.
        /// </summary>
        public N7048C(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {

        }

        /// <summary>
        /// Returns a new seven-entry list on each call; no condition changes what it holds.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true,EnumCommand.ncGeneralElementProperty),
                new AMenuItem(GuiTranslation.Translate("ContextMenuCLI"), true, EnumCommand.ncCLI),
                new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"),true, EnumCommand.ncLoadElement),
                new AMenuItem(GuiTranslation.Translate("ContextMenuClear"),true,EnumCommand.ncClear),
                new AMenuItem(GuiTranslation.Translate("ContextMenuRollback"),true,EnumCommand.ncElementRollbackPage),
                new AMenuItem(GuiTranslation.Translate("ContextMenuAddVirtualPort"),true,EnumCommand.ncAddVirtualPort)
            };
            return menu;
        }
      
    }

    /// <summary>
    /// Derives from Nx024CF and builds the same seven-entry menu as N7048C, with no debug branch.
    /// </summary>
    public class N7024CF : Nx024CF
    {
        public N7024CF(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {

        }

        /// <summary>
        /// The list and its entries are created again on each call, so the translated labels are
        /// read at that moment.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>
            {
                new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true,EnumCommand.ncGeneralElementProperty),
                new AMenuItem(GuiTranslation.Translate("ContextMenuCLI"), true, EnumCommand.ncCLI),
                new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"),true, EnumCommand.ncLoadElement),
                new AMenuItem(GuiTranslation.Translate("ContextMenuClear"),true,EnumCommand.ncClear),
                new AMenuItem(GuiTranslation.Translate("ContextMenuRollback"),true,EnumCommand.ncElementRollbackPage),
                new AMenuItem(GuiTranslation.Translate("ContextMenuAddVirtualPort"),true,EnumCommand.ncAddVirtualPort)
            };
            return menu;
        }

    }

    /// <summary>
    /// LAG class whose menu lets the user view properties, modify the LAG or delete it.
    /// </summary>
    public class N70xxLag : Nx0xxLag
    {
        public N70xxLag(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
      
        /// <summary>
        /// Builds three entries through successive Add calls, so the list order is property,
        /// modify, delete.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));
            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncLagModify));
            // This is the same ncDeleteNetworkElement command that N7024C and N5024C offer only in
            // debug mode. Here it is added with no condition.
            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement));

            return menu;
        }

        
    }

    /// <summary>
    /// Port class whose menu holds only property viewing. The PowerOverEthernet, Combo, BE and
    /// LagPort classes below follow the same pattern on their own bases.
    /// </summary>
    public class N70xxFEPort : Nx0xxFEPort
    {
        public N70xxFEPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
       
        /// <summary>
        /// Returns a one-entry list, built anew on each call, so a caller can extend it without
        /// changing other menus.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }

        
    }

    /// <summary>
    /// Same single property entry as N70xxFEPort, but on the Nx0xxFEPowerOverEthernetPort base.
    /// </summary>
    public class N70xxFEPowerOverEthernetPort : Nx0xxFEPowerOverEthernetPort
    {
        public N70xxFEPowerOverEthernetPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
        
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }

    }

    /// <summary>
    /// Combo port variant with the same single property entry.
    /// </summary>
    public class N70xxFEComboPort : Nx0xxFEComboPort
    {
        public N70xxFEComboPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }

        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }
        
    }

    /// <summary>
    /// BE port variant; its menu, like the other plain port classes, has only the property command.
    /// </summary>
    public class N70xxBEPort : Nx0xxBEPort
    {
        public N70xxBEPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }

        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }

        
    }

    /// <summary>
    /// LAG member port variant. Unlike N70xxLag, it offers no modify or delete, only property
    /// viewing.
    /// </summary>
    public class N70xxFELagPort : Nx0xxFELagPort
    {
        public N70xxFELagPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
       
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }
    }

    /// <summary>
    /// PowerOverEthernet LAG port variant with a single property entry.
    /// </summary>
    public class N70xxFEPowerOverEthernetLagPort : Nx0xxFEPowerOverEthernetLagPort
    {
        public N70xxFEPowerOverEthernetLagPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
        
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }

    }

    /// <summary>
    /// Combo LAG port variant with a single property entry.
    /// </summary>
    public class N70xxFEComboLagPort : Nx0xxFEComboLagPort
    {
        public N70xxFEComboLagPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
        
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }

    }

    /// <summary>
    /// Derives from Nx0xxFEPort, while N50xxVirtualPort derives from Nx0xxVirtualPort. Its base
    /// behaviour therefore comes from the FE port class, and only its menu sets it apart.
    /// </summary>
    public class N70xxVirtualPort : Nx0xxFEPort
    {
        public N70xxVirtualPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
           
        }

        /// <summary>
        /// Two entries: property viewing first, then ncDeleteVirtualPort. The element classes in
        /// this namespace carry the ncAddVirtualPort command.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));
            // The delete-virtual-port command is added with no debug check, unlike element
            // deletion on N7024C.
            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuDeleteVirtualPort"), true, EnumCommand.ncDeleteVirtualPort));

            return menu;
        }
    }

    /// <summary>
    /// Same three-entry menu as N70xxLag (property, modify, delete) on the same Nx0xxLag base.
    /// </summary>
    public class N50xxLag : Nx0xxLag
    {
        public N50xxLag(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }

        /// <summary>
        /// The list order is property, modify, delete, and delete is added with no condition.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));
            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuModify"), true, EnumCommand.ncLagModify));
            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement));

            return menu;
        }

        
    }

    /// <summary>
    /// Port class with only the property command, matching N70xxFEPort.
    /// </summary>
    public class N50xxFEPort : Nx0xxFEPort
    {
        public N50xxFEPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
       
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }

        
    }

    /// <summary>
    /// PowerOverEthernet port variant with a single property entry.
    /// </summary>
    public class N50xxFEPowerOverEthernetPort : Nx0xxFEPowerOverEthernetPort
    {
        public N50xxFEPowerOverEthernetPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }

        
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }

    }

    /// <summary>
    /// Combo port variant with a single property entry.
    /// </summary>
    public class N50xxFEComboPort : Nx0xxFEComboPort
    {
        public N50xxFEComboPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }


        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));
            
            return menu;
        }
        
    }

    /// <summary>
    /// BE port variant with a single property entry.
    /// </summary>
    public class N50xxBEPort : Nx0xxBEPort
    {
        public N50xxBEPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }

        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));            

            return menu;
        }

        
    }

    /// <summary>
    /// LAG member port variant with only the property command and no modify or delete.
    /// </summary>
    public class N50xxFELagPort : Nx0xxFELagPort
    {
        public N50xxFELagPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
       
        

        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));
            

            return menu;
        }

    }

    /// <summary>
    /// PowerOverEthernet LAG port variant with a single property entry.
    /// </summary>
    public class N50xxFEPowerOverEthernetLagPort : Nx0xxFEPowerOverEthernetLagPort
    {
        public N50xxFEPowerOverEthernetLagPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
        
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));

            return menu;
        }

    }

    /// <summary>
    /// Combo LAG port variant with a single property entry.
    /// </summary>
    public class N50xxFEComboLagPort : Nx0xxFEComboLagPort
    {
        public N50xxFEComboLagPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }
       
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));
            

            return menu;
        }

        
    }

    /// <summary>
    /// Derives from Nx0xxVirtualPort, unlike N70xxVirtualPort, but builds the same two-entry menu.
    /// </summary>
    public class N50xxVirtualPort : Nx0xxVirtualPort
    {
        public N50xxVirtualPort(BELROBEX.Common.Model.NetworkElementData networkElementData, BELROBEX.Common.Model.INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }

        /// <summary>
        /// Property viewing first, then ncDeleteVirtualPort; a new list is returned on every call.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>();

            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true, EnumCommand.ncGeneralElementProperty));
            menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuDeleteVirtualPort"), true, EnumCommand.ncDeleteVirtualPort));

            return menu;
        }
    }

    /// <summary>
    /// Has the widest menu in this namespace: the N7024C entries plus ncRebootElement, which no
    /// other class here offers, and the same debug-only delete.
    /// </summary>
    public class N5024C : Nx024C
    {
        public N5024C(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
           
        }
        
        /// <summary>
        /// Static like the others, so the call is chosen by the type name and not by an element
        /// instance.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            // Reboot sits between rollback and add virtual port, so the fixed part has eight
            // entries. When the debug delete is added, the list has nine entries, with delete
            // last.
            List<AMenuItem> menu = new List<AMenuItem>
            {
                
                new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true,EnumCommand.ncGeneralElementProperty),
                new AMenuItem(GuiTranslation.Translate("ContextMenuCLI"), true, EnumCommand.ncCLI),                
                new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"),true, EnumCommand.ncLoadElement),
                new AMenuItem(GuiTranslation.Translate("ContextMenuClear"),true,EnumCommand.ncClear),
                new AMenuItem(GuiTranslation.Translate("ContextMenuRollback"),true,EnumCommand.ncElementRollbackPage),
                new AMenuItem(GuiTranslation.Translate("ContextMenuReboot"),true,EnumCommand.ncRebootElement),
                new AMenuItem(GuiTranslation.Translate("ContextMenuAddVirtualPort"),true,EnumCommand.ncAddVirtualPort)

            };
            // In debug mode the list grows from eight to nine entries; otherwise it stays at
            // eight.
            if (Statics.ItsIModel.AppDebugEnabled)
            {
                // Appended after the initializer, so when present it follows the add-virtual-port
                // entry.
                menu.Add(new AMenuItem(GuiTranslation.Translate("ContextMenuDelete"), true, EnumCommand.ncDeleteNetworkElement));              
            }
            return menu;
        }

        
    }

    /// <summary>
    /// Same seven entries as N7048C, with no reboot and no debug-only delete.
    /// </summary>
    public class N5048C : Nx048C
    {
        public N5048C(NetworkElementData networkElementData, INetworkElement parent)
            : base(networkElementData, parent)
        {
            
        }

        /// <summary>
        /// Returns a new seven-entry list on every call, whatever AppDebugEnabled is.
        /// </summary>
        public static List<AMenuItem> GetContextMenu()
        {
            List<AMenuItem> menu = new List<AMenuItem>
            {
                
                new AMenuItem(GuiTranslation.Translate("ContextMenuView"), true, EnumCommand.ncViewSelectedMap),
                new AMenuItem(GuiTranslation.Translate("ContextMenuViewProperty"), true,EnumCommand.ncGeneralElementProperty),
                new AMenuItem(GuiTranslation.Translate("ContextMenuCLI"), true, EnumCommand.ncCLI),
                new AMenuItem(GuiTranslation.Translate("ContextMenuLoadElement"),true, EnumCommand.ncLoadElement),
                new AMenuItem(GuiTranslation.Translate("ContextMenuClear"),true,EnumCommand.ncClear),
                new AMenuItem(GuiTranslation.Translate("ContextMenuRollback"),true,EnumCommand.ncElementRollbackPage),
                new AMenuItem(GuiTranslation.Translate("ContextMenuAddVirtualPort"),true,EnumCommand.ncAddVirtualPort)
            };
            return menu;
        }
    }
}
