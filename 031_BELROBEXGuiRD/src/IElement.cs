/*
 * Models a network element as the GUI sees it. This covers its address and names, the server that
 * holds it, its enable flag and LED status, its parent and contained elements, and its properties.
 * Callers read child lists, L3 cards and slots, and property sets through it. They can also
 * promote an element, with outcomes reported through a ref MethodResult.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Util;

namespace BELROBEX.GuiRD
{
    public interface IElement
    {
        bool HasLogFileToDownload { get; }
        string ElementAddressName { get; set; }
        string ElementShortName { get; }
        /// <summary>
        /// Names the server that holds the element; Unknown covers elements no server holds, and
        /// ID_CARD covers ID cards.
        /// </summary>
        EnumNdacServerId NdacServerId { get; set; }
        string ElementExtraContent { get; set; }
        bool ElementEnabled { get; set; }
        EnumLedStatus ElementStatus { get; set; }
        Address ElementAddress { get; }

        IPropertyGui GetProperty(string tableName, string rowIndex, string name);
        /// <summary>
        /// Returns contained elements in a thread-safe dictionary keyed by each element's Address.
        /// </summary>
        ThreadsafeDictionary<Address, IElement> GetContainingElements();
        List<IElement> GetContainingElementsAsList();

        IElement Parent { get; }
        string ElementType { get; set; }
        int ElementManagerId { get; }
        int ElementId { get; }
        int ElementDatabaseId { get; }
        int ElementNumber { get; }

        List<IProperty> GetProperties(List<string> propertyNames = null);
        /// <summary>
        /// Hands back the child list and records the outcome in the caller's MethodResult, passed
        /// by ref.
        /// </summary>
        List<IElement> GetListChildren(ref MethodResult result);
        List<IElement> GetAllChildsOfType(AddressType type);
        List<string> GetL3CardSlots();
        List<IElement> GetL3Cards();
        /// <summary>
        /// selection defaults to Selection.Configured.
        /// </summary>
        void ProcessElementProperties(List<PropertyIdentifier> propIdList, Selection selection = Selection.Configured);
        List<PropertyIdentifier> GetTreeViewPropertyIds();

        /// <summary>
        /// These flags tell callers whether the element is configured, can be promoted, and has QoS
        /// or CPU QoS counters.
        /// </summary>
        bool IsConfigured { get; }
        bool IsPromotable { get; }
        bool HasQosCounters { get; }
        bool HasCpuQosCounters { get; }

        void Promote(ref MethodResult result);

        bool IsExternalElement { get; }
        ElementFamilyType ElementFamilyType { get; }
        string UserDescription { get; }

        string GetElementName();
        string GetShortName();
        string GetToolTipText();
    }
}
