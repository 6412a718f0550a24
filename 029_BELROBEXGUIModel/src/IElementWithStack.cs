/*
 * Elements that expose their family type and return their Address on request.
 */
using BELROBEX.Common;

namespace BELROBEX.GUIModel
{
    public interface IElementWithStack
    {
        ElementFamilyType ElementFamilyType { get; }

        Address GetElementAddress();
    }
}
