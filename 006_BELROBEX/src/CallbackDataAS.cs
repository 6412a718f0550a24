using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.Alarms;


namespace BELROBEX
{
    /// <summary>
    /// Class for data to send in callback to client.
    /// </summary>
    public abstract class CallbackDataAS : ICallbackData<IWCFAlarmServerCallback>
    {
        /// <summary>
        /// Does alarm server callback.
        /// </summary>
        /// <param name="client">Class that inherits from WCFClient{T}.</param>
        public abstract void DoCallback(IWCFAlarmServerCallback client);

        /// <summary>
        /// Clear data if applicable.
        /// </summary>
        public virtual void Clear()
        {
        }

        /// <summary>
        /// Returns this callback data instance as its copy.
        /// </summary>
        /// <returns>The copy.</returns>
        public ICallbackData<IWCFAlarmServerCallback> DeepCopy(bool clearData = false)
        {
            // No copy is made: the same instance is returned and clearData is ignored, so every
            // holder of the "copy" shares one object and its callback list.
            return this;
        }
    }

    /// <summary>
    /// Data class for alarm changes
    /// </summary>
    public class DataASAlarmChanges : CallbackDataAS
    {
        /// <summary>
        /// List of callback data
        /// </summary>
        private List<AlarmCallback> callbacks;

        /// <summary>
        /// Construct DataASAlarmChanges
        /// </summary>
        /// <param name="callbacks"></param>
        public DataASAlarmChanges(List<AlarmCallback> callbacks)
        {
            // The list is kept by reference, not copied; the caller must not change it after
            // handing it over, or the callback sends the changed contents.
            this.callbacks = callbacks;
        }

        /// <summary>
        /// Call AlarmServer callback.
        /// </summary>
        /// <param name="client">Class that inherits from WCFClient{T}</param>
        public override void DoCallback(IWCFAlarmServerCallback client)
        {
            // Sends the whole batch in one call; a null or empty list is passed on unchanged.
            client.AlarmChanges(callbacks);
        }
    }

    /// <summary>
    /// Data class for alarm notification
    /// </summary>
    public class DataASAlarmNotification : CallbackDataAS
    {
        /// <summary>
        /// Amount of alarms
        /// </summary>
        private int amountOfAlarms;

        /// <summary>
        /// Highest severity
        /// </summary>
        private AlarmSeverity highestSeverity;

        /// <summary>
        /// New alarms
        /// </summary>
        private readonly bool hasNewAlarms;

        /// <summary>
        /// Construct DataASAlarmNotification
        /// </summary>
        /// <param name="amountOfAlarms"></param>
        /// <param name="highestSeverity"></param>
        /// <param name="hasNewAlarms"></param>
        public DataASAlarmNotification(int amountOfAlarms, AlarmSeverity highestSeverity, bool hasNewAlarms)
        {
            this.amountOfAlarms = amountOfAlarms;
            this.highestSeverity = highestSeverity;
            this.hasNewAlarms = hasNewAlarms;
        }

        /// <summary>
        /// Call AlarmServer callback.
        /// </summary>
        /// <param name="client">Class that inherits from WCFClient{T}</param>
        public override void DoCallback(IWCFAlarmServerCallback client)
        {
            // Forwards the three values exactly as captured at construction.
            client.TileNotification(amountOfAlarms, highestSeverity, hasNewAlarms);
        }
    }
}
