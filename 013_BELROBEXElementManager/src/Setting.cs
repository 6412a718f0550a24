/*
 * Base for configured settings whose database value must match the value on the network element.
 * Writes pass through the network property base while alarm checks are held back; errors are then
 * split into those returned to the caller and those that only mark the device write as failed.
 * Load pushes configured values out, and Save copies measured values into the configuration.
 * CheckForAlarms raises or clears a critical mismatch alarm by comparing measured against
 * configured values, and polling is thinned by a consistency countdown.
 */
using BELROBEX.Common;
using System;
using System.Linq;
using BELROBEX.Alarms;

namespace BELROBEX.ElementManager
{
    public abstract class Setting<T> : DatabaseNetworkProperty<T>
    {
        /// <summary>
        /// One alarm state per property, created by every constructor and cleared on dispose; it
        /// backs GetAlarmState.
        /// </summary>
        private MismatchAlarmState mismatchAlarmState;
        /// <summary>
        /// While true, CheckForAlarms does nothing and the alarm keeps its state; SetPropertyData
        /// sets it only around the base write.
        /// </summary>
        private bool delayAlarmCheck;

        /// <summary>
        /// Consistency poll functionality by wrapping the underlying MeasuredValue
        /// </summary>
        private int consistencyPollCounter;
        /// <summary>
        /// These three constructors tag the property as PropertyType.Setting; the overloads taking
        /// implementation objects pass no type to the base.
        /// </summary>
        protected Setting(IElement parent) : base(parent, GetPropertyType())
        {
            mismatchAlarmState = new MismatchAlarmState(this);
        }

        protected Setting(IElement parent, string rowIndex) : base(parent, rowIndex, GetPropertyType())
        {
            mismatchAlarmState = new MismatchAlarmState(this);
        }
        protected Setting(PropertyTable table, string rowIndex) : base(table, rowIndex, GetPropertyType())
        {
            mismatchAlarmState = new MismatchAlarmState(this);
        }
        protected Setting(IElement parent, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, propertyImplementationCommon, propertyImplementationSnmp)
        {
            mismatchAlarmState = new MismatchAlarmState(this);
        }

        protected Setting(IElement parent, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(parent, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
        {
            mismatchAlarmState = new MismatchAlarmState(this);
        }

        protected Setting(PropertyTable table, string rowIndex, IPropertyImplementationCommon<T> propertyImplementationCommon, IPropertyImplementationSNMP propertyImplementationSnmp)
            : base(table, rowIndex, propertyImplementationCommon, propertyImplementationSnmp)
        {
            mismatchAlarmState = new MismatchAlarmState(this);
        }

        /// <summary>
        /// Disposes the mismatch alarm state object so that it can unsubscribe from its element.
        /// </summary>
        /// <param name="disposing">Specifies whether the caller is managed code.</param>
        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                // The alarm is cleared only for managed disposal, the base is disposed in both
                // cases, and the IsDisposed guard makes repeat calls return without work.
                if (disposing)
                {
                    // Destroy the mismatch alarm so that it unsubscribes itself from the parent element's list
                    // of property change listeners
                    if (mismatchAlarmState != null)
                    {
                        mismatchAlarmState.Clear();
                    }
                }
                base.Dispose(disposing);
                IsDisposed = true;
            }
        }

        protected bool DelayAlarmCheck
        {
            get
            {
                return delayAlarmCheck;
            }
            set
            {
                delayAlarmCheck = value;
            }
        }

