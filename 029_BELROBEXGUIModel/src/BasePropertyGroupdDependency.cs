/*
 * Keeps per-property GUI settings (enabled, visible, label, int value, string value, combo
 * entries, reload list and group headers) in dictionaries keyed by property name. Subclasses
 * register starting values through the protected Add* methods, which only insert when the name is
 * absent, so the first registration wins. Later changes go through the Set* methods, which only
 * update names already registered. Combo views are named lists of model indices: AddComboView
 * registers them, SetActiveView picks one and rebuilds the visible strings, and the two Translate
 * methods map between positions in that filtered list and model indices. The Get*Value helpers
 * prefer an entry in ChangedProperties over the property's current GUI content.
 */
using System;
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class BasePropertyGroupdDependency : IPropertyGroupDependency
    {
        /// <summary>
        /// Maps a property name to the names of the views registered for it through AddComboView,
        /// in order of registration.
        /// </summary>
        protected Dictionary<string, List<string>> PropertyComboViews { get; set; }
        /// <summary>
        /// Keyed by view name alone, not by property, so a view name belongs to one property at
        /// most; each list holds, for each visible position, the model index shown there.
        /// </summary>
        protected Dictionary<string, List<int>> ComboViewIndexFromModel { get; set; }

        /// <summary>
        /// Returns the private dictionary itself, keyed by GroupId, so callers that change it
        /// change this object's state.
        /// </summary>
        public Dictionary<int, PropertyGroup> PropertyGroupsGui
        {
            get { return this.propertyGroupsGui; }
        }

        /// <summary>
        /// Every dictionary except ChangedProperties is created here; ChangedProperties stays null
        /// until assigned, and the Get*Value helpers call ContainsKey on it, so it must be set
        /// before they run.
        /// </summary>
        public BasePropertyGroupdDependency()
        {
            PropertiesEnable = new Dictionary<string, bool>();
            PropertiesVisible = new Dictionary<string, bool>();
            PropertiesLabel = new Dictionary<string, string>();
            PropertiesInt = new Dictionary<string, int>();
            PropertiesString = new Dictionary<string, string>();
            PropertiesComboBoxList = new Dictionary<string, List<string>>();
            ActiveView = new Dictionary<string, string>();
            PropertyComboViews = new Dictionary<string, List<string>>();
            ComboViewIndexFromModel = new Dictionary<string, List<int>>();
            PropertiesToReload = new List<string>();
            PropertyGroupsHeaders = new Dictionary<PropertyGroup, string>();
        }

        public Dictionary<string, PropertyControlViewModel> ChangedProperties { get; set; }

        public Dictionary<string, bool> PropertiesEnable { get; set; }

        public Dictionary<PropertyGroup, string> PropertyGroupsHeaders { get; set; }

        public Dictionary<string, bool> PropertiesVisible { get; set; }

        public Dictionary<string, string> PropertiesLabel { get; set; }

        public Dictionary<string, string> PropertiesString { get; set; }

        public Dictionary<string, int> PropertiesInt { get; set; }

        public Dictionary<string, List<string>> PropertiesComboBoxList { get; set; }

        public Dictionary<string, string> ActiveView { get; set; }

        public List<string> PropertiesToReload { get; set; }

        /// <summary>
        /// Registry of properties by Name; duplicate names are ignored, so the first IPropertyGui
        /// added under a name is the one GetPropertyGui returns.
        /// </summary>
        private Dictionary<string, IPropertyGui> propertiesGui = new Dictionary<string, IPropertyGui>();

        private Dictionary<int, PropertyGroup> propertyGroupsGui = new Dictionary<int, PropertyGroup>();

        /// <summary>
        /// The base version does nothing and the base group check reports every group as visible.
        /// </summary>
        public virtual void CheckBehaviors()
        {
        }

        public virtual bool GetGroupVisibility(int groupKey, Address elementAddress)
        {
            return true;
        }

        /// <summary>
        /// Every Add* helper except AddPropertyString and AddGroupHeader calls this first, so a
        /// property that has settings can later be looked up by name.
        /// </summary>
        protected void AddProperty(IPropertyGui propertyGui)
        {
            if (!propertiesGui.ContainsKey(propertyGui.Name))
            {
                propertiesGui.Add(propertyGui.Name, propertyGui);
            }
        }

        protected void AddPropertyGroup(PropertyGroup propertyGroup)
        {
            if (!propertyGroupsGui.ContainsKey(propertyGroup.GroupId))
            {
                propertyGroupsGui.Add(propertyGroup.GroupId, propertyGroup);
            }
        }

        /// <summary>
        /// Like the other Add* helpers, a second call for the same name neither throws nor
        /// overwrites; changing a value afterwards needs SetPropertyEnable.
        /// </summary>
        protected void AddPropertyEnable(IPropertyGui propertyGui, bool enable)
        {
            AddProperty(propertyGui);

            if (!PropertiesEnable.ContainsKey((propertyGui).Name))
            {
                PropertiesEnable.Add((propertyGui).Name, enable);
            }
        }

        protected void AddPropertyVisible(IPropertyGui propertyGui, bool visible)
        {
            AddProperty(propertyGui);

            if (!PropertiesVisible.ContainsKey((propertyGui).Name))
            {
                PropertiesVisible.Add((propertyGui).Name, visible);
            }
        }

        /// <summary>
        /// A group's header starts as its GroupName and can only be changed through SetGroupHeader
        /// after this has run.
        /// </summary>
        protected void AddGroupHeader(PropertyGroup group)
        {
            if (!PropertyGroupsHeaders.ContainsKey(group))
            {
                PropertyGroupsHeaders.Add(group, group.GroupName);
            }
        }

        protected void AddPropertyLabel(IPropertyGui propertyGui, string label)
        {
            AddProperty(propertyGui);

            if (!PropertiesLabel.ContainsKey((propertyGui).Name))
            {
                PropertiesLabel.Add((propertyGui).Name, label);
            }
        }

        /// <summary>
        /// A call that passes a plain bool for visible binds to the overload taking bool, because
        /// that is the better conversion; this one runs when visible is omitted or passed as a
        /// bool?, and only then leaves PropertiesVisible untouched on null.
        /// </summary>
        protected void AddPropertySettings(IPropertyGui propertyGui, bool enable, int intValue, bool? visible = null)
        {
            AddProperty(propertyGui);

            if (!PropertiesEnable.ContainsKey((propertyGui).Name))
            {
                PropertiesEnable.Add((propertyGui).Name, enable);
            }

            if (!PropertiesInt.ContainsKey((propertyGui).Name))
            {
                PropertiesInt.Add((propertyGui).Name, intValue);
            }

            if (visible != null)
            {
                AddPropertyVisible(propertyGui, (bool)visible);
            }
        }

        protected void AddPropertySettings(IPropertyGui propertyGui, bool enable, string label)
        {
            AddProperty(propertyGui);

            if (!PropertiesEnable.ContainsKey((propertyGui).Name))
            {
                PropertiesEnable.Add((propertyGui).Name, enable);
            }

            if (!PropertiesLabel.ContainsKey((propertyGui).Name))
            {
                PropertiesLabel.Add((propertyGui).Name, label);
            }
        }

        protected void AddPropertySettings(IPropertyGui propertyGui, bool enable, int intValue, bool visible)
        {
            AddProperty(propertyGui);

            if (!PropertiesEnable.ContainsKey((propertyGui).Name))
            {
                PropertiesEnable.Add((propertyGui).Name, enable);
            }

            if (!PropertiesInt.ContainsKey((propertyGui).Name))
            {
                PropertiesInt.Add((propertyGui).Name, intValue);
            }

            if (!PropertiesVisible.ContainsKey((propertyGui).Name))
            {
                PropertiesVisible.Add((propertyGui).Name, visible);
            }
        }

        protected void AddPropertySettings(IPropertyGui propertyGui, bool enable, string label, bool visible)
        {
            AddProperty(propertyGui);

            if (!PropertiesEnable.ContainsKey((propertyGui).Name))
            {
                PropertiesEnable.Add((propertyGui).Name, enable);
            }

            if (!PropertiesLabel.ContainsKey((propertyGui).Name))
            {
                PropertiesLabel.Add((propertyGui).Name, label);
            }

            if (!PropertiesVisible.ContainsKey((propertyGui).Name))
            {
                PropertiesVisible.Add((propertyGui).Name, visible);
            }
        }

        protected void AddPropertySettings(IPropertyGui propertyGui, bool enable, string label, string stringValue)
        {
            AddProperty(propertyGui);

            if (!PropertiesEnable.ContainsKey((propertyGui).Name))
            {
                PropertiesEnable.Add((propertyGui).Name, enable);
            }

            if (!PropertiesLabel.ContainsKey((propertyGui).Name))
            {
                PropertiesLabel.Add((propertyGui).Name, label);
            }

            if (!PropertiesString.ContainsKey((propertyGui).Name))
            {
                PropertiesString.Add((propertyGui).Name, stringValue);
            }
        }

        protected void AddPropertySettings(IPropertyGui propertyGui, bool enable, string label, int intValue)
        {
            AddProperty(propertyGui);

            if (!PropertiesEnable.ContainsKey((propertyGui).Name))
            {
                PropertiesEnable.Add((propertyGui).Name, enable);
            }

            if (!PropertiesLabel.ContainsKey((propertyGui).Name))
            {
                PropertiesLabel.Add((propertyGui).Name, label);
            }

            if (!PropertiesInt.ContainsKey((propertyGui).Name))
            {
                PropertiesInt.Add((propertyGui).Name, intValue);
            }
        }

        /// <summary>
        /// The list keeps each name once, in order of first addition.
        /// </summary>
        protected void AddPropertyToReload(IPropertyGui propertyGui)
        {
            AddProperty(propertyGui);

            if (!PropertiesToReload.Contains((propertyGui).Name))
            {
                PropertiesToReload.Add((propertyGui).Name);
            }
        }

        /// <summary>
        /// Unlike the other Add* helpers, this does not register the property in the name registry.
        /// </summary>
        protected void AddPropertyString(IPropertyGui propertyGui, string stringValue)
        {
            if (!PropertiesString.ContainsKey((propertyGui).Name))
            {
                PropertiesString.Add((propertyGui).Name, stringValue);
            }
        }

        /// <summary>
        /// Removing the entry means later SetPropertyString calls for this name do nothing until
        /// AddPropertyString runs again.
        /// </summary>
        protected void RemovePropertyString(IPropertyGui propertyGui)
        {
            if (PropertiesString.ContainsKey((propertyGui).Name))
            {
                PropertiesString.Remove((propertyGui).Name);
            }
        }

        /// <summary>
        /// Returns null for a name that no Add* helper has registered.
        /// </summary>
        protected IPropertyGui GetPropertyGui(string propertyName)
        {
            if (propertiesGui.ContainsKey(propertyName))
            {
                return propertiesGui[propertyName];
            }

            return null;
        }

        /// <summary>
        /// Names not yet added are ignored silently, so an Add* call must come first for the new
        /// value to stick.
        /// </summary>
        protected void SetPropertyEnable(string propertyName, bool enable)
        {
            if (PropertiesEnable.ContainsKey(propertyName))
            {
                PropertiesEnable[propertyName] = enable;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException if the name was never added, unlike the Set* helpers.
        /// </summary>
        protected bool GetPropertyEnable(string propertyName)
        {
            return PropertiesEnable[propertyName];
        }

        protected void SetPropertyVisible(string propertyName, bool visible)
        {
            if (PropertiesVisible.ContainsKey(propertyName))
            {
                PropertiesVisible[propertyName] = visible;
            }
        }

        protected void SetGroupHeader(PropertyGroup group, string header)
        {
            if (PropertyGroupsHeaders.ContainsKey(group))
            {
                PropertyGroupsHeaders[group] = header;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException if the name was never added.
        /// </summary>
        protected bool GetPropertyVisible(string propertyName)
        {
            return PropertiesVisible[propertyName];
        }

        protected void SetPropertyLabel(string propertyName, string label)
        {
            if (PropertiesLabel.ContainsKey(propertyName))
            {
                PropertiesLabel[propertyName] = label;
            }
        }

        protected void SetPropertyString(string propertyName, string stringValue)
        {
            if (PropertiesString.ContainsKey(propertyName))
            {
                PropertiesString[propertyName] = stringValue;
            }
        }

        protected void SetPropertyInt(string propertyName, int intvalue)
        {
            if (PropertiesInt.ContainsKey(propertyName))
            {
                PropertiesInt[propertyName] = intvalue;
            }
        }

        /// <summary>
        /// With view "Short" = [0, 2, 5] active, view position 1 gives model index 2. If no
        /// registered view matches the active one, for example "ALL", or the position is past the
        /// view's end, the index comes back unchanged. The lookup into PropertyComboViews assumes
        /// AddComboView has run for any property that has a combo list.
        /// </summary>
        public int TranslateIndexFromViewToModel(IPropertyGui propertyGui, int selectedIndex)
        {
            int result = selectedIndex;
            if (PropertiesComboBoxList.ContainsKey(propertyGui.Name))
            {
                foreach (string viewKey in PropertyComboViews[propertyGui.Name])
                {
                    if (ActiveView.ContainsKey(propertyGui.Name) && viewKey == ActiveView[propertyGui.Name] &&
                        ComboViewIndexFromModel[viewKey].Count > selectedIndex)
                    {
                        result = ComboViewIndexFromModel[viewKey][selectedIndex];
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reverse of the view-to-model mapping: with view [0, 2, 5] active, model index 5 gives
        /// position 2. A model index that the view leaves out gives -1, because of IndexOf.
        /// </summary>
        public int TranslateIndexFromModelToView(IPropertyGui propertyGui, int selectedIndex)
        {
            int result = selectedIndex;
            if (PropertiesComboBoxList.ContainsKey(propertyGui.Name))
            {
                foreach (string viewKey in PropertyComboViews[propertyGui.Name])
                {
                    if (ActiveView.ContainsKey(propertyGui.Name) && viewKey == ActiveView[propertyGui.Name])
                    {
                        result = ComboViewIndexFromModel[viewKey].IndexOf(selectedIndex);
                        return result;
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// The first call seeds the active view with an empty string, so a first call that passes
        /// an empty string returns without building a combo list. An unchanged view also returns
        /// early and leaves the current list as it is.
        /// </summary>
        protected void SetActiveView(IPropertyGui propertyGui, string activeView)
        {
            if (!ActiveView.ContainsKey(propertyGui.Name))
            {
                ActiveView.Add(propertyGui.Name, string.Empty);
            }

            if (ActiveView[propertyGui.Name] == activeView)
            {
                return;
            }

            ActiveView[propertyGui.Name] = activeView;

            List<string> viewComboboxStrings = new List<string>();

            // "ALL" shows every visible value in model order. Any other name must already be
            // registered through AddComboView, or the dictionary lookup throws.
            if (activeView == "ALL")
            {
                viewComboboxStrings = propertyGui.PropertyImplementationGUI.VisibleInfoValues;
            }
            else
            {
                // With values [A, B, C, D, E, F] and view [0, 2, 5], the combo list becomes [A, C,
                // F], in the order the view lists its indices.
                foreach (int modelIndex in ComboViewIndexFromModel[activeView])
                {
                    viewComboboxStrings.Add(propertyGui.PropertyImplementationGUI.VisibleInfoValues[modelIndex]);
                }
            }

            if (PropertiesComboBoxList.ContainsKey(propertyGui.Name))
            {
                PropertiesComboBoxList[propertyGui.Name] = viewComboboxStrings;
            }
            else
            {
                PropertiesComboBoxList.Add(propertyGui.Name, viewComboboxStrings);
            }
        }

        /// <summary>
        /// Returns the enum value rather than an index. By default it converts the control's
        /// selected index. A changed entry's IntValue is treated as a view position: it is mapped
        /// to a model index first and then to the enum value.
        /// </summary>
        protected int GetComboEnumValue(IPropertyGui propertyGui)
        {
            int enumFromModel = propertyGui.GuiBaseContent.TranslateEnumIndexToValue(propertyGui.GuiBaseContent.SelectedVisibleItemsIndex);

            if (ChangedProperties.ContainsKey(propertyGui.Name))
            {
                PropertyControlViewModel modelProperty = ChangedProperties[propertyGui.Name];
                if (modelProperty != null)
                {
                    enumFromModel = propertyGui.GuiBaseContent.TranslateEnumIndexToValue(TranslateIndexFromViewToModel(propertyGui, modelProperty.ItsContent.IntValue));
                }
            }

            return enumFromModel;
        }

        /// <summary>
        /// Returns a view position. The control's selected model index is converted to its view
        /// position, while a changed entry's IntValue is already a view position and is returned as
        /// is. A null changed entry falls back to the converted index.
        /// </summary>
        protected int GetComboIndexValue(IPropertyGui propertyGui)
        {
            int indexFromModel = TranslateIndexFromModelToView(propertyGui, propertyGui.GuiBaseContent.SelectedVisibleItemsIndex);

            if (ChangedProperties.ContainsKey(propertyGui.Name))
            {
                PropertyControlViewModel modelProperty = ChangedProperties[propertyGui.Name];
                if (modelProperty != null)
                {
                    indexFromModel = modelProperty.ItsContent.IntValue;
                }
            }

            return indexFromModel;
        }

        /// <summary>
        /// The order of precedence is a non-null changed entry, then a non-empty VisibleInfoValue,
        /// then the configured value. If the name is in ChangedProperties but its entry is null,
        /// the configured value is kept and VisibleInfoValue is not read.
        /// </summary>
        protected bool GetCheckboxValue(IPropertyGui propertyGui)
        {
            MethodResult result = new MethodResult();
            bool valueFromModel = propertyGui.GetConfiguredValue<bool>().Get(ref result);

            if (ChangedProperties.ContainsKey(propertyGui.Name))
            {
                PropertyControlViewModel modelProperty = ChangedProperties[propertyGui.Name];
                if (modelProperty != null)
                {
                    // cannot convert int to bool, so using string
                    valueFromModel = Convert.ToBoolean(modelProperty.ItsContent.StringValue);
                }
            }
            else if (!string.IsNullOrEmpty(propertyGui.GuiBaseContent.VisibleInfoValue))
            {
                // Convert.ToBoolean accepts only "True" or "False" (case-insensitive) and throws
                // FormatException for any other text.
                valueFromModel = Convert.ToBoolean(propertyGui.GuiBaseContent.VisibleInfoValue);
            }

            return valueFromModel;
        }

        /// <summary>
        /// The property's view list is created even when the view name already exists. Because view
        /// names are shared across properties, reusing a name registered elsewhere adds nothing
        /// here and keeps the earlier index list.
        /// </summary>
        protected void AddComboView(IPropertyGui propertyGui, string viewName, List<int> indexList)
        {
            if (!PropertyComboViews.ContainsKey(propertyGui.Name))
            {
                List<string> views = new List<string>();
                PropertyComboViews.Add(propertyGui.Name, views);
            }

            if (ComboViewIndexFromModel.ContainsKey(viewName))
            {
                return;
            }

            PropertyComboViews[propertyGui.Name].Add(viewName);
            ComboViewIndexFromModel.Add(viewName, indexList);
        }
    }
}
