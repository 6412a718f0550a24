/*
 * Turns an element-manager property that has no dedicated GUI class into a combo-box GUI property.
 * The constructor builds a single GuiPropertyBehaviour from the property type. When named values
 * are given, it loads their texts and an index-to-key translation. Incoming measured and
 * configured values are first passed through GetTranslatedValue. They are then sent to the visible
 * or the extra value list, or dropped, depending on PropertyType; Setting also looks at the active
 * behaviour. Each update call reads PropertyBehaviours[ActiveBehaviour] for logging.
 */
using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.GUIModel
{
    public class GuiUnknownProperty<T> : PropertyGui<T>
    {
        public PropertyType PropertyType { get; set; }

        public EmType EmType { get; set; }

        public Dictionary<int, string> Values { get; set; }

        public string ExpanderDefinition { get; set; }

        /// <summary>
        /// Stores the descriptive fields, then derives the display settings passed to the one
        /// behaviour it adds. The name, type, expander definition, owner eEm and property type go
        /// to the base constructor.
        /// </summary>
        public GuiUnknownProperty(IModelElement parent, string name, System.Type type, EmType emType, PropertyType propertyType, string expanderDefinition, Dictionary<int, string> values)
            : base(parent, type, expanderDefinition, name, EPropertyOwner.eEm, propertyType)
        {
            EmType = emType;
            PropertyType = propertyType;
            ExpanderDefinition = expanderDefinition;
            Values = values;
            // Every path below leaves both the GUI type and the default GUI type as ComboBox.
            IPropertyImplementationGUI.EGuiType guiType = IPropertyImplementationGUI.EGuiType.ComboBox;
            IPropertyImplementationGUI.EGuiType defaultGuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
            

            // These two names, matched exactly and case-sensitively, are the only ones that mark
            // the property as a state-change property.
            if ( name == "AlarmStateProperty" || name == "ConnectionState")
            {
                base.PropertyImplementationGUI.StateChangeProperty = true;
            }

            // Defaults used by property types the switch below does not change, such as Indication
            // and Information: grey value shown, default grey on, indicator off.
            bool showGreyValue = true;
            bool defaultGreyValue = true;

            EIndicatorStatus indicatorStatus = EIndicatorStatus.eIndicatorOff;

            // Starts as the caller's EmType and is replaced by eenum as soon as at least one named
            // value exists.
            EmType emTypeTemp = emType;

            if (values.Count == 0)
            {
                guiType = IPropertyImplementationGUI.EGuiType.ComboBox;
            }
            else
            {
                guiType = IPropertyImplementationGUI.EGuiType.ComboBox;
                emTypeTemp = EmType.eenum;
                int cnt = 0;
                // Walks the values in the dictionary's enumeration order. Each text goes into both
                // the extra and the visible value lists, and the running position is paired with
                // the key for translation. Example: {10: "Off", 20: "On"} adds "Off" and "On" to
                // both lists and makes the calls AddToEnumTranslation(0, 10) and
                // AddToEnumTranslation(1, 20).
                foreach (KeyValuePair<int, string> t in values)
                {
                    base.PropertyImplementationGUI.GetExtraInfoValues().Add(t.Value);
                    base.PropertyImplementationGUI.VisibleInfoValues.Add(t.Value);
                    base.PropertyImplementationGUI.AddToEnumTranslation(cnt, t.Key);
                    ++cnt;
                }
            }

            // Outcomes: Reading and ReadThrough turn the indicator on and default grey off.
            // Setting turns the indicator on, keeps default grey on and hides the grey value.
            // DatabaseProperty, WriteThrough and CachedWriteThrough only hide the grey value. All
            // other types keep the defaults.
            switch (propertyType)
            {
                    case PropertyType.Reading:
                    case PropertyType.ReadThrough:

                    indicatorStatus = EIndicatorStatus.eIndicatorOn;
                    defaultGuiType = guiType;
                    guiType = IPropertyImplementationGUI.EGuiType.ComboBox;
                    defaultGreyValue = false;
                    break;

                    case PropertyType.Setting:
                    indicatorStatus = EIndicatorStatus.eIndicatorOn;
                    defaultGuiType = IPropertyImplementationGUI.EGuiType.ComboBox;
                    defaultGreyValue = true;
                    showGreyValue = false;
                    break;

                    case PropertyType.DatabaseProperty:
                    showGreyValue = false;
                    break;

                    case PropertyType.WriteThrough:
                    case PropertyType.CachedWriteThrough:
                    showGreyValue = false;
                    break;

                    default: break;
            }
            // The behaviour's property type comes from EmPropertyType, not from the local
            // propertyType argument; the remaining arguments are fixed.
            var newBehaviour = new GuiPropertyBehaviour(guiType, defaultGuiType, true, showGreyValue, defaultGreyValue,
                                          emTypeTemp, indicatorStatus, EmPropertyType, null, true, false,80);
            PropertyBehaviours.Add(newBehaviour);
        }

        /// <summary>
        /// Overridden to do nothing, so no behaviours are loaded through this method; the one added
        /// by the constructor is what this class supplies.
        /// </summary>
        public override void LoadPropertyBehaviours()
        {
            return;
        }

        /// <summary>
        /// Measured values go to the visible list for Indication, WriteThrough, CachedWriteThrough,
        /// Reading and ReadThrough. Setting depends on the active behaviour. DatabaseProperty and
        /// Information only log, and any other property type does nothing.
        /// </summary>
        public override void UpdateMeasuredPropertyValue(string value, PropertyData propdata, bool valueValid, bool isDirty = false)
        {
            // The log line reads PropertyBehaviours[ActiveBehaviour] on every call, so
            // ActiveBehaviour must index an existing behaviour. The value logged here is still
            // untranslated.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value,PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
            // From here on, the value is the translated form that the per-type log lines and
            // update calls receive.
            value = this.GetTranslatedValue(value);

            switch (PropertyType)
            {
                case PropertyType.DatabaseProperty:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY DATABASE UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4} NO ACTION!", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    break;

                case PropertyType.Indication:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY INDICATION UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    this.UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
                    break;

                case PropertyType.WriteThrough:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY WRITETHROUGH UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    this.UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
                    break;

                case PropertyType.CachedWriteThrough:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY CACHEDWRITETHROUGH UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    this.UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
                    break;

                case PropertyType.Setting:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY SETTING UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    // A Setting shown with a Reading behaviour places the measured value in the
                    // visible list; any other active behaviour sends it to the extra list.
                    if (PropertyBehaviours[ActiveBehaviour].EmPropertyType == PropertyType.Reading)
                    {
                        this.UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
                    }
                    else
                    {
                        this.UpdateMeasuredPropertyValueToExtraValues(value, propdata, valueValid);
                    }
                    break;

                case PropertyType.Reading:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY READING UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    this.UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
                    break;

                case PropertyType.ReadThrough:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY READTHROUGH UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    this.UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
                    break;

                case PropertyType.Information:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY INFORMATION UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4} NO ACTION!", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    break;

            }

        }

        /// <summary>
        /// Routing here is not the same as for measured values. Reading sends configured values to
        /// the extra list, while Setting, DatabaseProperty and Information send them to the visible
        /// list. WriteThrough and ReadThrough only log, and CachedWriteThrough and types not listed
        /// are ignored.
        /// </summary>
        public override void UpdateConfiguredPropertyValue(string value, PropertyData propdata, bool valueValid )
        {
            value = this.GetTranslatedValue(value);
            switch (PropertyType)
            {
                case PropertyType.DatabaseProperty:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY DATABASE UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    this.UpdateConfiguredPropertyValueToVisibleValues(value, propdata, valueValid);
                    break;

                case PropertyType.Indication:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY INDICATION UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    // For an Indication, the configured value is never displayed. Conditions are
                    // checked, validity is set from valueValid, and the visible text and selection
                    // are cleared. Only then does the post-condition check see the translated
                    // value.
                    CheckPropertyCondition();
                    ValidProperty = valueValid;
                    // An empty text together with selection index -1 leaves the combo box with
                    // nothing selected.
                    base.PropertyImplementationGUI.VisibleInfoValue = "";
                    base.PropertyImplementationGUI.SetSelectedVisibleItemsIndex(-1);
                    CheckPostPropertyCondition(value);
                    break;

                case PropertyType.WriteThrough:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY WRITETHROUGH UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4} NO ACTION!", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    break;

                case PropertyType.Setting:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY SETTING UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    this.UpdateConfiguredPropertyValueToVisibleValues(value, propdata, valueValid);
                    break;

                case PropertyType.Reading:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY READING UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    // For a Reading, the visible list holds the measured value, so the configured
                    // value is shown as extra information.
                    this.UpdateConfiguredPropertyValueToExtraValues(value, propdata, valueValid);
                    break;

                case PropertyType.ReadThrough:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY READTHROUGH UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4} NO ACTION!", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    break;

                case PropertyType.Information:
                    Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "UNKNOWNPROPERTY INFORMATION UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}", Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());
                    this.UpdateConfiguredPropertyValueToVisibleValues(value, propdata, valueValid);
                    break;
            }

        }


    }
}
