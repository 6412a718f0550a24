/*
 * Declares the duplex WCF alarm service. Clients add, update, acknowledge, clear, fetch and
 * subscribe to alarms, and the server pushes changes back through the callback contract. Every
 * service operation takes a Cookie and reports its outcome through an out MethodResult. A smaller
 * HTTP contract offers only listing, fetching and acknowledging, with no callback.
 */
using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Alarms;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// Lets AlarmCode and TrapCode travel wherever the contract carries an IAlarmCode, as in
    /// AlarmData.AlarmCode.
    /// </summary>
    [ServiceKnownType(typeof(AlarmCode))]
    [ServiceKnownType(typeof(TrapCode))]
    [ServiceContract(
        SessionMode = SessionMode.Allowed,
        CallbackContract = typeof(IWCFAlarmServerCallback))]
    public interface IWCFAlarmServer : IWCFTracer, IWCFPingable, IWCFServer
    {
        /// <summary>
        /// Carries no OperationContract attribute, so remote clients cannot call it.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Addalarm for los services.
        /// OBS: ITS GLOBAL FOR ALL VIEWER
        /// </summary>
        [OperationContract(Name = "AddAlarmTxCare")]
        ulong AddAlarm(AlarmData newAlarm, Cookie cookie, out MethodResult result);

        /// <summary>
        /// Exposed on the wire under the name AddAlarmTxCare, so clients must call it by that name
        /// rather than AddAlarm.
        /// </summary>
        [OperationContract]
        void UpdateAlarm(AlarmData alarm, Cookie cookie, out MethodResult result);

        [OperationContract]
        void AcknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        [OperationContract]
        void UnacknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ClearAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        [OperationContract]
        void ClearAllMyAlarms(Cookie cookie, out MethodResult result);

        [OperationContract]
        List<AlarmData> RetrieveAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

        [OperationContract]
        List<ulong> RetrieveAlarmIDs(Cookie cookie, out MethodResult result);

        [OperationContract]
        void RegisterAlarmRaiser(int componentID, Cookie cookie, out MethodResult result);

        [OperationContract]
        void UnregisterAlarmRaiser(Cookie cookie, out MethodResult result);

        [OperationContract]
        void Subscribe(SubscriptionProfile profile, Cookie cookie, out MethodResult result);

        [OperationContract]
        void Unsubscribe(Cookie cookie, out MethodResult result);  
    }
    /// <summary>
    /// Implemented by subscribing clients so the server can call them back over the same session.
    /// </summary>
    public interface IWCFAlarmServerCallback : IWCFPingCallback
    {
        /// <summary>
        /// One-way, so the server sends the batch of changes without waiting for the client to
        /// handle it.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void AlarmChanges(List<AlarmCallback> callbacks);

        /// <summary>
        /// Also one-way; it carries only a count, the highest severity and a new-alarms flag, not
        /// the alarms themselves.
        /// </summary>
        [OperationContract(IsOneWay = true)]
        void TileNotification(int amountOfAlarms, AlarmSeverity highestSeverity, bool hasNewAlarms);
    }

	/// <summary>
	/// SImpler version for http interaction.
	/// </summary>
	[ServiceContract]
	public interface IWCFAlarmServerHttp
	{

		/// <summary>
		/// Same signature as the matching IWCFAlarmServer operation, so one service class can
		/// implement both contracts.
		/// </summary>
		[OperationContract]
		List<ulong> RetrieveAlarmIDs(Cookie cookie, out MethodResult result);

		[OperationContract]
		List<AlarmData> RetrieveAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);

		[OperationContract]
		void AcknowledgeAlarms(ICollection<ulong> alarmIDs, Cookie cookie, out MethodResult result);
	}
}
