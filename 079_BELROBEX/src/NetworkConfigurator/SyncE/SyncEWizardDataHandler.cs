using BELROBEX.Common;
using BELROBEX.Common.Extensions;
using System;
using System.Collections.Generic;

namespace BELROBEX.NetworkConfigurator.SyncE
{
    /// <summary>
    /// Handles the serialized data of the SyncE wizard.
    /// </summary>
    public class SyncEWizardDataHandler : WizardDataHandler
    {
        #region Constructors

        /// <summary>
        /// Constructor for this class.
        /// </summary>
        public SyncEWizardDataHandler()
        { }

        /// <summary>
        /// Constructor for this class.
        /// </summary>
        /// <param name="wizardData">The WCF wizard data structure.</param>
        public SyncEWizardDataHandler(WCFWizardData wizardData)
            : base(wizardData)
        { }

        /// <summary>
        /// Constructor for this class.
        /// </summary>
        /// <param name="wizardType">The type of the wizard.</param>
        public SyncEWizardDataHandler(string wizardType)
            : base(wizardType)
        { }

        /// <summary>
        /// Wrapper for the base LoadWizardData method. 
        /// Initializes PortSettings if null.
        /// </summary>
        /// <param name="wizardData">The Wizard Data struct returned by the IWCF.</param>
        public override void LoadWizardData(WCFWizardData wizardData)
        {
            // The base load must run first so that PortSettings reads the newly loaded table. A
            // missing table is then replaced by an empty list, so the enumerations in this class
            // find an empty list rather than null.
            base.LoadWizardData(wizardData);

            // initialize ports if needed
            if (PortSettings == null)
                PortSettings = new List<SyncEPortSettings>();
        }
        #endregion

        #region Enumerators

        /// <summary>
        /// Enum de/serialized to select correct UI element in SyncEWizardStep.xaml.
        /// </summary>
        public enum SyncEWizardStep
        {
            /// <summary>
            /// Wizard step
            /// </summary>
            RetrieveProperties,

            /// <summary>
            /// Wizard step
            /// </summary>
            Finish
        }

        /// <summary>
        /// Enum of possible SyncE EEC Mode.
        /// </summary>
        public enum SyncEEecModeEnum
        {
            /// <summary>
            /// Option.
            /// </summary>
            DISABLED,

            /// <summary>
            /// Option.
            /// </summary>
            EEC1,

            /// <summary>
            /// Option.
            /// </summary>
            EEC2
        }

        /// <summary>
        /// Enum of possible SyncE Provisioned QL.
        /// </summary>
        public enum SyncEProvisionedQLEnum
        {
            /// <summary>
            /// Selection.
            /// </summary>
            StuQL,

            /// <summary>
            /// Selection.
            /// </summary>
            PrsQL,

            /// <summary>
            /// Selection.
            /// </summary>
            ST2QL,

            /// <summary>
            /// Selection.
            /// </summary>
            ST3QL,

            /// <summary>
            /// Selection.
            /// </summary>
            SicQL,

            /// <summary>
            /// Selection.
            /// </summary>
            ResQL,

            /// <summary>
            /// Selection.
            /// </summary>
            PrcQL,

            /// <summary>
            /// Selection.
            /// </summary>
            SsutQL,

            /// <summary>
            /// Selection.
            /// </summary>
            SsulQL,

            /// <summary>
            /// Selection.
            /// </summary>
            SecQL,

            /// <summary>
            /// Selection.
            /// </summary>
            DusQL,

            /// <summary>
            /// Selection.
            /// </summary>
            AutoQL
        }

        /// <summary>
        /// Enum for SyncE switch request.
        /// </summary>
        public enum SyncESwitchRequestEnum
        {
            /// <summary>
            /// Selection.
            /// </summary>
            Clear = 0,

            /// <summary>
            /// Selection.
            /// </summary>
            Force = 2,

            /// <summary>
            /// Selection.
            /// </summary>
            Manual = 3
        }

        #endregion

        #region Keys

        /// <summary>
        /// The key associated with SYNCESLOTNUMBER_ROW[x]
        /// </summary>
        public const string SLOT_NUMBER = "SYNCESLOTNUMBER_ROW";

        /// <summary>
        /// The key associated with SYNCEPORTNUMBER_ROW[x]
        /// </summary>
        public const string PORT_NUMBER = "SYNCEPORTNUMBER_ROW";

