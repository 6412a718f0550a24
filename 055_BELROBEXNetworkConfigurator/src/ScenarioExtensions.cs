/*
 * Extension methods that build scenario steps and append them to a Scenario in the order they are
 * called: plain and table property sets, row create and delete, read-and-buffer, buffered sets,
 * cache clears and comments. Property and table names come from typeof(T).Name of the generic
 * arguments, so the type arguments act only as names and never supply values. When the address
 * argument is null, each method falls back to scenario.Address. Row index defaults to "0". The
 * private CreatePropertyData packs the value, property name, row index and table name for the
 * property steps.
 */
using BELROBEX.Common;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator
{
    public static class ScenarioExtensions
    {
        public static void AddDefaultPropertyStep<TPropertyType>(this Scenario scenario, Address address = null, string rowIndex = "0") where TPropertyType : IPropertyImplementationCommon<int>
        {
            // Default steps write only to the device (SetTo.DefaultAndWrite), unlike the value
            // overloads, which default to DeviceAndClear.
            scenario.AddStep(new SetPropertyStep(address ?? scenario.Address, CreatePropertyData<TPropertyType, int>(0, rowIndex), SetTo.DefaultAndWrite));
        }

        /// <summary>
        /// default(TType) gives 0 for numeric types and null for reference types, and
        /// SetTo.DefaultAndWrite is passed to the step.
        /// </summary>
        public static void AddDefaultPropertyStep<TPropertyType, TType>(this Scenario scenario, Address address = null, string rowIndex = "0") where TPropertyType : IPropertyImplementationCommon<TType>
        {
            scenario.AddStep(new SetPropertyStep(address ?? scenario.Address, CreatePropertyData<TPropertyType, TType>(default(TType), rowIndex), SetTo.DefaultAndWrite));
        }

        /// <summary>
        /// (int)value is an unboxing conversion, so value must hold a boxed int, or an enum whose
        /// underlying type is int; a boxed long or a null value throws at the call.
        /// </summary>
        public static void AddPropertyStep<TPropertyType>(this Scenario scenario, object value, Address address = null, string rowIndex = "0", SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<int>
        {
            scenario.AddStep(new SetPropertyStep(address ?? scenario.Address, CreatePropertyData<TPropertyType, int>((int)value, rowIndex), setTo));
        }

        public static void AddPropertyStep<TPropertyType, TType>(this Scenario scenario, TType value, Address address = null, string rowIndex = "0", SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<TType>
        {
            scenario.AddStep(new SetPropertyStep(address ?? scenario.Address, CreatePropertyData<TPropertyType, TType>(value, rowIndex), setTo));
        }

        /// <summary>
        /// The bool is turned into TruthValueEnum.True or False, and that enum's int value is what
        /// gets stored.
        /// </summary>
        public static void AddPropertyStep<TPropertyType>(this Scenario scenario, bool value, Address address = null, string rowIndex = "0", SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<int>
        {
            scenario.AddStep(new SetPropertyStep(address ?? scenario.Address, CreatePropertyData<TPropertyType, int>((int)value.ToTruthValue(), rowIndex), setTo));
        }

        /// <summary>
        /// Unlike the property overloads, the table overloads take rowIndex before address, so
        /// positional callers must keep that order.
        /// </summary>
        public static void AddTablePropertyStep<TPropertyType, TTableType>(this Scenario scenario, object value, string rowIndex = "0", Address address = null, SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<int>
        {
            scenario.AddStep(new SetTablePropertyStep(address ?? scenario.Address, typeof(TTableType).Name, CreatePropertyData<TPropertyType, int>((int)value, rowIndex), setTo));
        }

        /// <summary>
        /// (TValueType)value must unbox or cast to exactly TValueType, or an InvalidCastException
        /// is thrown while the step is being built.
        /// </summary>
        public static void AddTablePropertyStep<TPropertyType, TTableType, TValueType>(this Scenario scenario, object value, string rowIndex = "0", Address address = null, SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<TValueType>
        {
            scenario.AddStep(new SetTablePropertyStep(address ?? scenario.Address, typeof(TTableType).Name, CreatePropertyData<TPropertyType, TValueType>((TValueType)value, rowIndex), setTo));
        }

        public static void AddTablePropertyStepAndIgnoreResult<TPropertyType, TTableType>(this Scenario scenario, object value, string rowIndex = "0", Address address = null, SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<int>
        {
            // Same as the int table overload, except that IgnoreResult is set on the step before
            // it is queued.
            var step = new SetTablePropertyStep(address ?? scenario.Address, typeof(TTableType).Name, CreatePropertyData<TPropertyType, int>((int)value, rowIndex), setTo);
            step.IgnoreResult = true;
            scenario.AddStep(step);
        }

        /// <summary>
        /// When the value's static type is the third type argument, the identity conversion makes
        /// overload resolution pick this overload over the object one, and no runtime cast is
        /// needed.
        /// </summary>
        public static void AddTablePropertyStep<TPropertyType, TTableType, TType>(this Scenario scenario, TType value, string rowIndex = "0", Address address = null, SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<TType>
        {
            scenario.AddStep(new SetTablePropertyStep(address ?? scenario.Address, typeof(TTableType).Name, CreatePropertyData<TPropertyType, TType>(value, rowIndex), setTo));
        }

        public static void AddTablePropertyStep<TPropertyType, TTableType>(this Scenario scenario, bool value, string rowIndex = "0", Address address = null, SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<int>
        {
            scenario.AddStep(new SetTablePropertyStep(address ?? scenario.Address, typeof(TTableType).Name, CreatePropertyData<TPropertyType, int>((int)value.ToTruthValue(), rowIndex), setTo));
        }

        public static void AddCreateRowStep<TTableType>(this Scenario scenario, string rowIndex, Selection selection, Address address = null
                                                        , bool checkIfNotExistsBeforeCreate = false
                                                        , string propertyNameToUseForCheck = ""
                                                        , bool setNewRowState = false
                                                        , int newRowState = -1)
        {
            // The check, state flag and state value are passed to CreateRowStep unchanged and in
            // the same order; with the defaults, no existence check runs and no row state is set.
            scenario.AddStep(new CreateRowStep(address ?? scenario.Address, typeof(TTableType).Name, rowIndex, selection
                                                     , checkIfNotExistsBeforeCreate, propertyNameToUseForCheck, setNewRowState, newRowState));
        }

        public static void AddDeleteRowStep<TTableType>(this Scenario scenario, string rowIndex, Selection selection, Address address = null)
        {
            scenario.AddStep(new DeleteRowStep(address ?? scenario.Address, typeof(TTableType).Name, rowIndex, selection));
        }

        /// <summary>
        /// The table name defaults to null, and only AddCustomBufferedPropertyStep passes one; the
        /// table-step methods give the table name to SetTablePropertyStep directly.
        /// </summary>
        private static GenericPropertyData<TType> CreatePropertyData<TPropertyType, TType>(TType value, string rowIndex = "0", string tableName = null) where TPropertyType : IPropertyImplementationCommon<TType>
        {
            var propertyData = new GenericPropertyData<TType>(value);
            propertyData.PropertyName = typeof(TPropertyType).Name;
            propertyData.RowIndex = rowIndex;
            propertyData.TableName = tableName;
            return propertyData;
        }

        public static TruthValueEnum ToTruthValue(this bool boolean)
        {
            return boolean ? TruthValueEnum.True : TruthValueEnum.False;
        }

        /// <summary>
        /// Only TruthValueEnum.True maps to true; False or any other value cast to the enum gives
        /// false.
        /// </summary>
        public static bool ToBool(this TruthValueEnum boolean)
        {
            return boolean == TruthValueEnum.True;
        }

        public static void AddReadAndBufferPropertyStep<TPropertyType>(this Scenario scenario, string key = null, string rowIndex = "0", string tableName = "", Address address = null)
        {
            // Without a key, the buffer key is the property type name wrapped in braces, e.g.
            // MPLSVLANIndexProperty gives "{MPLSVLANIndexProperty}"; tableName defaults to ""
            // here, not null.
            scenario.AddStep(new ReadAndBufferPropertyStep(address ?? scenario.Address, new PropertyIdentifier { PropertyName = typeof(TPropertyType).Name, RowIndex = rowIndex, TableName = tableName }, key ?? "{" + typeof(TPropertyType).Name + "}"));
        }

        public static void AddBufferedPropertyStep<TPropertyType, TType>(this Scenario scenario, TType value,string rowIndex = "0", SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<TType>
        {
            // This step always targets scenario.Address and has no address or table parameter.
            scenario.AddStep(new SetPropertyWithBufferedValueStep(scenario.Address, CreatePropertyData<TPropertyType, TType>(value, rowIndex), setTo));
        }

        public static void AddCustomBufferedPropertyStep<TPropertyType, TType, TStepType>(this Scenario scenario, TType value, IEnumerable<string> keysToUse = null, string rowIndex = "0", string tableName = "", Address address = null, SetTo setTo = SetTo.SuppliedValueAndWrite) where TPropertyType : IPropertyImplementationCommon<TType>
            where TStepType : SetCustomPropertyWithBufferedValueStep
        {
            // Activator looks up a public constructor taking (Address, IEnumerable<string>,
            // GenericPropertyData<TType>, SetTo) in that order; if TStepType lacks one,
            // MissingMethodException is thrown, and exceptions from the constructor come back
            // wrapped in TargetInvocationException.
            var step = (TStepType)Activator.CreateInstance(typeof(TStepType), address ?? scenario.Address, keysToUse, CreatePropertyData<TPropertyType, TType>(value, rowIndex, tableName), setTo);
            scenario.AddStep(step);
        }

        public static void AddClearValueCacheStep(this Scenario scenario, Address address = null)
        {
            scenario.AddStep(new ClearValueCacheStep(address ?? scenario.Address));
        }

        /// <summary>
        /// Create a FullPropertyIdentifier with the structure and measureaddress from the element.
        /// The PropertyName and Table can be explicitly set and a rowIndex can also be used.
        /// </summary>
        /// <typeparam name="TTable">Table name type defined as generic.</typeparam>
        /// <typeparam name="TProp">Property name type defined as generic.</typeparam>
        /// <param name="element">Element to get structure and measure address from.</param>
        /// <param name="rowIndex">Rowindex for table.</param>
        /// <returns>FullPropertyIdentifier that can be fetched on disk to read from.</returns>
        public static FullPropertyIdentifier GetIdentifier<TTable, TProp>(this IElementNc element, string rowIndex)
        {
            // The table name goes before the property name, matching the TTable, TProp order of
            // the type parameters.
            return new FullPropertyIdentifier(element.Address, typeof(TTable).Name, typeof(TProp).Name, rowIndex);
        } 

        public static void AddComment(this Scenario scenario, string comment, params object[] parameters)
        {
            // The comment text and its parameters are passed to CommentStep without being
            // formatted here.
            scenario.AddStep(new CommentStep(scenario.Address, comment, parameters));
        }
    }
}
