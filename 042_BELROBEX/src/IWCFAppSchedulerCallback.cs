using System;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Callback Interface appscheduler for time scheduler objects.
    /// </summary>
    public interface IWCFAppSchedulerCallback : IWCFPingCallback
    {
        /// <summary>
        /// Measurement started trigger callback (without parameters - ancient implementation).
        /// Triggers retrieval of the configured SubScenarios. (to configure the device).
        /// Will be triggered only if measurements are started based on time schedulers.
        /// If a measurement is started manually this trigger will not be run.
        /// </summary>
        /// <param name="dateTime">The date time.</param>
        /// <param name="address">The address.</param>
        /// <param name="isStarted">Is the value set to started?</param>
        [OperationContract(IsOneWay = true)]
        void MeasurementStartTrigger(DateTime dateTime, Address address, bool isStarted);
        
        /// <summary>
        /// Measurement started trigger callback (with parameters - improved implementation contains more information).
        /// Triggers retrieval of the configured SubScenarios. (to configure the device).
        /// Will be triggered only if measurements are started based on time schedulers.
        /// If a measurement is started manually this trigger will not be run.
        /// </summary>
        /// <param name="time">Time measurement is triggered.</param>
        /// <param name="measurementAddress">Measurement address.</param>
        /// <param name="numberOccurences">Amount of times measurement should be triggered.</param>
        /// <param name="numberOccurencesInit">Amount of times measurement started.</param>
        /// <param name="completed">true if measurement is completed.</param>
        [OperationContract(IsOneWay = true)]
        void ScheduledMeasurementTriggerStats(DateTime time, Address measurementAddress, int numberOccurences, int numberOccurencesInit, bool completed);
    }
}