        /// <summary>
        /// The key associated with SYNCECLOCKPRIORITY_ROW
        /// </summary>
        public const string PRIORITY = "SYNCECLOCKPRIORITY_ROW";

        /// <summary>
        /// The key associated with SYNCEPROVISIONEDQL_ROW
        /// </summary>
        public const string PROVISIONED_QL = "SYNCEPROVISIONEDQL_ROW";

        /// <summary>
        /// The key associated with SYNCELOCKOUT_ROW
        /// </summary>
        public const string LOCKOUT = "SYNCELOCKOUT_ROW";

        /// <summary>
        /// The key associated with SYNCESSMENABLED_ROW
        /// </summary>
        public const string ESSM_ENABLED = "SYNCESSMENABLED_ROW";

        /// <summary>
        /// The key associated with SYNCEUSESPDUPROPERTY_ROW
        /// </summary>
        public const string USES_PDU = "SYNCEUSESPDUPROPERTY_ROW";

        /// <summary>
        /// The key associated with SYNCESWITCHREQUEST_ROW
        /// </summary>
        public const string SWITCH_REQUEST = "SYNCESWITCHREQUEST_ROW";

        /// <summary>
        /// The key associated with SYNCECLEARWTR_ROW
        /// </summary>
        public const string CLEAR_WTR = "SYNCECLEARWTR_ROW";
        #endregion

        #region Properties (settings)
        /// <summary>
        /// NUM_ROWS_IN_TABLE constant used for serialization purposes.
        /// Indicates the number of rows associated with the SyncE _ROW keys
        /// </summary>
        public static readonly int NUM_ROWS_IN_TABLE = 4;

        /// <summary>
        /// This delegate takes a row index and returns that row's properties keyed by element
        /// address. It lets GetAllProperties walk every row for any of the per-row getters below.
        /// </summary>
        private delegate Dictionary<Address, PropertyData> PropertyRetriever(int rowIndex);

        /// <summary>
        /// Serialized enum of current WizardStep
        /// </summary>
        public SyncEWizardStep WizardStep
        {
            // The stored int is cast without checking, so an out-of-range number comes back as an
            // undefined SyncEWizardStep value.
            get { return (SyncEWizardStep)WizardData.WizardStep; }
            set { WizardData.WizardStep = (int)value; }
        }

        /// <summary>
        /// Serialized SyncE EEC Mode enum
        /// </summary>
        public int SynceEecModeIndex
        {
            // EEC1 is the default when no value has been stored, not DISABLED, which is the first
            // member of the enum.
            get { return WizardData.GetProperty("SynceEecMode", (int)SyncEEecModeEnum.EEC1); }
            set { WizardData.SetProperty("SynceEecMode", value); }
        }

        /// <summary>
        /// Serialized SyncE Enable enum true/false
        /// </summary>
        public bool SynceEnabled
        {
            // SyncE counts as disabled until a value is stored, and SetGenericSyncEProps then
            // writes timing mode 0.
            get { return WizardData.GetProperty("SynceEnabled", false); }
            set { WizardData.SetProperty("SynceEnabled", value); }
        }

        /// <summary>
        /// Sets the SYNCETIMINGMODE attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="property">The SYNCETIMINGMODE attribute.</param>
        public void SetSyncETimingModeProperty(Address address, PropertyData property)
        {
            SetProperty(address, "SYNCETIMINGMODE", property);
        }

        /// <summary>
        /// Gets the SYNCETIMINGMODE attribute.
        /// </summary>
        public Dictionary<Address, PropertyData> SyncETimingMode { get { return GetAllPropertiesByKey("SYNCETIMINGMODE"); } }

        /// <summary>
        /// Sets the ORIGINALSYNCETIMINGMODE attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="property">The ORIGINALSYNCETIMINGMODE attribute.</param>
        public void SetOriginalSyncETimingModeProperty(Address address, PropertyData property)
        {
            SetProperty(address, "ORIGINALSYNCETIMINGMODE", property);
        }

        /// <summary>
        /// Gets the ORIGINALSYNCETIMINGMODE attribute.
        /// </summary>
        public Dictionary<Address, PropertyData> OriginalSyncETimingMode { get { return GetAllPropertiesByKey("ORIGINALSYNCETIMINGMODE"); } }

