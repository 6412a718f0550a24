/*
 * Defines the contract for a GUI model element: an IElement that has an ElementParent, loads
 * children asynchronously and accepts configured and measured property data. Properties are read
 * and written by name or PropertyIdentifier, with MethodResult carrying status.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public interface IModelElement : IElement
    {
        /// <summary>
        /// AddChildsAsync returns void, so completion is observed through this event rather than a
        /// return value. OnGetChildrenDone is exposed on the interface as well.
        /// </summary>
        event EventHandler GetChildrenDone;
        IModelElement ElementParent { get; set; }
        void SetExtraContent();
        void CreatePropertyTableRow(string tableName, string rowIndex, out MethodResult result);
        void UpdateElementProperty(PropertyData propData, ChangedPropertyType type = ChangedPropertyType.eMeasuredProperty);
        void ProcessBothPropData(List<PropertyData> configuredPropData, List<PropertyData> measuredPropData);
        void ProcessconfiguredPropData(List<PropertyData> configuredPropData);
        /// <summary>
        /// isDirty is required, while ignoreTableSettings defaults to false. Configured and
        /// measured data can also arrive together through ProcessBothPropData.
        /// </summary>
        void ProcessMeasuredPropData(List<PropertyData> measuredPropData, bool isDirty, bool ignoreTableSettings = false);
        void ProcessMeasuredElementProperties(List<PropertyIdentifier> propIdList);
        List<IPropertyGui> GetCounterProperties(EnumCounterType counterType, out MethodResult result, List<string> propsDefs = null, string tableName = "", string rowIndex = "");
        IProperty GetProperty(string propertyName);
        IProperty GetProperty(string propertyName, ref MethodResult result);
        IProperty GetProperty(PropertyIdentifier propertyIdentifier, ref MethodResult result);
        /// <summary>
        /// Returns NullableValue&lt;T&gt; rather than T, so a missing value can be represented
        /// without relying on default(T).
        /// </summary>
        NullableValue<T> GetPropertyValue<T>(string propertyName, Selection selection); 
        bool SetPropertyValue(PropertyData data, SetTo setTo, ref MethodResult result);
        List<string> GetPropertyNames();
        /// <summary>
        /// Takes the identifier by ref, so the caller's own variable is updated in place.
        /// </summary>
        void CompletePropertyIdentifier(ref PropertyIdentifier propertyIdentifier);
        void AddChildsAsync();
        void OnGetChildrenDone();
        T GetGuiModelChildById<T>(int id, ref MethodResult result) where T: class, IModelElement;
        void ProcessChildData(NetworkElementData networkElementData, bool informViewModel);
        T GetGuiModelParent<T>() where T : class, IModelElement;
        T GetGuiModelChildByName<T>(string name, ref MethodResult result) where T : class, IModelElement;
        void RemoveFromChildren(IModelElement element, ref MethodResult result);
        void SubscribeAllPropertyChanges(IViewModelUpdate subscriber);
        void UnsubscribeAllPropertyChanges(IViewModelUpdate subscriber);
        /// <summary>
        /// IModelElement does not extend IDisposable, so Dispose must be called explicitly.
        /// </summary>
        void Dispose();
        NetworkElementData GetNetworkElementData(bool addChildren);
        IPropertyGui FindPropertyOfType(Type type);
        Dictionary<string, string> GetViewPropertyTables();
        PropertyTable GetFilledViewPropertyTable(string tableName);
        void EmptyViewPropertyTable(string tableName);
    }
}
