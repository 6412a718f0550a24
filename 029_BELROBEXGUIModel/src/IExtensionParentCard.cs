/*
 * Cards that may hold an extension child ConfiguredCard, checkable through HasExtensionChildCard.
 */
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public interface IExtensionParentCard
    {
        ConfiguredCard ExtensionChild { get; }
        bool HasExtensionChildCard();
        ConfiguredCard GetExtensionChildCard();
    }
}