        /// <summary>
        /// Sets the SYNCEEECMODE attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="property">The SYNCEEECMODE attribute.</param>
        public void SetSyncEEecModeProperty(Address address, PropertyData property)
        {
            SetProperty(address, "SYNCEEECMODE", property);
        }

        /// <summary>
        /// Gets the SYNCESSMPBMP attribute.
        /// </summary>
        public Dictionary<Address, PropertyData> SynceSsmPbmp { get { return GetAllPropertiesByKey("SYNCESSMPBMP"); } }

        /// <summary>
        /// DATABASE version. Gets the SYNCESSMPBMP attribute.
        /// </summary>
        public Dictionary<Address, PropertyData> SynceSsmPbmpDatabase { get { return GetAllPropertiesByKey("SYNCESSMPBMPDATABASE"); } }

        /// <summary>
        /// Sets the SYNCESSMPBMP attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="property">The SYNCESSMPBMP attribute.</param>
        public void SetSynceSsmPbmpProperty(Address address, PropertyData property)
        {
            SetProperty(address, "SYNCESSMPBMP", property);
        }

        /// <summary>
        /// DATABASE version. Sets the SYNCESSMPBMP attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="property">The SYNCESSMPBMP attribute.</param>
        public void SetSynceSsmPbmpDatabaseProperty(Address address, PropertyData property)
        {
            SetProperty(address, "SYNCESSMPBMPDATABASE", property);
        }

        /// <summary>
        /// Gets the SYNCEEECMODE attribute.
        /// </summary>
        public Dictionary<Address, PropertyData> SyncEEecMode { get { return GetAllPropertiesByKey("SYNCEEECMODE"); } }

        /// <summary>
        /// Sets the SYNCESLOTNUMBER attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncESlotNumberProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            // The row comes from the property's own RowIndex, converted to int, so it must hold a
            // whole number. The result becomes the suffix of the row key.
            SetSyncESlotNumberProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Sets the SYNCEPORTNUMBER attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncEPortNumberProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            SetSyncEPortNumberProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Sets the SYNCECLOCKPRIORITY attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncEClockPriorityProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            SetSyncEClockPriorityProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Sets the SYNCEPROVISIONEDQL attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncEProvisionedQLProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            SetSyncEProvisionedQLProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Sets the SYNCELOCKOUT attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncELockoutProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            SetSyncELockoutProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Sets the SYNCESSMENABLED attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncESsmEnabledProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            SetSyncESsmEnabledProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Sets the SYNCEUSESPDUPROPERTY attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncEUsesPduPropertyProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            SetSyncEUsesPduPropertyProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Sets the SYNCESWITCHREQUEST attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncESwitchRequestProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            SetSyncESwitchRequestProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Sets the SYNCECLEARWTR attribute.
        /// </summary>
        /// <param name="propertyToAdd">The property key value pair to be inserted into the serialized wizard data</param>
        public void SetSyncEClearWTRProperty(KeyValuePair<Address, PropertyData> propertyToAdd)
        {
            SetSyncEClearWTRProperty(propertyToAdd.Key, Convert.ToInt32(propertyToAdd.Value.RowIndex), propertyToAdd.Value);
        }

