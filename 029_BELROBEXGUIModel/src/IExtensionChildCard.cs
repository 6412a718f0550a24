/*
 * Cards that may sit under an extension parent ConfiguredCard, checkable through HasParentCard.
 */
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public interface IExtensionChildCard
    {        
        ConfiguredCard ExtensionParent { get; }

        bool HasParentCard();
        ConfiguredCard GetExtensionParent();
    }
}
