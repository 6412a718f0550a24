/*
 * Extends a property with what the GUI needs. This includes change notification, a dependent
 * behaviour with its own BehaviourChanged event, and alarm status. It also covers the active GUI
 * type with read-only and expert flags, configured and measured values typed by the caller, and
 * the owning element. It is disposable, and its owner is eEm or eNc.
 */
using System;
using BELROBEX.Common;

namespace BELROBEX.GuiRD
{
    public interface IPropertyGui : IProperty, IDisposable
    {
        void OnPropertyChanged();
        string GetItsElementDebugName();

        event EventHandler BehaviourChanged;
        EnumGuiDependantBehaviour DependantBehaviour { get; set; }
        bool HasBehaviourChangedHandler();
        void RaiseBehaviourChangedEvent(object sender, EventArgs e);

        EnumAlarmStatus GetAlarmStatus();
        int ActiveBehaviour { get; set; }
        EPropertyOwner PropertyOwner { get; set; }
        PropertyType EmPropertyType { get; set; }

        IPropertyImplementationGUI.EGuiType GetActiveGuiType();
        IPropertyImplementationGUI.EGuiType GetActiveExtraGuiType();
        bool GetActiveReadOnlyProp();
        bool GetActiveExtraReadOnlyProp();
        EIndicatorStatus GetActiveIndicatorStatus();
        void CheckPostPropertyCondition(string value);
        void UpdateBehaviour(string changedValue);
        bool GetActiveIsExpert();
        string GetNetworkDefinition();

        GuiBaseContent GuiBaseContent { get; }
        IConfiguredValue<T> GetConfiguredValue<T>();
        IMeasuredValue<T> GetMeasuredValue<T>();
        Type PropertyValueType { get; }
        int GetGroupExpander();
        IElement Element { get; set; }

        /// <summary>
        /// Builds property data from a changed value for the eEm side, optionally within a table
        /// row; the empty-string defaults mean no table.
        /// </summary>
        void GetEmImPropData(string changedValue, out PropertyData propdata, out SetTo setToValue, out MethodResult result, string tableName = "", string rowIndex = "");
        string TableName { get; set; }
        string TableRow { get; set; }
        /// <summary>
        /// The defaults treat the update as a measured, processed change that does not mark the
        /// property dirty.
        /// </summary>
        void UpdatePropertyValue(PropertyData propdata, ChangedPropertyType type = ChangedPropertyType.eMeasuredProperty, bool processState = true, bool isDirty = false);
        /// <summary>
        /// Builds property data from a changed value for the eNc side, with the outcome in a
        /// MethodResult.
        /// </summary>
        void GetNcPropData(string changedValue, out PropertyData propdata, out MethodResult result);
        void StartPropertyWizard(IAppControlFactory mainFactory);
        bool IsInGroupDependency { get; set; }
        string GetInvalidValueString();
    }
}