        /// <summary>
        /// The caller's result is replaced by a fresh object holding only the synchronous errors,
        /// and the method returns true whatever happens, so callers must inspect result.
        /// </summary>
        public override bool SetPropertyData(PropertyData data, SetTo setTo, ref MethodResult result,
                                             bool forced = false)
        {
            var synchronousResult = new MethodResult();
            var asynchronousResult = new MethodResult();
            // Alarm checks are held back only when no rollback is required and the configuration
            // is written too; a measured-only set still checks alarms during the write.
            if (!SNMPElement.GetRollbackRequired() && setTo != SetTo.OnlyToMeasuredValue)
            {
                DelayAlarmCheck = true;
            }
            var dummy = new MethodResult();
            base.SetPropertyData(data, setTo, ref dummy, forced);
            foreach (var error in dummy.Errors)
            {
                // Errors from the element manager, a hardware connect or rollback-required error,
                // or an SNMP connection exception count as synchronous and fail the call; any
                // other error is treated only as a failed device write.
                if (error.Domain == ErrorCode.ErrorDomain.ElementManager ||
                    (error.Domain == ErrorCode.ErrorDomain.Common && error.SimpleCode == (int) CommonErrorCode.HWConnect) ||
                    (error.Domain == ErrorCode.ErrorDomain.Common && error.SimpleCode == (int) CommonErrorCode.RollbackRequired) ||
                    (error.Domain == ErrorCode.ErrorDomain.SnmpServer && error.SimpleCode == (int) SNMPErrorCode.snmpConnectionException))
                {
                    synchronousResult.AddErrorCode(error);
                }
                else
                {
                    asynchronousResult.AddErrorCode(error);
                }
            }
            // Reset even when the base set failed, so later alarm checks run again.
            DelayAlarmCheck = false;
            result = synchronousResult;

            if (synchronousResult.Success)
            {
                // Measured-only and supplied-value sets skip the measured update and only force an
                // alarm check.
                if (setTo != SetTo.OnlyToMeasuredValue && setTo != SetTo.SuppliedValue && setTo != SetTo.OnlyToMeasuredValue)
                {
                    if (asynchronousResult.Success)
                    {
                        dummy.Clear();

                        // Here data must be a GenericPropertyData<T>; any other type throws
                        // InvalidCastException.
                        var valueData = ((GenericPropertyData<T>) data);

                        // Mirrors the written value into the measured value, keeping its not-valid
                        // flag; the outcomes of these calls are not added to result.
                        MeasuredValue.Set(
                            new NullableValue<T>(valueData.Value, valueData.ValueNotValid),
                            ref dummy);

                        // Command properties keep no configured value after a successful write.
                        if (IsCommandProperty())
                        {
                            ConfiguredValue.Set(new NullableValue<T>(), ref dummy);
                        }
                    }
                    else
                    {
                        // Force an alarm in case MeasuredValue cannot be written
                        // because the software didn't reboot
                        ((MeasuredValue<T>) MeasuredValue).ForceAlarmCheck();

                        // The synchronous part succeeded, so the device-side errors themselves are
                        // dropped and result instead reports setSuccessWriteFailed with the
                        // property name.
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.setSuccessWriteFailed, Name));
                    }
                }
                else
                {
                    ((MeasuredValue<T>) MeasuredValue).ForceAlarmCheck();
                }
            }
            return true;
        }

        public override void Load(LoadPhase phase, bool forceLoadAllProperties, ref MethodResult result)
        {
            // Commit properties act only in the Commit phase and ignore both the other phases and
            // the force flag.
            if (IsCommitProperty())
            {
                if (phase == LoadPhase.Commit)
                {
                    var getResult = new MethodResult();
                    var configured = ConfiguredValue.Get(ref getResult);
                    if (getResult.Success)
                    {
                        // Unlike the non-commit branch, MeasuredValue.Set is not called after the
                        // write.
                        MeasuredValue.Write(configured, false, ref getResult);
                        if (getResult.Success)
                        {
                            if (IsCommandProperty())
                            {
                                ConfiguredValue.Set(new NullableValue<T>(), ref getResult);
                            }
                        }
                        else
                        {
                            // A failed configured read adds nothing to result; only a failed write
                            // reports propertyNotLoaded with the element address.
                            result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotLoaded,
                            ((IAddressedElement)ParentElement).GetElementAddress(), Name));
                        }
                    }
                }
            }
            else
            {
                // Example: a post-load property is skipped in the Load phase and handled in
                // PostLoad, an ordinary one is the reverse, and neither acts in Commit.
                if ((phase == LoadPhase.Load && !IsPostLoadProperty()) || (phase == LoadPhase.PostLoad && IsPostLoadProperty()))
                {
                    var getResult = new MethodResult();
                    // Values are pushed when forced, when configured and measured differ, and
                    // always for command properties; HasMismatchingValues reports its own errors
                    // into the caller's result.
                    if (forceLoadAllProperties || HasMismatchingValues(ref result) || IsCommandProperty())
                    {
                        var configured = ConfiguredValue.Get(ref getResult);
                        if (getResult.Success)
                        {
                            MeasuredValue.Write(configured, false, ref getResult);
                            if (getResult.Success)
                            {
                                if (IsCommandProperty())
                                {
                                    ConfiguredValue.Set(new NullableValue<T>(), ref getResult);
                                }

                                // Synchronise the measured value to the configured value.
                                MeasuredValue.Set(new NullableValue<T>(configured), ref getResult);
                            }
                            else
                            {
                                result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotLoaded, 
                                    ((IAddressedElement)ParentElement).GetElementAddress(), Name));
                            }
                        }
                    }
                }               
            }
        }

        /// <summary>
        /// Copies the measured value into the configuration after validating it; an invalid value
        /// is skipped without adding any error to result.
        /// </summary>
        public override void Save(ref MethodResult result)
        {
            var getResult = new MethodResult();
            var measured = MeasuredValue.Read(ref getResult);
            if (getResult.Success)
            {
                // Decide if the current unit value is valid for us
                // In case of a non-property, materialize a generic property data
                GenericPropertyData<T> convertedData = new GenericPropertyData<T>();
                convertedData.Value = measured;
                GenericValidateValue(convertedData, ref getResult);
                if (getResult.Success)
                {
                    ConfiguredValue.Set(new NullableValue<T>(convertedData.Value), ref getResult);
                    if (!getResult.Success)
                    {
                        result.AddErrorCode(new EMMethodResult(EMErrorCode.propertyNotSaved,
                        ((IAddressedElement)ParentElement).GetElementAddress(), Name));
                    }
                }
            }
            else
            {
                // A read failure is only logged at error level, and result stays unchanged.
                Logging.Write(KnownTracer.ElementManager, TracingLevel.Error, "Property {0} read failed while saving : {1}", Name, getResult);
            }
        }

        public override void CheckForAlarms(ref MethodResult result)
        {
            if (!DelayAlarmCheck)
            {
                bool isTableUiEntry = false;
                // Rows that are measured but not configured never raise the mismatch alarm; if
                // fetching the rows fails, the normal comparison runs.
                if ((Table != null) && (!string.IsNullOrEmpty(RowIndex)))
                {
                    var tableResult = new MethodResult();
                    var rows = Table.GetRows(ref tableResult);
                        
                    if (tableResult.Success)
                    {
                        var tableRow = rows[RowIndex];
                        if (!tableRow.IsConfigured && tableRow.IsMeasured)
                        {
                            isTableUiEntry = true;
                        }
                    }
                }
                if (!isTableUiEntry)
                {
                    // A failed measured or configured read falls through to Clear, leaving its
                    // error in result.
                    T measured = MeasuredValue.Get(ref result);
                    if (result.Success)
                    {
                        T configured = ConfiguredValue.Get(ref result);
                        if (result.Success)
                        {
                            // The comparison uses Equals on the configured value: for example,
                            // configured 10 with measured 12 raises the alarm, while 10 with 10
                            // clears it.
                            if (!configured.Equals(measured))
                            {
                                mismatchAlarmState.Raise();
                                return;
                            }
                        }
                    }
                }
                mismatchAlarmState.Clear();
            }
        }

        public override AlarmState GetAlarmState()
        {
            return mismatchAlarmState.State;
        }

        public override AlarmData GetAlarmData()
        {
            // The mismatch alarm is always critical and uses the GenericMismatchAlarm texts.
            AlarmCodes alarmCode = AlarmCodes.GenericMismatchAlarm;
            return new AlarmData(new AlarmCode(1, (int)alarmCode),
                    AlarmSeverity.Critical, AlarmTexts.GetMessage(alarmCode), AlarmTexts.GetText(alarmCode), AlarmTexts.GetHelp(alarmCode));
        }

        /// <summary>
        /// Involves additional processing of <see cref="Setting{T}"/>
        /// objects when updating polling.
        /// </summary>
        public override void UpdateMeasuredValue(PollingMode pollingMode, ref MethodResult result)
        {
            // If we are in ConsistencyPoll mode
            if (pollingMode == PollingMode.WritableOnly
                || pollingMode == PollingMode.Normal)
            {
                // Example: with ConsistencyPoll 3, an update resets the counter to 3, the next
                // three Normal or WritableOnly calls only count down to 0, and the fourth call
                // polls again; other modes bypass the countdown.
                if (consistencyPollCounter > 0)
                {
                    consistencyPollCounter--;
                    return;
                }
            }
            // Excluded properties, such as those marked by DisablePollingGroup, return without
            // polling and without reloading the counter.
            if (IsExcludedFromNetworkPolling)
            {
                return;
            }
            ((MeasuredValue<T>) MeasuredValue).Update(pollingMode, ref result);
            // Reloaded after every update attempt, whether or not it succeeded.
            consistencyPollCounter = ParentElement.EM.ConsistencyPoll;
        }

        /// <summary>
        /// Subclasses override these hooks to opt in; by default a setting is neither a commit, a
        /// command nor a post-load property.
        /// </summary>
        protected virtual bool IsCommitProperty()
        {
            return false;
        }

        public override bool IsCommandProperty()
        {
            return false;
        }

        protected virtual bool IsPostLoadProperty()
        {
            return false;
        }

        /// <summary>
        /// Used to retrieve the property type.
        /// </summary>
        /// <returns>the property type</returns>
        public static PropertyType GetPropertyType()
        {
            // Static, so constructors can pass it to the base constructor.
            return PropertyType.Setting;
        }
    }
}