        /// <summary>
        /// Returns sync e slot numbers for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncESlotNumberProps(int rowNumber)
        {
            // The key is the prefix followed by the row number. For example, SLOT_NUMBER with row
            // 2 gives "SYNCESLOTNUMBER_ROW2", and rows run from 0 to NUM_ROWS_IN_TABLE - 1.
            return GetAllPropertiesByKey(String.Format("{0}{1}", SLOT_NUMBER, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCESLOTNUMBER attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncESlotNumberProperty(Address address, int rowNumber, PropertyData property)
        {
            // This writes under the same prefix and row suffix that GetSyncESlotNumberProps reads,
            // so a value set for row 1 is read back only through row 1.
            SetProperty(address, String.Format("{0}{1}", SLOT_NUMBER, rowNumber), property);
        }

        /// <summary>
        /// Returns sync e PortNumber for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncEPortNumberProps(int rowNumber)
        {
            return GetAllPropertiesByKey(String.Format("{0}{1}", PORT_NUMBER, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCEPORTNUMBER attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncEPortNumberProperty(Address address, int rowNumber, PropertyData property)
        {
            SetProperty(address, String.Format("{0}{1}", PORT_NUMBER, rowNumber), property);
        }

        /// <summary>
        /// Returns sync e ClockPriority for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncEClockPriorityProps(int rowNumber)
        {
            return GetAllPropertiesByKey(String.Format("{0}{1}", PRIORITY, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCECLOCKPRIORITY attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncEClockPriorityProperty(Address address, int rowNumber, PropertyData property)
        {
            SetProperty(address, String.Format("{0}{1}", PRIORITY, rowNumber), property);
        }

        /// <summary>
        /// Returns sync e ProvisionedQL for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncEProvisionedQLProps(int rowNumber)
        {
            return GetAllPropertiesByKey(String.Format("{0}{1}", PROVISIONED_QL, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCEPROVISIONEDQL attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncEProvisionedQLProperty(Address address, int rowNumber, PropertyData property)
        {
            SetProperty(address, String.Format("{0}{1}", PROVISIONED_QL, rowNumber), property);
        }

        /// <summary>
        /// Returns sync e Lockout for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncELockoutProps(int rowNumber)
        {
            return GetAllPropertiesByKey(String.Format("{0}{1}", LOCKOUT, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCELOCKOUT attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncELockoutProperty(Address address, int rowNumber, PropertyData property)
        {
            SetProperty(address, String.Format("{0}{1}", LOCKOUT, rowNumber), property);
        }

        /// <summary>
        /// Returns sync e SsmEnabled for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncESsmEnabledProps(int rowNumber)
        {
            return GetAllPropertiesByKey(String.Format("{0}{1}", ESSM_ENABLED, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCESSMENABLED attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncESsmEnabledProperty(Address address, int rowNumber, PropertyData property)
        {
            SetProperty(address, String.Format("{0}{1}", ESSM_ENABLED, rowNumber), property);
        }

        /// <summary>
        /// Returns sync e UsesPduProperty for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncEUsesPduPropertyProps(int rowNumber)
        {
            return GetAllPropertiesByKey(String.Format("{0}{1}", USES_PDU, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCEUSESPDUPROPERTY attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncEUsesPduPropertyProperty(Address address, int rowNumber, PropertyData property)
        {
            SetProperty(address, String.Format("{0}{1}", USES_PDU, rowNumber), property);
        }

        /// <summary>
        /// Returns sync e SwitchRequest for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncESwitchRequestProps(int rowNumber)
        {
            return GetAllPropertiesByKey(String.Format("{0}{1}", SWITCH_REQUEST, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCESWITCHREQUEST attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncESwitchRequestProperty(Address address, int rowNumber, PropertyData property)
        {
            SetProperty(address, String.Format("{0}{1}", SWITCH_REQUEST, rowNumber), property);
        }

        /// <summary>
        /// Returns sync e ClearWTR for associated rownumber
        /// </summary>
        public Dictionary<Address, PropertyData> GetSyncEClearWTRProps(int rowNumber)
        {
            return GetAllPropertiesByKey(String.Format("{0}{1}", CLEAR_WTR, rowNumber));
        }
        /// <summary>
        /// Sets the SYNCECLEARWTR attribute.
        /// </summary>
        /// <param name="address">The address of the element.</param>
        /// <param name="rowNumber">The row index of the serialized wizarddata</param>
        /// <param name="property">Property data to be set</param>
        public void SetSyncEClearWTRProperty(Address address, int rowNumber, PropertyData property)
        {
            SetProperty(address, String.Format("{0}{1}", CLEAR_WTR, rowNumber), property);
        }

        private IEnumerable<Dictionary<Address, PropertyData>> GetAllProperties(PropertyRetriever func)
        {
            List<Dictionary<Address, PropertyData>> properties = new List<Dictionary<Address, PropertyData>>();

            // This produces exactly NUM_ROWS_IN_TABLE dictionaries, rows 0 to 3, in ascending
            // order. ParsePropertiesToDictionary relies on that order to number the rows.
            for (int rowNumber = 0; rowNumber < NUM_ROWS_IN_TABLE; rowNumber++)
            {
                properties.Add(func(rowNumber));
            }

            return properties;
        }

        /// <summary>
        /// Returns a dictionary with (key) element addresses mapped to the values of the serialized wizard data by row number.
        /// </summary>
        /// <typeparam name="T">The data type</typeparam>
        /// <param name="propertiesToParse">The properties of each row</param>
        /// <returns>A dictionary of T</returns>
        private Dictionary<Address, Dictionary<int, T>> ParsePropertiesToDictionary<T>(IEnumerable<Dictionary<Address, PropertyData>> propertiesToParse)
        {
            // The outer key is the element address, and the inner key is the row number from 0 to
            // 3. An address appears only if at least one row held a value of type T.
            Dictionary<Address, Dictionary<int, T>> propertiesUsedInWizard = new SerializableDictionary<Address, Dictionary<int, T>>();

            try
            {
                int currentRow = 0;

                foreach (Dictionary<Address, PropertyData> props in propertiesToParse)
                {
                    foreach (KeyValuePair<Address, PropertyData> property in props)
                    {
                        // Values that are not GenericPropertyData<T> are skipped. Such an address
                        // then lacks that row in its inner dictionary, or is missing entirely if
                        // no row matches.
                        GenericPropertyData<T> genericProperty = property.Value as GenericPropertyData<T>;

                        if (genericProperty != null)
                        {
                            if (!propertiesUsedInWizard.ContainsKey(property.Key))
                                propertiesUsedInWizard.Add(property.Key, new Dictionary<int, T>());

                            // The row number comes from the position of each dictionary in
                            // propertiesToParse, not from the property itself. Each address holds
                            // at most one value per row. If Add throws anyway, the catch below
                            // returns the rows gathered so far.
                            propertiesUsedInWizard[property.Key].Add(currentRow, genericProperty.Value);
                        }
                    }

                    // The counter advances even when a row is empty or was skipped entirely. This
                    // keeps the row numbers aligned with the retriever's rowIndex.
                    currentRow++;
                }

                // On success the full dictionary is returned here. If an exception occurs, the
                // partly filled dictionary is returned below instead.
                return propertiesUsedInWizard;
            }
            catch (Exception)
            { }

            return propertiesUsedInWizard;
        }

        private Dictionary<Address, Dictionary<int, int>> TransformAll255To0(Dictionary<Address, Dictionary<int, int>> dictionary)
        {
            // This builds new dictionaries and does not change the input.
            var transformedDictionary = new Dictionary<Address, Dictionary<int, int>>();
            foreach (var port in dictionary)
            {
                var transformedPort = new Dictionary<int, int>();
                transformedDictionary.Add(port.Key, transformedPort);

                foreach (var rowValue in port.Value)
                {
                    // 255 is the stored form of 0 written by SetSyncEProps. Only 255 is changed,
                    // and every other value passes through as it is.
                    if (rowValue.Value == 255)
                    {
                        transformedPort.Add(rowValue.Key, 0);
                    }
                    else
                    {
                        transformedPort.Add(rowValue.Key, rowValue.Value);
                    }
                }
            }
            return transformedDictionary;
        }

        private Dictionary<Address, Dictionary<int, bool>> TransformToBoolValue(Dictionary<Address, Dictionary<int, int>> dictionary, int trueValue)
        {
            var transformedDictionary = new Dictionary<Address, Dictionary<int, bool>>();
            foreach (var port in dictionary)
            {
                var transformedPort = new Dictionary<int, bool>();

                foreach (var rowValue in port.Value)
                {
                    // Only a value equal to trueValue becomes true. For example, with trueValue 1,
                    // a stored 1 reads as true, while 2, 0 or any other value reads as false.
                    transformedPort.Add(rowValue.Key, rowValue.Value == trueValue);
                }

                transformedDictionary.Add(port.Key, transformedPort);
            }
            return transformedDictionary;
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on the Slot Numbers
        /// </summary>
        public Dictionary<Address, Dictionary<int, int>> SyncESlotNumbers
        {
            get 
            {
                var syncESlotNumbers = ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncESlotNumberProps));
                // The 255 to 0 mapping undoes the one SetSyncEProps applies when it writes a slot
                // number.
                syncESlotNumbers = TransformAll255To0(syncESlotNumbers);

                return syncESlotNumbers; 
            }
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on the Port Numbers
        /// </summary>
        public Dictionary<Address, Dictionary<int, int>> SyncEPortNumbers
        {
            get 
            {
                var portNumbers = ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncEPortNumberProps));
                portNumbers = TransformAll255To0(portNumbers);
                return portNumbers; 
            }
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on the Clock Priorities
        /// </summary>
        public Dictionary<Address, Dictionary<int, int>> SyncEClockPriorities
        {
            // Priorities are returned as stored, without the 255 mapping used for slot and port
            // numbers.
            get { return ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncEClockPriorityProps)); }
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on the Provisioned QLs
        /// </summary>
        public Dictionary<Address, Dictionary<int, int>> SyncEProvisionedQLs
        {
            get { return ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncEProvisionedQLProps)); }
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on the Lockouts
        /// </summary>
        public Dictionary<Address, Dictionary<int, bool>> SyncELockouts
        {
            get 
            {
                var lockoutsEnums = ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncELockoutProps));
                // 1 means true, and the 2 that SetSyncEProps writes for any other index means
                // false.
                return TransformToBoolValue(lockoutsEnums, 1);
            }
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on the SSM Enableds
        /// </summary>
        public Dictionary<Address, Dictionary<int, bool>> SyncESsmEnableds
        {
            get
            {
                var ssmEnabledEnums = ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncESsmEnabledProps));
                // This uses the same 1 and 2 encoding as lockout: 1 reads as true, and anything
                // else reads as false.
                return TransformToBoolValue(ssmEnabledEnums, 1);
            }
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on the whether to use PDUs
        /// </summary>
        public Dictionary<Address, Dictionary<int, bool>> SyncEUsesPdus
        {
            get
            {
                var usesPduEnums = ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncEUsesPduPropertyProps));
                // This uses the same 1 and 2 encoding: 1 reads as true, and anything else reads as
                // false.
                return TransformToBoolValue(usesPduEnums, 1);
            }
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on Switch Requests
        /// </summary>
        public Dictionary<Address, Dictionary<int, int>> SyncESwitchRequests
        {
            // Values are returned as stored, and SyncESwitchRequestEnum uses 0, 2 and 3. A stored
            // 1, or any other number, passes through unchanged.
            get { return ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncESwitchRequestProps)); }
        }

        /// <summary>       
        /// Returns a dictionary used by the wizard that contains information on the whether to Clear WTR
        /// </summary>
        public Dictionary<Address, Dictionary<int, bool>> SyncEClearWTRs
        {
            get 
            {
                var clearWTRs = ParsePropertiesToDictionary<int>(GetAllProperties(GetSyncEClearWTRProps));
                // This uses the same 1 and 2 encoding: 1 reads as true, and anything else reads as
                // false.
                return TransformToBoolValue(clearWTRs, 1);
            }
        }

        /// <summary>
        /// Sets generic SyncE properties that apply to all nodes and ports, for example SYNCEENABLED
        /// </summary>
        public void SetGenericSyncEProps()
        {
            // The timing mode written is 1 when SynceEnabled is true and 0 otherwise.
            int syncETimingMode = 0;

            if (SynceEnabled)
                syncETimingMode = 1;

            // Only addresses that already have a SYNCETIMINGMODE property are updated. No new
            // entries are created here.
            foreach (KeyValuePair<Address, PropertyData> prop in SyncETimingMode)
            {
                // check if SynceProperty should be changed
                // need to match node address between port setting and Property Address
                // AND check that the port is enabled
                foreach (var port in PortEnabledSettings)
                {
                    // The timing mode changes only on nodes that have at least one enabled port,
                    // and the node address is the only match used. If a node has several enabled
                    // ports, the same value is written again for each one, and the result is the
                    // same. Nodes with no enabled port keep their current value.
                    if (port.Key.NodeAddress.Equals(prop.Key.NodeAddress) && port.Value)
                    {
                        PropertyData newProp = prop.Value;
                        // The value is set on the PropertyData already held for this address, and
                        // that object is then stored back under the same key.
                        newProp.SetValue(syncETimingMode);

                        SetSyncETimingModeProperty(prop.Key, newProp);
                    }
                }
            }
        }

        /// <summary>
        /// Sets the serialized wizard data for base SyncE configuration parameters
        /// </summary>
        /// <param name="elementAddress">Applicable element address when iterating through SyncE Ports</param>
        /// <param name="rowNumber">Applicable row number when handling SyncE Ports for a given element address</param>
        /// <param name="slotNumber">The applicable selected Slot Number</param>
        /// <param name="portNumber">The applicable selected Port Number</param>
        /// <param name="clockPriority">The applicable selected Clock Priority Number</param>
        /// <param name="provisionedQLIdx">The applicable selected ProvisionedQl enum index</param>
        /// <param name="lockoutIdx">The applicable selected Lockout Enum index</param>
        /// <param name="ssmEnabledIdx">The applicable selected SsmEnabled Enum index</param>
        /// <param name="usesPduIdx">The applicable selected index for using PDUs </param>
        /// <param name="switchRequest">The applicable selected Switch Request Enum</param>
        /// <param name="clearWTRIdx">The applicable selected index to clear the WTR</param>
        public void SetSyncEProps(Address elementAddress
                    , int rowNumber
                    , int slotNumber
                    , int portNumber
                    , int clockPriority
                    , int provisionedQLIdx
                    , int lockoutIdx
                    , int ssmEnabledIdx
                    , int usesPduIdx
                    , int switchRequest
                    , int clearWTRIdx)
        {
            PropertyData Prop;

            // The indexer throws KeyNotFoundException if elementAddress has no property for this
            // row. Every key used below must already exist for the address before this method is
            // called.
            Prop = GetSyncESlotNumberProps(rowNumber)[elementAddress]; 
            // A slot number of 0 is stored as 255, and SyncESlotNumbers maps 255 back to 0 when it
            // reads. For example, slot 0 is written as 255 and read as 0, while slot 3 is written
            // and read as 3. Because of this, a value that was already 255 before the wizard ran
            // also reads as 0.
            Prop.SetValue(slotNumber == 0 ? 255 : slotNumber); 
            SetSyncESlotNumberProperty(elementAddress, rowNumber, Prop);

            Prop = GetSyncEPortNumberProps(rowNumber)[elementAddress];
            // Port number uses the same 0 to 255 mapping as the slot number, and SyncEPortNumbers
            // reverses it. Port 0 is stored as 255 and read back as 0.
            Prop.SetValue(portNumber == 0 ? 255 : portNumber);
            SetSyncEPortNumberProperty(elementAddress, rowNumber, Prop);

            Prop = GetSyncEClockPriorityProps(rowNumber)[elementAddress];
            // Clock priority, provisioned QL and switch request are stored as given, with no 255
            // mapping. The matching getters read them back unchanged.
            Prop.SetValue(clockPriority);
            SetSyncEClockPriorityProperty(elementAddress, rowNumber, Prop);

            Prop = GetSyncEProvisionedQLProps(rowNumber)[elementAddress];
            Prop.SetValue(provisionedQLIdx);
            SetSyncEProvisionedQLProperty(elementAddress, rowNumber, Prop);

            Prop = GetSyncELockoutProps(rowNumber)[elementAddress];
            // Only index 1 is stored as 1, and every other index, including 0 and negatives, is
            // stored as 2. SyncELockouts reads 1 as true and anything else as false, so index 1
            // gives true and index 0 is stored as 2 and reads as false.
            Prop.SetValue(lockoutIdx == 1 ? 1 : 2);
            SetSyncELockoutProperty(elementAddress, rowNumber, Prop);

            Prop = GetSyncESsmEnabledProps(rowNumber)[elementAddress];
            Prop.SetValue(ssmEnabledIdx == 1 ? 1 : 2);
            SetSyncESsmEnabledProperty(elementAddress, rowNumber, Prop);

            Prop = GetSyncEUsesPduPropertyProps(rowNumber)[elementAddress];
            Prop.SetValue(usesPduIdx == 1 ? 1 : 2);
            SetSyncEUsesPduPropertyProperty(elementAddress, rowNumber, Prop);

            Prop = GetSyncESwitchRequestProps(rowNumber)[elementAddress];
            Prop.SetValue(switchRequest);
            SetSyncESwitchRequestProperty(elementAddress, rowNumber, Prop);

            Prop = GetSyncEClearWTRProps(rowNumber)[elementAddress];
            Prop.SetValue(clearWTRIdx == 1 ? 1 : 2);
            SetSyncEClearWTRProperty(elementAddress, rowNumber, Prop);
        }
        #endregion

        #region Serialized PortSettings Data Table Storage

        /// <summary>
        /// This reads the data table on each access. Changes to the returned list are kept only
        /// when they are assigned back through the setter, which replaces the whole table, keyed by
        /// the PortAddress column.
        /// </summary>
        private List<SyncEPortSettings> PortSettings
        {
            get { return WizardData.GetDataTableAsList<SyncEPortSettings>("PortSettings"); }
            set { WizardData.ReplaceDataTable(value, "PortSettings", "PortAddress"); }
        }
        /// <summary>
        /// This holds the snapshot used to restore ports when the wizard is cancelled. It is kept
        /// in its own table with its own key column, so the two tables never overwrite each other.
        /// </summary>
        private List<SyncEPortSettings> OriginalPortSettings
        {
            get { return WizardData.GetDataTableAsList<SyncEPortSettings>("OriginalPortSettings"); }
            set { WizardData.ReplaceDataTable(value, "OriginalPortSettings", "OriginalPortAddress"); }
        }

        /// <summary>
        /// Helper method to get the boolean value given a port address.
        /// </summary>
        /// <param name="portAddress">The addess of the port.</param>        
        /// <returns>The isEnabled value for corresponding port</returns>
        public bool IsPortEnabled( Address portAddress)
        {
            bool isEnabled = false;

            foreach (SyncEPortSettings settings in PortSettings)
            {
                // The first match wins. An address with no settings reads as disabled.
                if (settings.PortAddress.Equals(portAddress))
                {
                    isEnabled = settings.IsEnabled;
                    break;
                }
            }

            return isEnabled;
        }

        /// <summary>
        /// Helper method to set the enabled property of a port given an enabled value and its portAddress.
        /// </summary>
        /// <param name="portAddress">The addess of the port.</param>
        /// <param name="enabled">A boolean value describing its enabled state.</param>
        public void SetPortEnabled(Address portAddress, bool enabled)
        {
            // The list is taken once, edited in place, and then assigned back below. Reading
            // PortSettings again before the write-back would not show the change.
            List<SyncEPortSettings> currentPortSettings = PortSettings;

            foreach (SyncEPortSettings portSettings in currentPortSettings)
            {
                // Only the first matching port is changed. If no port matches, nothing changes,
                // but the table is still rewritten with the same content.
                if (portSettings.PortAddress.Equals(portAddress))
                {
                    //set the enabled state of corresponding port setting
                    portSettings.IsEnabled = enabled;
                    break;
                }
            }

            //update the port settings
            PortSettings = currentPortSettings;
        }

        /// <summary>
        /// Gets and sets the port settings. 
        /// Port setting is expected to be a dictionary of Port address with a boolean value where true=enabled.
        /// </summary>
        public Dictionary<Address, bool> PortEnabledSettings
        {
            get
            {
                Dictionary<Address, bool> portSettings = new Dictionary<Address, bool>();
                foreach (SyncEPortSettings settings in PortSettings)
                {
                    // Dictionary.Add throws ArgumentException if two settings share a PortAddress.
                    portSettings.Add(settings.PortAddress, settings.IsEnabled);
                }

                return portSettings;
            }
            set
            {
                // This replaces the whole table. Ports absent from the given dictionary are
                // dropped, not kept with their old state.
                List<SyncEPortSettings> updatedPortSettings = new List<SyncEPortSettings>();
                foreach (KeyValuePair<Address, bool> setting in value)
                {
                    updatedPortSettings.Add(new SyncEPortSettings(setting.Key, setting.Value));
                }

                // The setter writes the new list back as the whole PortSettings table.
                PortSettings = updatedPortSettings;
            }
        }

        ///<summary>
        /// Gets and sets the ports that were originally enabled. 
        /// Port settings is expected to be a dictionary of Port address with a boolean value where true=enabled.
        /// <para>Used to restore original values if the wizard is cancelled.</para>
        /// </summary>
        public Dictionary<Address, bool> OriginalPortEnabledSettings
        {
            get
            {
                Dictionary<Address, bool> portSettings = new Dictionary<Address, bool>();
                foreach (SyncEPortSettings settings in OriginalPortSettings)
                {
                    // Add throws ArgumentException on a duplicate OriginalPortAddress, just as the
                    // current settings do.
                    portSettings.Add(settings.PortAddress, settings.IsEnabled);
                }

                return portSettings;
            }
            set
            {
                // Like PortEnabledSettings, this replaces the whole original table. It should be
                // set once with every port that may need restoring.
                List<SyncEPortSettings> ports = new List<SyncEPortSettings>();
                foreach (KeyValuePair<Address, bool> setting in value)
                {
                    ports.Add(new SyncEPortSettings(setting.Key, setting.Value));
                }

                // The setter writes the new list back as the whole OriginalPortSettings table.
                OriginalPortSettings = ports;
            }
        }
        #endregion
    }
}
