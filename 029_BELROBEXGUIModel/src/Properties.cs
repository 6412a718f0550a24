/*
 * Defines the GUI-side property kinds, each a PropertyGui<T> subclass that fixes one PropertyType
 * and decides where incoming values land. Values arrive through UpdateConfiguredPropertyValue and
 * UpdateMeasuredPropertyValue, and each override first writes a debug line. The overrides that act
 * then pass the value through GetTranslatedValue and hand it to a base routine that fills either
 * the visible values or the extra values. A kind that ignores one of the two streams only logs
 * that stream, marked NO ACTION. Public constructors wrap a common and a GUI implementation
 * object, while the protected ones let the base build the property from a type and receive the
 * kind's own PropertyType.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.GuiRD;
using System;
using System.Linq;

namespace BELROBEX.GUIModel
{
  #region In/Out Properties

    // we are only interested in values from the Ndac, so the in out is not interesting for the GUI
    public class Information<T> : PropertyGui<T>
    {
        /// <summary>
        /// Wraps existing common and GUI implementation objects; parent must implement
        /// IPropertyContainer or the cast throws InvalidCastException. Once the base has stored the
        /// common implementation, a common implementation reporting any PropertyType other than
        /// Information is rejected with an exception, so a mismatched pairing fails at
        /// construction.
        /// </summary>
        public Information (IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI,  string expanderDefinition)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            if (this.PropertyImplementationCommon.GetPropertyType() != PropertyType.Information)
                throw new Exception("Conflicting property types: " + propertyImplementationCommon.GetType().Name + "=" + propertyImplementationCommon.GetPropertyType() + ", expected Information");
        }

        /// <summary>
        /// Table variant that marks the property as one cell of a table, identified by table name
        /// and row. This overload does not compare the common implementation's PropertyType with
        /// Information.
        /// </summary>
        public Information (IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI,  string expanderDefinition, string tableName, string tableRow)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;
        }

        /// <summary>
        /// Configured values are what this kind shows: the raw value is translated first and then
        /// written to the visible values, with valueValid passed along.
        /// </summary>
        public override void UpdateConfiguredPropertyValue(String value, PropertyData propdata, bool valueValid)
        {
            // The log arguments index PropertyBehaviours with ActiveBehaviour, so ActiveBehaviour
            // must be a valid index even for this debug line; the same holds in every update
            // method in this file.
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "INFORMATION UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            UpdateConfiguredPropertyValueToVisibleValues(value, propdata, valueValid);
        }

        /// <summary>
        /// Measured values are only logged here; nothing is stored or shown, and isDirty is not
        /// used.
        /// </summary>
        public override void UpdateMeasuredPropertyValue(String value, PropertyData propdata, bool valueValid, bool isDirty = false)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "INFORMATION UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4} NO ACTION!",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

        }

        /// <summary>
        /// The new modifier hides the base GetPropertyType with a static method that reports this
        /// class's kind without needing an instance.
        /// </summary>
        public static new PropertyType GetPropertyType()
        {
            return PropertyType.Information;
        }
    }

    /// <summary>
    /// Counterpart of Information: measured values are translated and shown, while configured
    /// values are only logged.
    /// </summary>
    public class ReadThrough<T> : PropertyGui<T>
    {
        /// <summary>
        /// For derived classes that build from a type description. GetPropertyType() here is this
        /// class's static method, so the base receives ReadThrough as the kind. Being static, it
        /// can be called in the base-constructor argument list, where instance members cannot be
        /// used.
        /// </summary>
        protected ReadThrough(IModelElement parent, Type type, string expanderDefinition, Type serverPropType, EPropertyOwner propOwner)
            : base(parent, type, expanderDefinition, serverPropType, propOwner, GetPropertyType())
        {
        }

        public ReadThrough(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI,  string expanderDefinition)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            // Same guard as the other kinds, here expecting ReadThrough from the common
            // implementation.
            if (this.PropertyImplementationCommon.GetPropertyType() != PropertyType.ReadThrough)
                throw new Exception("Conflicting property types: " + propertyImplementationCommon.GetType().Name + "=" + propertyImplementationCommon.GetPropertyType() + ", expected ReadThrough");
        }

        /// <summary>
        /// Configured values are ignored apart from the debug line.
        /// </summary>
        public override void UpdateConfiguredPropertyValue(String value, PropertyData propdata, bool valueValid)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "READTHROUGH UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4} NO ACTION!",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());
        }

        /// <summary>
        /// This is the only kind that passes isDirty on to the visible-value update; the other
        /// kinds call the overload without it.
        /// </summary>
        public override void UpdateMeasuredPropertyValue(String value, PropertyData propdata, bool valueValid, bool isDirty = false)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "READTHROUGH UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}, Dirty: {5}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString(), isDirty);

            value = GetTranslatedValue(value);

            UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid, isDirty);
        }

        public static new PropertyType GetPropertyType()
        {
            return PropertyType.ReadThrough;
        }
    }

    /// <summary>
    /// Splits the two streams: configured values go to the extra values and measured values go to
    /// the visible values.
    /// </summary>
    public class Reading<T> : PropertyGui<T>
    {
        protected Reading(IModelElement parent, Type type, string expanderDefinition, Type serverPropType, EPropertyOwner propOwner)
            : base(parent, type, expanderDefinition, serverPropType, propOwner, GetPropertyType())
        {
        }

        public Reading (IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI,  string expanderDefinition)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            if (this.PropertyImplementationCommon.GetPropertyType() != PropertyType.Reading)
                throw new Exception("Conflicting property types: " + propertyImplementationCommon.GetType().Name + "=" + propertyImplementationCommon.GetPropertyType() + ", expected Reading");
        }

        /// <summary>
        /// Table variant; as with Information, it sets the table name and row and skips the
        /// PropertyType comparison.
        /// </summary>
        public Reading(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI, string expanderDefinition, string tableName, string tableRow)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;
        }

        /// <summary>
        /// The translated configured value is written to the extra values, leaving the visible
        /// values for measurements.
        /// </summary>
        public override void UpdateConfiguredPropertyValue(String value, PropertyData propdata, bool valueValid)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "READING UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            UpdateConfiguredPropertyValueToExtraValues(value, propdata, valueValid);
        }

        /// <summary>
        /// The translated measured value goes to the visible values, without the isDirty flag.
        /// </summary>
        public override void UpdateMeasuredPropertyValue(String value, PropertyData propdata, bool valueValid, bool isDirty = false)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "READING UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
        }

        public static new PropertyType GetPropertyType()
        {
            return PropertyType.Reading;
        }
    }

    /// <summary>
    /// Configured values are only logged; measured values are translated and shown as visible
    /// values.
    /// </summary>
    public class WriteThrough<T> : PropertyGui<T>
    {
        protected WriteThrough(IModelElement parent, Type type, string expanderDefinition, Type serverPropType, EPropertyOwner propOwner)
            : base(parent, type, expanderDefinition, serverPropType, propOwner, GetPropertyType())
        {
        }

        public WriteThrough (IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI,  string expanderDefinition)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            this.PropertyImplementationCommon.GetPropertyType();
        }

        /// <summary>
        /// Table variant that records the table name and row for this property.
        /// </summary>
        public WriteThrough(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI, string expanderDefinition, string tableName, string tableRow)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;
        }

        public override void UpdateConfiguredPropertyValue(String value, PropertyData propdata, bool valueValid)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "WRITETHROUGH UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4} NO ACTION!",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());
        }

        /// <summary>
        /// The translated measured value is written to the visible values; isDirty is not
        /// forwarded.
        /// </summary>
        public override void UpdateMeasuredPropertyValue(String value, PropertyData propdata, bool valueValid, bool isDirty = false)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "WRITETHROUGH UpdateMeasuredPropertyValue UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
        }

        public static new PropertyType GetPropertyType()
        {
            return PropertyType.WriteThrough;
        }
    }

    /// <summary>
    /// Configured values only drive the condition checks and clear the display, while measured
    /// values are translated and shown.
    /// </summary>
    public class Indication<T> : PropertyGui<T>
    {
        protected Indication(IModelElement parent, Type type, string expanderDefinition, Type serverPropType, EPropertyOwner propOwner)
            : base(parent, type, expanderDefinition, serverPropType, propOwner, GetPropertyType())
        {
        }

        public Indication (IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI,  string expanderDefinition)
            :
            base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            if (PropertyImplementationCommon.GetPropertyType() != PropertyType.Indication)
                throw new Exception("Conflicting property types: " + propertyImplementationCommon.GetType().Name + "=" + propertyImplementationCommon.GetPropertyType() + ", expected Indication");
        }

        /// <summary>
        /// Table variant; it sets the table fields and does not compare the common implementation's
        /// PropertyType with Indication.
        /// </summary>
        public Indication(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI, string expanderDefinition, string tableName, string tableRow)
            :
            base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;
        }

        /// <summary>
        /// A configured value does not fill a display slot. The pre-condition check runs first,
        /// then the visible text is cleared and the selection reset, and only the post-condition
        /// check receives the translated value.
        /// </summary>
        public override void UpdateConfiguredPropertyValue(String value, PropertyData propdata, bool valueValid)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "INDICATION UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, PropertyBehaviours[ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            CheckPropertyCondition();

            // The validity flag is still recorded even though the value itself is not displayed.
            ValidProperty = valueValid;
            PropertyImplementationGUI.VisibleInfoValue = "";
            // An index of -1 leaves no entry of the visible items selected.
            PropertyImplementationGUI.SetSelectedVisibleItemsIndex(-1);

            CheckPostPropertyCondition(value);
        }

        /// <summary>
        /// Measured values follow the usual path: translate, then write to the visible values.
        /// </summary>
        public override void UpdateMeasuredPropertyValue(string value, PropertyData propdata, bool valueValid, bool isDirty = false)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "INDICATION UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
        }

        public static new PropertyType GetPropertyType()
        {
            return PropertyType.Indication;
        }
    }

    /// <summary>
    /// Both streams are active. Configured values always go to the visible values, and measured
    /// values go to the visible or the extra values depending on the active behaviour.
    /// </summary>
    public class Setting<T> : PropertyGui<T>
    {
        protected Setting(IModelElement parent, Type type, string expanderDefinition, Type serverPropType, EPropertyOwner propOwner)
            : base(parent, type, expanderDefinition, serverPropType, propOwner, GetPropertyType())
        {
        }

        public Setting (IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI,  string expanderDefinition)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            if (this.PropertyImplementationCommon.GetPropertyType() != PropertyType.Setting)
                throw new Exception("Conflicting property types: " + propertyImplementationCommon.GetType().Name + "=" + propertyImplementationCommon.GetPropertyType() + ", expected Setting");
        }

        public Setting(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI, string expanderDefinition, string tableName, string tableRow)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            this.TableProperty = true;
            this.TableName = tableName;
            this.TableRow = tableRow;
        }

        /// <summary>
        /// The translated configured value fills the visible values.
        /// </summary>
        public override void UpdateConfiguredPropertyValue(String value, PropertyData propdata, bool valueValid)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SETTING UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            UpdateConfiguredPropertyValueToVisibleValues(value, propdata, valueValid);
        }

        /// <summary>
        /// The measured path depends on which behaviour is active, checked below after translation.
        /// </summary>
        public override void UpdateMeasuredPropertyValue(String value, PropertyData propdata, bool valueValid, bool isDirty = false)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "SETTING UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            // When the active behaviour treats this setting as a Reading, the measurement takes
            // the visible slot. For any other behaviour, such as Setting, it goes to the extra
            // values, next to the configured value that is shown as visible.
            if (PropertyBehaviours[ActiveBehaviour].EmPropertyType == PropertyType.Reading)
            {
                UpdateMeasuredPropertyValueToVisibleValues(value, propdata, valueValid);
            }
            else
            {
                UpdateMeasuredPropertyValueToExtraValues(value, propdata, valueValid);
            }
        }

        public static new PropertyType GetPropertyType()
        {
            return PropertyType.Setting;
        }
    }

    #endregion

    #region Unified Properties

    /// <summary>
    /// Unified kind that takes its value only from the configured stream; measured updates are
    /// logged and dropped.
    /// </summary>
    public class DatabaseProperty<T> : PropertyGui<T>
    {
        protected DatabaseProperty(IModelElement parent, Type type, string expanderDefinition,Type serverPropType,  EPropertyOwner propOwner)
            : base(parent, type, expanderDefinition, serverPropType, propOwner, GetPropertyType())
        {
        }

        /// <summary>
        /// Overload that passes a network definition string to the base instead of a server
        /// property type.
        /// </summary>
        protected DatabaseProperty(IModelElement parent, Type type, string expanderDefinition, string networkDefinition, EPropertyOwner propOwner)
            : base(parent, type, expanderDefinition, networkDefinition, propOwner, GetPropertyType())
        {
        }

        /// <summary>
        /// Rejects a common implementation whose PropertyType is not DatabaseProperty.
        /// </summary>
        public DatabaseProperty (IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationGUI propertyImplementationGUI,  string expanderDefinition)
            : base((IPropertyContainer)parent, propertyImplementationCommon, propertyImplementationGUI, expanderDefinition)
        {
            if (this.PropertyImplementationCommon.GetPropertyType() != PropertyType.DatabaseProperty)
                throw new Exception("Conflicting property types: " + propertyImplementationCommon.GetType().Name + "=" + propertyImplementationCommon.GetPropertyType() + ", expected DatabaseProperty");
        }

        /// <summary>
        /// The translated configured value is written to the visible values.
        /// </summary>
        public override void UpdateConfiguredPropertyValue(String value, PropertyData propdata, bool valueValid)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "DATABASEPROPERTY UpdateConfiguredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4}",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());

            value = GetTranslatedValue(value);

            UpdateConfiguredPropertyValueToVisibleValues(value, propdata, valueValid);
        }

        /// <summary>
        /// Measured values are logged only; nothing is stored.
        /// </summary>
        public override void UpdateMeasuredPropertyValue(String value, PropertyData propdata, bool valueValid, bool isDirty = false)
        {
            Logging.Write(KnownTracer.GUI, TracingLevel.Debug, "DATABASEPROPERTY UpdateMeasuredPropertyValue: {0}, {1}, ValueValid: {2}, value {3}, Behaviour: {4} NO ACTION!",
                Element.ElementAddress, NetworkDefinition, valueValid, value, this.PropertyBehaviours[this.ActiveBehaviour].EmPropertyType.ToString());
        }

        public static new PropertyType GetPropertyType()
        {
            return PropertyType.DatabaseProperty;
        }
    }

    #endregion
}
