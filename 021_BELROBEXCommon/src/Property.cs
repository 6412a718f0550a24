/*
 * Property<T> holds one typed value of a property container. It joins a common implementation,
 * which gives the property type, default, limits and enum mapping, with a configured value store
 * and a measured value store. Reads go through GetPropertyData or GetValue, which pick a store
 * from the property type and the requested Selection. Writes go through SetPropertyData, where
 * each property type accepts only some SetTo modes; the SetPropertyDataWithValidation overloads
 * run GenericValidateValue first for supplied values. Errors are added to a MethodResult passed by
 * ref instead of being thrown, so callers check result.Success after each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BELROBEX.Common
{
    public abstract class Property<T> : IProperty, IDisposable
    {
        /// <summary>
        /// Defaults to the runtime type name of the common implementation. It is used by ToString,
        /// equality, hashing and the built property identifier.
        /// </summary>
        private string name;
        private Model.IPropertyContainer parent;
        /// <summary>
        /// Set only in the constructor and never replaced. Nearly every method dereferences it to
        /// get the property type, default value and validation limits.
        /// </summary>
        private IPropertyImplementationCommon<T> propertyImplementationCommon;
        private IPropertyImplementationSNMP propertyImplementationSNMP;
        private IPropertyImplementationGUI propertyImplementationGUI;
        /// <summary>
        /// Store for the configured side of the value, assigned from outside. Configured reads and
        /// writes use it without a null check, so it must be set before those calls for types that
        /// use it.
        /// </summary>
        private IConfiguredValue<T> configuredValue;
        /// <summary>
        /// Store for the measured side of the value, assigned from outside. Measured reads and
        /// writes use it without a null check, so it must be set before those calls for types that
        /// use it.
        /// </summary>
        private IMeasuredValue<T> measuredValue;
        /// <summary>
        /// Both SNMP slots stay null until ConfigureStandbySnmpImplementation runs.
        /// SwitchActiveAndStandbySnmp does nothing while either one is null.
        /// </summary>
        private IPropertyImplementationSNMP activeSnmpImpl;
        private IPropertyImplementationSNMP standbySnmpImpl;

        public string Name
        {
            get { return name; }
            set { name = value; }
        }

        public Model.IPropertyContainer Parent
        {
            get { return parent; }
            protected set { parent = value; }
        }

        public IPropertyImplementationSNMP PropertyImplementationSNMP
        {
            get { return propertyImplementationSNMP; }
            protected set { propertyImplementationSNMP = value; }
        }

        public IPropertyImplementationGUI PropertyImplementationGUI
        {
            get { return propertyImplementationGUI; }
            protected set { propertyImplementationGUI = value; }
        }

        /// <summary>
        /// Null here makes GetPropertyIdentifier build an identifier from Name through the owner. A
        /// derived class can return a fixed identifier instead.
        /// </summary>
        public virtual PropertyIdentifier PropertyIdentifier
        {
            get { return null; }
        }

        /// <summary> First the PropertyImplementationCommon is read, then the PropertyValueImplementationData or
        /// PropertyCommandImplementationData is read. When all these files are read it is possible to read all
        /// sorts of properties, use notifications and validate the properties (using the read information)
        /// </summary>
        public virtual IPropertyImplementationCommon<T> PropertyImplementationCommon
        {
            get { return propertyImplementationCommon; }
        }

        public IMeasuredValue<T> MeasuredValue
        {
            get { return measuredValue; }
            set { measuredValue = value; }
        }

        public IConfiguredValue<T> ConfiguredValue
        {
            get { return configuredValue; }
            set { configuredValue = value; }
        }

        protected Property(Model.IPropertyContainer parent, IPropertyImplementationCommon<T> propertyImplementationCommon)
        {
            this.parent = parent;
            // The constructor dereferences the implementation at once, so a null argument throws
            // NullReferenceException. Example: an implementation of class FooImpl gives the
            // property the Name "FooImpl".
            name = propertyImplementationCommon.GetType().Name;
            this.propertyImplementationCommon = propertyImplementationCommon;
        }

        /// <summary>
        /// Only a derived class can change this, because the setter is protected and nothing in
        /// this class assigns it.
        /// </summary>
        public bool IsDisposed { get; protected set; }

        /// <summary>
        /// Empty in the base class, so Dispose() has an effect only when a derived class overrides
        /// this method.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// The data must be a GenericPropertyData&lt;T&gt;. For any other type the as-cast yields
        /// null and reading Value throws. Checks run in order and stop at the first failure: the
        /// implementation's own ValidateValue, then the string whitelist, or for int the enum list
        /// or enum type, then maximum, minimum and step. Types other than string and int get only
        /// the first check.
        /// </summary>
        public void GenericValidateValue(PropertyData data, ref MethodResult result)
        {
            T value = (data as GenericPropertyData<T>).Value;
            // The implementation's check comes first. If it adds an error, none of the later
            // checks run.
            PropertyImplementationCommon.ValidateValue(value, ref result);
            if (result.Success)
            {
                string stringValue = value as string;
                if (stringValue != null)
                {
                    // An empty list means the property has no whitelist, so any string passes this
                    // step.
                    List<string> validStringValues = PropertyImplementationCommon.GetValidStringValues();
                    if (validStringValues.Count > 0)
                    {
                        if (!validStringValues.Contains(stringValue))
                        {
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.validateValueFailed, this.Name));
                            return;
                        }
                    }
                }
                else if (typeof(T) == typeof(int))
                {
                    // Reached only when T is int, so the conversion just unboxes the same number.
                    var intValue = Convert.ToInt32(value);
                    // An explicit list of allowed values takes priority. The enum type's defined
                    // values are consulted only when this list is empty.
                    List<int> validValues = PropertyImplementationCommon.GetValidEnumValues();
                    if (validValues.Count > 0)
                    {
                        if (!validValues.Contains(intValue))
                        {
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.validateValueNoEnumValue));
                            return;
                        }
                    }
                    else if (PropertyImplementationCommon.GetEnumType() != null && System.Enum.GetValues(PropertyImplementationCommon.GetEnumType()).Length > 0)
                    {
                        // The value must be a defined member of the enum type. Example: for an
                        // enum with members 0 and 1, the value 2 fails. An enum type with no
                        // members skips this check.
                        if (!System.Enum.IsDefined(PropertyImplementationCommon.GetEnumType(), intValue))
                        {
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.validateValueNoEnumValue));
                            return;
                        }
                    }

                    // -1 is the "no limit" sentinel for maximum, minimum and step. As a result a
                    // real bound of -1 cannot be expressed.
                    if (PropertyImplementationCommon.GetMaximum() != -1 && intValue > PropertyImplementationCommon.GetMaximum())
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.validateValueExceedsMaximum));
                        return;
                    }
                    if (PropertyImplementationCommon.GetMinimum() != -1 && intValue < PropertyImplementationCommon.GetMinimum())
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.validateValueBelowMinimum));
                        return;
                    }
                    // The step is counted from the minimum and is checked only when both are set.
                    // Example: minimum 10, step 5: value 23 gives (23-10)%5 = 3 and fails, while
                    // 25 gives 0 and passes.
                    if (PropertyImplementationCommon.GetStepSize() != -1 &&
                        PropertyImplementationCommon.GetMinimum() != -1 &&
                        (intValue - PropertyImplementationCommon.GetMinimum()) % PropertyImplementationCommon.GetStepSize() != 0)
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.validateValueIllegalStep));
                    }
                }
            }
        }

        /// <summary>
        /// The same type whose name the constructor uses as the default Name.
        /// </summary>
        public Type GetCommonImplementationType()
        {
            return (PropertyImplementationCommon.GetType());
        }

        /// <summary>
        /// Always returns a GenericPropertyData&lt;T&gt;, even on failure. The result carries the
        /// default value with ValueNotValid true unless a store read succeeded.
        /// </summary>
        public virtual PropertyData GetPropertyData(Selection select, ref MethodResult result)
        {
            PropertyIdentifier propId = GetPropertyIdentifier();
            GenericPropertyData<T> propData = new GenericPropertyData<T>();
            propData.PropertyId = propId;
            // Setting Value clears ValueNotValid, so the flag must be raised again after this
            // line. A later successful store read clears it again when it assigns Value.
            propData.Value = PropertyImplementationCommon.GetDefaultValue();
            propData.ValueNotValid = true;
            // The base GetAlarmState returns an empty AlarmState. Derived classes can override it
            // to report real alarms.
            propData.AlarmState = this.GetAlarmState();
            switch (PropertyImplementationCommon.GetPropertyType())
            {
                // DatabaseProperty and Information serve only the Configured selection. A Measured
                // request adds propertyValueNotValid and returns the flagged default.
                case PropertyType.DatabaseProperty:
                    propData.CanBeSet = true;
                    if (select == Selection.Configured)
                    {
                        var configVal = ConfiguredValue.Get(ref result);
                        if (result.Success)
                        {
                            propData.Value = configVal;
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                    }
                    break;
                case PropertyType.Information:
                    if (select == Selection.Configured)
                    {
                        var configVal = ConfiguredValue.Get(ref result);
                        if (result.Success)
                        {
                            propData.Value = configVal;
                        }
                    }
                    else
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                    }
                    break;
                // These three types serve only Measured, through the store's Get. A Configured
                // request is rejected.
                case PropertyType.Indication:
                case PropertyType.CachedWriteThrough:
                case PropertyType.CachedReadThrough:
                    if (select == Selection.Configured)
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                    }
                    else
                    {
                        var measVal = MeasuredValue.Get(ref result);
                        if (result.Success)
                        {
                            propData.Value = measVal;
                        }
                    }
                    break;
                // These types use Read instead of Get. On failure they add propertyValueNotValid
                // on top of whatever error Read itself reported.
                case PropertyType.WriteThrough:
                case PropertyType.ReadThrough:
                    if (select == Selection.Configured)
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                    }
                    else
                    {
                        var measVal = MeasuredValue.Read(ref result);
                        if (result.Success)
                        {
                            propData.Value = measVal;
                        }
                        else
                        {
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyValueNotValid));
                        }
                    }
                    break;
                // Setting and Reading serve both selections and are the only types besides
                // DatabaseProperty marked settable.
                case PropertyType.Setting:
                case PropertyType.Reading:
                    propData.CanBeSet = true;
                    if (select == Selection.Configured)
                    {
                        var configVal = configuredValue.Get(ref result);
                        if (result.Success)
                        {
                            propData.Value = configVal;
                        }
                    }
                    else
                    {
                        var measVal = measuredValue.Get(ref result);
                        if (result.Success)
                        {
                            propData.Value = measVal;
                        }
                    }
                    break;
                // Types not listed here leave result untouched and return the default value
                // flagged as not valid.
                default:
                    break;
            }
            return propData;
        }

        /// <summary>
        /// Returns default(S) when the read fails or when T is not one of int, uint, UInt64, string
        /// or bool; for example an Int64 property gives default(S). Convert.ChangeType can throw on
        /// incompatible values. Example: int 5 read as string gives "5", while string "abc" read as
        /// int throws FormatException.
        /// </summary>
        public S GetPropertyValue<S>(Selection select, ref MethodResult result)
        {
            S returnValue = default(S);
            PropertyData propertyData = GetPropertyData(select, ref result);
            if (result.Success)
            {
                // GetPropertyData only builds GenericPropertyData<T>, so at most one of these
                // branches matches.
                if (propertyData is GenericPropertyData<int>)
                {
                    returnValue = (S)Convert.ChangeType((propertyData as GenericPropertyData<int>).Value, typeof(S));
                }
                if (propertyData is GenericPropertyData<uint>)
                {
                    returnValue = (S)Convert.ChangeType((propertyData as GenericPropertyData<uint>).Value, typeof(S));
                }
                if (propertyData is GenericPropertyData<UInt64>)
                {
                    returnValue = (S)Convert.ChangeType((propertyData as GenericPropertyData<UInt64>).Value, typeof(S));
                }
                if (propertyData is GenericPropertyData<string>)
                {
                    returnValue = (S)Convert.ChangeType((propertyData as GenericPropertyData<string>).Value, typeof(S));
                }
                if (propertyData is GenericPropertyData<bool>)
                {
                    returnValue = (S)Convert.ChangeType((propertyData as GenericPropertyData<bool>).Value, typeof(S));
                }
            }
            return returnValue;
        }
        /// <summary>
        /// Returns "" when the read fails or the value type is not handled, for example Int64.
        /// </summary>
        public string GetPropertyValueAsString(Selection select, ref MethodResult result)
        {
            PropertyData propertyData = GetPropertyData(select, ref result);
            if (result.Success)
            {
                if (propertyData is GenericPropertyData<int>)
                {
                    int value = (propertyData as GenericPropertyData<int>).Value;
                    // The implementation's own mapping is tried first, and "" means it has no name
                    // for this value.
                    string strVal = PropertyImplementationCommon.EnumToString(value);
                    if (strVal != "")
                    {
                        return strVal;
                    }
                    else if (PropertyImplementationCommon.GetEnumType() != null)
                    {
                        // Enum.Parse accepts the numeric text. ToString then gives the member
                        // name, or the number itself when no member has that value. Example: with
                        // a member Off = 0, the value 0 gives "Off".
                        object localValue = System.Enum.Parse(PropertyImplementationCommon.GetEnumType(), value.ToString());
                        return localValue.ToString();
                    }
                    else
                    {
                        return value.ToString();
                    }
                }
                else if (propertyData is GenericPropertyData<string>)
                {
                    return (propertyData as GenericPropertyData<string>).Value;
                }
                else if (propertyData is GenericPropertyData<bool>)
                {
                    return (propertyData as GenericPropertyData<bool>).Value.ToString();
                }
                else if (propertyData is GenericPropertyData<ulong>)
                {
                    return (propertyData as GenericPropertyData<ulong>).Value.ToString();
                }
                else if (propertyData is GenericPropertyData<uint>)
                {
                    return (propertyData as GenericPropertyData<uint>).Value.ToString();
                }
            }
            return "";
        }

        /// <summary>
        /// Uses forced = false.
        /// </summary>
        public virtual bool SetPropertyData(PropertyData data, SetTo setTo, ref MethodResult result)
        {
            return SetPropertyData(data, setTo, ref result, false);
        }

        /// <summary>
        /// Derived command properties return true. WriteThrough writes then reset the measured
        /// store to the default value after each supplied write.
        /// </summary>
        public virtual bool IsCommandProperty()
        {
            return false;
        }

        /// <summary>
        /// The return value becomes true only on configured-store paths (DatabaseProperty, Setting,
        /// Reading). Measured-only writes report success just through result. Property types with
        /// no case here, such as CachedReadThrough, leave result untouched and return false.
        /// </summary>
        public virtual bool SetPropertyData(PropertyData data, SetTo setTo, ref MethodResult result, bool forced)
        {
            bool returnValue = false;
            switch (PropertyImplementationCommon.GetPropertyType())
            {
                case PropertyType.DatabaseProperty:
                    switch (setTo)
                    {
                        case SetTo.SuppliedValue:
                            // The data must be a GenericPropertyData<T>, as in every branch that
                            // reads data.Value. The false second argument is the same flag the
                            // CachedWriteThrough branch fills from data.ValueNotValid.
                            returnValue = configuredValue.Set(new NullableValue<T>((data as GenericPropertyData<T>).Value, false), ref result);
                            break;
                        case SetTo.Default:
                            if (PropertyImplementationCommon.DefaultDefined)
                            {
                                // Deleting the configured entry is how the property returns to its
                                // default. DefaultSet is raised only after the delete succeeds.
                                configuredValue.Delete(true, ref result);
                                if (result.Success)
                                {
                                    returnValue = true;
                                    PropertyImplementationCommon.DefaultSet = true;
                                }
                            }
                            else
                            {
                                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyHasNoDefault, Name));
                            }
                            break;
                        case SetTo.NoValue:
                            // Stores the value with the flag set to true. DefaultSet is cleared
                            // afterwards, so the property no longer counts as being at its
                            // default.
                            returnValue = configuredValue.Set(new NullableValue<T>((data as GenericPropertyData<T>).Value, true), ref result);
                            if (result.Success)
                            {
                                PropertyImplementationCommon.DefaultSet = false;
                            }
                            break;
                        case SetTo.SuppliedValueAndWrite:
                        // Write modes are rejected for DatabaseProperty.
                        case SetTo.DefaultAndWrite:
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalSetOnProperty, Name));
                            break;
                        default:
                            // Reached only for a SetTo value outside the enum's named cases.
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownException, "Invalid enumvalue"));
                            Logging.Write(KnownTracer.Common, TracingLevel.Error, "ConfiguredProperty::SetPropertyData unknown error.");
                            break;
                    }
                    break;
                case PropertyType.Indication:
                case PropertyType.ReadThrough:
                case PropertyType.Information:
                    // NoValue is accepted as a no-op for these read-only types; every other mode
                    // is an illegal set.
                    if (setTo != SetTo.NoValue)
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalSetOnProperty, Name));
                    }
                    break;
                case PropertyType.WriteThrough:
                    switch (setTo)
                    {
                        case SetTo.SuppliedValueAndWrite:
                            // The reset for command properties below runs whether or not Write
                            // succeeded. It uses its own localResult, so a reset failure never
                            // reaches the caller's result.
                            MeasuredValue.Write((data as GenericPropertyData<T>).Value, forced, ref result);
                            if (IsCommandProperty())
                            {
                                MethodResult localResult = new MethodResult();
                                if (PropertyImplementationCommon != null)
                                {
                                    MeasuredValue.Set(new NullableValue<T>(PropertyImplementationCommon.GetDefaultValue(), false), ref localResult);
                                }
                            }
                            break;
                        case SetTo.DefaultAndWrite:
                            if (PropertyImplementationCommon.DefaultDefined)
                            {
                                // The default is written to the measured side only; no configured
                                // store is touched for WriteThrough.
                                MeasuredValue.Write(PropertyImplementationCommon.GetDefaultValue(), forced, ref result);
                            }
                            else
                            {
                                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyHasNoDefault, Name));
                            }
                            break;
                        case SetTo.SuppliedValue:
                        case SetTo.Default:
                        case SetTo.NoValue:
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalSetOnProperty, Name));
                            break;
                        default:
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownException, "Invalid enumvalue"));
                            Logging.Write(KnownTracer.Common, TracingLevel.Error, "WriteThrough::SetPropertyData unknown error.");
                            break;
                    }
                    break;
                case PropertyType.Setting:
                    switch (setTo)
                    {
                        case SetTo.SuppliedValue:
                            returnValue = ConfiguredValue.Set(new NullableValue<T>((data as GenericPropertyData<T>).Value, false), ref result);
                            break;
                        case SetTo.SuppliedValueAndWrite:
                            // The value is stored in the configured store before it is written. A
                            // failed Set skips the write, but a failed write leaves the new
                            // configured value in place.
                            returnValue = ConfiguredValue.Set(new NullableValue<T>((data as GenericPropertyData<T>).Value, false), ref result);
                            if (result.Success)
                            {
                                MeasuredValue.Write((data as GenericPropertyData<T>).Value, forced, ref result);
                            }
                            break;
                        case SetTo.Default:
                            if (PropertyImplementationCommon.DefaultDefined)
                            {
                                // Unlike the other Default paths, this one leaves the return value
                                // false even when the delete succeeds.
                                ConfiguredValue.Delete(true, ref result);
                                if (result.Success)
                                {
                                    PropertyImplementationCommon.DefaultSet = true;
                                }
                            }
                            else
                            {
                                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyHasNoDefault, Name));
                            }
                            break;
                        case SetTo.DefaultAndWrite:
                            if (PropertyImplementationCommon.DefaultDefined)
                            {
                                // Order is delete, mark DefaultSet, then write the default. If the
                                // write fails, the configured entry is already gone and DefaultSet
                                // stays true.
                                ConfiguredValue.Delete(true, ref result);
                                if (result.Success)
                                {
                                    returnValue = true;
                                    PropertyImplementationCommon.DefaultSet = true;
                                    MeasuredValue.Write(PropertyImplementationCommon.GetDefaultValue(), forced, ref result);
                                }
                            }
                            else
                            {
                                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyHasNoDefault, Name));
                            }
                            break;
                        case SetTo.NoValue:
                            returnValue = ConfiguredValue.Set(new NullableValue<T>((data as GenericPropertyData<T>).Value, true), ref result);
                            if (result.Success)
                            {
                                PropertyImplementationCommon.DefaultSet = false;
                            }
                            break;
                        default:
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownException, "Invalid enumvalue"));
                            Logging.Write(KnownTracer.Common, TracingLevel.Error, "Setting::SetPropertyData unknown error.");
                            break;
                    }
                    break;
                case PropertyType.Reading:
                    switch (setTo)
                    {
                        case SetTo.SuppliedValue:
                            returnValue = ConfiguredValue.Set(new NullableValue<T>((data as GenericPropertyData<T>).Value, false), ref result);
                            break;
                        case SetTo.Default:
                            if (PropertyImplementationCommon.DefaultDefined)
                            {
                                ConfiguredValue.Delete(true, ref result);
                                if (result.Success)
                                {
                                    returnValue = true;
                                    PropertyImplementationCommon.DefaultSet = true;
                                }
                            }
                            else
                            {
                                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyHasNoDefault, Name));
                            }
                            break;
                        case SetTo.NoValue:
                            returnValue = ConfiguredValue.Set(new NullableValue<T>((data as GenericPropertyData<T>).Value, true), ref result);
                            if (result.Success)
                            {
                                PropertyImplementationCommon.DefaultSet = false;
                            }
                            break;
                        case SetTo.SuppliedValueAndWrite:
                        // Reading rejects both write modes, so its configured value is never
                        // pushed out through this method.
                        case SetTo.DefaultAndWrite:
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalSetOnProperty, Name));
                            break;
                        default:
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownException, "Invalid enumvalue"));
                            Logging.Write(KnownTracer.Common, TracingLevel.Error, "Reading::SetPropertyData unknown error.");
                            break;
                    }
                    break;
                case PropertyType.CachedWriteThrough:
                    switch (setTo)
                    {
                        case SetTo.SuppliedValueAndWrite:
                            MeasuredValue.Write((data as GenericPropertyData<T>).Value, forced, ref result);
                            break;
                        case SetTo.DefaultAndWrite:
                            if (PropertyImplementationCommon.DefaultDefined)
                            {
                                MeasuredValue.Write(PropertyImplementationCommon.GetDefaultValue(), forced, ref result);
                            }
                            else
                            {
                                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.propertyHasNoDefault, Name));
                            }
                            break;
                        case SetTo.SuppliedValue:
                        case SetTo.Default:
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.illegalSetOnProperty, Name));
                            break;
                        case SetTo.NoValue:
                            // NoValue writes nothing here, but still reaches the caching step
                            // below.
                            break;
                        default:
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownException, "Invalid enumvalue"));
                            Logging.Write(KnownTracer.Common, TracingLevel.Error, "CachedWriteThrough::SetPropertyData unknown error.");
                            break;
                    }
                    // In every mode that leaves result successful, the caller's data value and its
                    // ValueNotValid flag are stored in the measured store. So data must be a
                    // GenericPropertyData<T> even for NoValue and DefaultAndWrite.
                    if (result.Success)
                    {
                        MeasuredValue.Set(new NullableValue<T>((data as GenericPropertyData<T>).Value, data.ValueNotValid), ref result);
                    }
                    break;
            }
            return returnValue;
        }

        public bool SetPropertyDataWithValidation(PropertyData data, SetTo setTo, ref MethodResult result)
        {
            // Uses forced = false.
            return SetPropertyDataWithValidation(data, setTo, ref result, false);
        }

        public bool SetPropertyDataWithValidation(PropertyData data, SetTo setTo, ref MethodResult result, bool forced)
        {
            bool returnValue = false;
            // Only supplied values are validated. Default and NoValue modes go straight to
            // SetPropertyData.
            if (setTo == SetTo.SuppliedValue || setTo == SetTo.SuppliedValueAndWrite)
            {
                GenericValidateValue(data, ref result);
            }
            // A failed validation stops the set, so neither store is touched.
            if (result.Success)
            {
                returnValue = SetPropertyData(data, setTo, ref result, forced);
            }
            return returnValue;
        }

        public bool SetPropertyDataWithValidation(string value, SetTo setTo, ref MethodResult result)
        {
            PropertyData data;
            return SetPropertyDataWithValidation(value, setTo, out data, ref result);
        }

        /// <summary>
        /// Converts the text to T and then validates and sets it with forced = false. The out data
        /// is assigned before validation, so the caller gets the parsed data even when the set is
        /// rejected.
        /// </summary>
        public bool SetPropertyDataWithValidation(string value, SetTo setTo, out PropertyData data, ref MethodResult result)
        {
            PropertyIdentifier propId = GetPropertyIdentifier();
            GenericPropertyData<T> propData = new GenericPropertyData<T>();
            propData.PropertyId = propId;

            // -1 means the implementation has no mapping for the text. A mapping that really
            // yields -1 cannot be told apart from no match.
            int intVal = PropertyImplementationCommon.StringToEnum(value);
            if (intVal != -1)
            {
                propData.Value = (T)Convert.ChangeType(intVal, typeof(T));
            }
            else
            {
                Object myVal = value;
                if (PropertyImplementationCommon.GetEnumType() != null)
                {
                    // Enum.Parse throws ArgumentException for text that names no member. The
                    // unboxing cast to int needs an enum whose underlying type is int.
                    myVal = (int)System.Enum.Parse(PropertyImplementationCommon.GetEnumType(), value);
                }
                // Plain text goes through Convert.ChangeType. Example: "42" becomes 42 for an int
                // property, and "true" becomes true for a bool one; text that does not parse
                // throws.
                propData.Value = (T)Convert.ChangeType(myVal, typeof(T));
            }
            data = propData;
            return SetPropertyDataWithValidation(propData, setTo, ref result);
        }

        /// <summary>
        /// An identifier from the PropertyIdentifier override wins. Otherwise a new one is made
        /// from Name and the owner completes it, so owner must be non-null in that case.
        /// </summary>
        public PropertyIdentifier GetPropertyIdentifier(Model.IPropertyContainer owner)
        {
            PropertyIdentifier propId = PropertyIdentifier;
            if (propId == null)
            {
                propId = new PropertyIdentifier(this.Name);
                owner.CompletePropertyIdentifier(ref propId);
            }
            return propId;

        }

        public PropertyIdentifier GetPropertyIdentifier()
        {
            return GetPropertyIdentifier(Parent);
        }

        public virtual Type ValueType
        {
            get { return typeof(T); }
        }

        public bool GetValueViaNotifyPropertyChanged
        {
            // True only when a derived class overrides NotifyPropertyChanged with a non-null
            // action.
            get { return NotifyPropertyChanged != null; }
        }

        public virtual Action<Selection> NotifyPropertyChanged
        {
            get { return null; }
        }

        /// <summary>
        /// Picks the store the same way as GetPropertyData, but uses a local MethodResult, so
        /// failures only raise ValueNotValid and never reach a caller. A selection the property
        /// type does not serve, or an unlisted type, returns the freshly constructed
        /// NullableValue&lt;T&gt; untouched.
        /// </summary>
        public NullableValue<T> GetValue(Selection selection)
        {
            NullableValue<T> value = new NullableValue<T>();
            MethodResult GetResult = new MethodResult();
            switch (PropertyImplementationCommon.GetPropertyType())
            {
                case PropertyType.DatabaseProperty:
                case PropertyType.Information:
                    if (selection == Selection.Configured)
                    {
                        value.Value = configuredValue.Get(ref GetResult);
                        if (!GetResult.Success)
                        {
                            value.ValueNotValid = true;
                        }
                    }
                    break;
                case PropertyType.Indication:
                case PropertyType.CachedWriteThrough:
                case PropertyType.CachedReadThrough:
                    if (selection == Selection.Measured)
                    {
                        value.Value = MeasuredValue.Get(ref GetResult);
                        if (!GetResult.Success)
                        {
                            value.ValueNotValid =true;
                        }
                    }
                    break;
                case PropertyType.WriteThrough:
                case PropertyType.ReadThrough:
                    if (selection == Selection.Measured)
                    {
                        value.Value = MeasuredValue.Read(ref GetResult);
                        if (!GetResult.Success)
                        {
                            value.ValueNotValid = true;
                        }
                    }
                    break;
                case PropertyType.Setting:
                case PropertyType.Reading:
                    if (selection == Selection.Configured)
                    {
                        value.Value = configuredValue.Get(ref GetResult);
                        if (!GetResult.Success)
                        {
                            value.ValueNotValid = true;
                        }
                    }
                    else
                    {
                        value.Value = measuredValue.Get(ref GetResult);
                        if (!GetResult.Success)
                        {
                            value.ValueNotValid = true;
                        }
                    }						
                break;
            }
            return value;
        }

        public override string ToString()
        {
            return Name;
        }

        /// <summary>
        /// Two properties are equal when they have the same T, the same Name, and both configured
        /// and measured sides match. A store Get that fails makes the properties unequal. If one
        /// side has a store and the other lacks it, they are unequal.
        /// </summary>
        public override bool Equals(object obj)
        {
            bool result = false;
            Property<T> property = obj as Property<T>;
            // One MethodResult is shared by every Get made during this comparison.
            MethodResult ExtractResult = new MethodResult();

            if (property != null)
            {
                if (this == property)
                {
                    return true;
                }
                // Names are compared first. If they differ, neither store is read.
                result = property.Name.Equals(Name);
                if (result)
                {
                    if (ConfiguredValue != null)
                    {
                        T configValue = ConfiguredValue.Get(ref ExtractResult);
                        if (!ExtractResult.Success)
                        {
                            return false;
                        }
                        // A null configured value on this side counts as equal only if the other
                        // store also returns null without error.
                        if (configValue != null)
                        {
                            if (property.ConfiguredValue == null)
                            {
                                return false;
                            }
                            T configValueOther = property.ConfiguredValue.Get(ref ExtractResult);
                            if (!ExtractResult.Success)
                            {
                                return false;
                            }
                            result = ValuesAreEqual(configValue, configValueOther);
                        }
                        else
                        {
                            if (property.ConfiguredValue != null)
                            {
                                result = property.ConfiguredValue.Get(ref ExtractResult) == null && ExtractResult.Success;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else if (property.ConfiguredValue != null)
                    {
                        return false;
                    }
                }
                if (result)
                {
                    if (MeasuredValue != null)
                    {
                        T measuredValue = MeasuredValue.Get(ref ExtractResult);
                        if (!ExtractResult.Success)
                        {
                            return false;
                        }
                        // Measured values follow the same null rules as configured values.
                        if (measuredValue != null)
                        {
                            if (property.MeasuredValue == null)
                            {
                                return false;
                            }
                            T measuredValueOther = property.MeasuredValue.Get(ref ExtractResult);
                            if (!ExtractResult.Success)
                            {
                                return false;
                            }
                            result = ValuesAreEqual(measuredValue, measuredValueOther);
                        }
                        else
                        {
                            if (property.MeasuredValue != null)
                            {
                                result = property.MeasuredValue.Get(ref ExtractResult) == null && ExtractResult.Success;
                            }
                            else
                            {
                                return false;
                            }
                        }
                    }
                    else if (property.MeasuredValue != null)
                    {
                        return false;
                    }
                }
            }
            return result;
        }
        /// <summary>
        /// Called only with a non-null first value. Derived classes override it when T needs a
        /// comparison other than Equals.
        /// </summary>
        protected virtual bool ValuesAreEqual(T value, T otherValue)
        {
            return (value.Equals(otherValue));
        }
        /// <summary>
        /// Uses Name only, which Equals always requires to match, so equal properties hash alike.
        /// Name has a public setter, so changing it while the property is a dictionary key or set
        /// member changes its hash.
        /// </summary>
        public override int GetHashCode()
        {
            return Name.GetHashCode();
        }

        public virtual AlarmState GetAlarmState()
        {
            return new AlarmState();
        }

        /// <summary>
        /// Captures the SNMP implementation current at call time as the active one. It must run
        /// after that implementation is assigned. Calling it again after switching to standby would
        /// capture the standby as active.
        /// </summary>
        public void ConfigureStandbySnmpImplementation(IPropertyImplementationSNMP standbyImpl)
        {
            activeSnmpImpl = PropertyImplementationSNMP;
            standbySnmpImpl = standbyImpl;
        }

        public void SwitchActiveAndStandbySnmp(bool active)
        {
            // Both slots must be filled by ConfigureStandbySnmpImplementation first; otherwise the
            // current SNMP implementation is kept.
            if (activeSnmpImpl != null && standbySnmpImpl != null)
            {
                PropertyImplementationSNMP = active ? activeSnmpImpl : standbySnmpImpl;
            }
        }    
    }
}
