using System;
using System.Collections.Generic;

using BELROBEX.Alarms;
using BELROBEX.Common;

namespace BELROBEX.LogServer.Alarms
{
  /// <summary>
  /// Valid alarm instance containing alarm code instance, element address, severity etc.
  /// </summary>
  public class Alarm
  {
    public Alarm(UInt64 alarmId, AlarmData data, AlarmClient owner, AlarmServer server)
    {
      DateTime now = DateTime.Now;
      this.owner = owner;
      this.server = server;
      // The incoming data is copied with a fresh id and the current time for all three timestamps,
      // so the caller's AlarmData instance is not shared with this alarm.
      this.alarmData = new AlarmData(alarmId, data.AlarmType, data.AlarmCode, data.Severity, data.Acked, data.Cleared, data.ElementAddress,
                                     now, now, now, data.Message, data.Text, data.Help, data.AutoClear, data.ParameterValues, data.RaisedTimestamp);
      this.subscribers = new List<AlarmClient>();

      // Server may be null when no server is present (e.g. in unit tests); the alarm then exists
      // standalone and every notification is skipped.
      if (Server != null)
      {
        //Notify AlarmServer
        Server.AddAlarm(this);
      }
      //Notify the changed state
      SendCallbacks(AlarmChangeType.AlarmAdded);
    }

    #region Public Methods

    #region Public properties

    public UInt64 AlarmId => alarmData.AlarmId;

    public IAlarmCode AlarmCode => alarmData.AlarmCode;

    public AlarmType AlarmType => alarmData.AlarmType;

    /// <summary>
    /// Get/set severity of the alarm.
    /// </summary>
    public AlarmSeverity Severity
    {
      get
      { 
        return alarmData.Severity;
      }
      set
      {
        alarmData.Severity = value;
      }
    }

    /// <summary>
    /// Acked status of the alarm. Setting this also sends notifications to the clients.
    /// </summary>
    public bool Acked
    {
      get { return alarmData.Acked; }
      private set
      {
        alarmData.Acked = value;
        this.Modified = DateTime.Now;
        DeleteIfNeeded();
      }
    }

    /// <summary>
    /// Cleared status of the alarm. Setting this also sends notifications to the clients.
    /// </summary>
    public bool Cleared
    {
      get { return alarmData.Cleared; }
      private set
      {
        alarmData.Cleared = value;
        this.Modified = DateTime.Now;
        DeleteIfNeeded();
      }
    }

    /// <summary>
    /// Get element address of the alarm
    /// </summary>
    public Address ElementAddress => alarmData.ElementAddress;

    /// <summary>
    /// Get alarm raising timestamp
    /// </summary>
    public DateTime Created => alarmData.Created;

    /// <summary>
    /// Get alarm modified timestamp
    /// </summary>
    public DateTime Modified
    {
      get { return alarmData.Modified; }
      private set
      {
        alarmData.Modified = value;
      }
    }

    /// <summary>
    /// Get alarm last occurrence in time
    /// </summary>
    public DateTime LastOccurrence
    {
      get { return alarmData.LastOccurrence; }
      private set
      {
        alarmData.LastOccurrence = value;
      }
    }

    /// <summary>
    /// Get or set parameter values of the alarm code parameters.
    /// Setting this changes the values of parameter values of
    /// alarm code that is visible e.g. in alarm logs and shown
    /// in the alarm monitoring GUI.
    /// </summary>
    public List<string> ParameterValues
    {
      // Returns a copy so callers cannot modify the stored values without updating Modified; the
      // setter stores the given list as is.
      get { return new List<string>(alarmData.ParameterValues); }
      set
      {
        alarmData.ParameterValues = value;
        this.Modified = DateTime.Now;
      }
    }

    /// <summary>
    /// Get alarm data
    /// </summary>
    public AlarmData AlarmData => alarmData;

    /// <summary>
    /// Get the owner of the alarm
    /// </summary>
    public AlarmClient Owner => owner;

    /// <summary>
    /// Get AlarmServer instance of the alarm
    /// </summary>
    public AlarmServer Server => server;

    /// <summary>
    /// Copy information to self from another alarm instance. This is used
    /// when a client raising an alarm that is already raised
    /// </summary>
    /// <param name="alarm"></param>
    /// <param name="result"></param>
    public void CopyFrom(AlarmData alarm, ref MethodResult result)
    {
      //Check if the information contained in the reraised
      //alarm matches the one in the alarm container and
      //matches the alarm code.
      //Verify origin and alarm type.
      if ((alarm.AlarmId != this.AlarmId) ||
          (!alarm.AlarmCode.Equals(this.AlarmCode)) ||
          (alarm.AlarmType != this.AlarmType) ||
          (alarm.Acked != this.Acked) ||
          (!alarm.ElementAddress.Equals(this.ElementAddress))
         )
      {
        result.AddErrorCode(new AlarmMethodResult(
          AlarmErrorCode.duplicateAlarmId));
      }

      //Verify that we don't recover a cleared alarm - as this would
      //unacknowledge this alarm on all PCs.
      if (result.Success && this.Cleared && !alarm.Cleared)
      {
        result.AddErrorCode(new AlarmMethodResult(
          AlarmErrorCode.duplicateAlarmId));
      }

      // Success is false once either check above has added an error, and in that case no field
      // changes, nothing is logged and no callback is sent.
      if (result.Success)
      {
        // Cleared is assigned before the callback, and its setter may already remove the alarm
        // from the server when it is also acked, so ChangeTypeForModify then reports Remove rather
        // than Modify.
        Cleared = alarm.Cleared;
        ParameterValues = alarm.ParameterValues;
        Severity = alarm.Severity;
        WriteToLog("Updated");
        SendCallbacks(ChangeTypeForModify);
      }
    }

    /// <summary>
    /// Mark the alarm as acknowledged
    /// </summary>
    /// <param name="cookie">Cookie of the action, used by log</param>
    public void Acknowledge(Cookie cookie = null)
    {
      if (!Acked)
      {
        // The Acked setter runs DeleteIfNeeded, so an alarm that was already cleared leaves the
        // server here, before the log entry and the callback are produced.
        Acked = true;

        WriteToLog("Acknowledged",cookie);

        if (IsAutoClear)
        {
          // Auto-clear alarms need no separate Clear call: acknowledging them also clears them,
          // which makes them deletable immediately.
          Cleared = true;
        }

        // Sent after both flags are set so the change type is evaluated on the final state, giving
        // Remove when the alarm is now acked and cleared.
        SendCallbacks(ChangeTypeForModify);
      }
    }

    /// <summary>
    /// Mark the access as waiting for acknowledgement to a new event
    /// (unacknowledge)
    /// </summary>
    /// <param name="cookie">Action taken</param>
    public void Unacknowledge(Cookie cookie = null)
    {
      if (Acked)
      {
        Acked = false;

        WriteToLog("Unacknowledged", cookie );

        SendCallbacks(ChangeTypeForModify);
      }
    }

    /// <summary>
    /// Write the alarm status change event to alarm log
    /// </summary>
    /// <param name="status">Status change message</param>
    /// <param name="cookie">Action taken</param>
    public void WriteToLog(String status, Cookie cookie = null)
    {
      object[] parameters = this.ParameterValues.ToArray();

      // String.Format treats every {n} in the template as an index into the parameter values, so a
      // template that references more parameters than the alarm carries throws FormatException
      // before anything is logged.
      string message = String.Format(this.AlarmData.Message, parameters);
      if (server != null && server.WriteAlarmLog)
      {
        string text = String.Format(this.AlarmData.Text, parameters);
        string help = String.Format(this.AlarmData.Help, parameters);
        Logging.Write(KnownTracer.AlarmLog, TracingLevel.Information,
                      "{0};{1};{2};{3};{4};{5};{6};{7}", status, this.AlarmData.Modified,
                      this.alarmData.ElementAddress.ToStringWithoutNodeName(), this.AlarmData.AlarmCode,
                      this.Severity, message, text, help);
      }
      LogHelper.AddLogEvent(cookie ?? new Cookie(), LogEventCode.AlarmServerAlarmChange, this.AlarmData.ElementAddress,
                                                     status, message);
    }

    /// <summary>
    /// Get autoclear property of the alarm
    /// </summary>
    public bool IsAutoClear => alarmData.AutoClear;

    /// <summary>
    /// Clear the alarm
    /// </summary>
    public void Clear()
    {
      if (!Cleared)
      {
        Cleared = true;

        WriteToLog("Cleared");

        SendCallbacks(ChangeTypeForModify);
      }
    }

    /// <summary>
    /// Update alarm attributes that should be updated when the alarm
    /// is raised multiple times before acknowledged
    /// </summary>
    public void Reraise()
    {
      // Re-raising reopens a cleared alarm, which keeps an acked and cleared pair from persisting;
      // a cleared but unacked alarm becomes active again.
      if (Cleared)
      {
        Cleared = false;
      }

      this.Modified = DateTime.Now;
      this.LastOccurrence = DateTime.Now;
      // Counts how many times the alarm has been raised; it is incremented on every re-raise
      // regardless of the cleared state.
      this.AlarmData.Counter++;
      // Always Modify: after Cleared is reset above, the alarm can no longer be in the deletable
      // state.
      SendCallbacks(AlarmChangeType.AlarmChanged);
    }

    #endregion

    /// <summary>
    /// Indicate if the alarm should be deleted
    /// </summary>
    internal bool ShouldBeDeleted => (Acked && Cleared);

    /// <summary>
    /// This is basically a shortcut method as almost all alarms
    /// send alarm modified event
    /// </summary>
    private AlarmChangeType ChangeTypeForModify
    {
      get
      {
        AlarmChangeType type = AlarmChangeType.AlarmChanged;
        if (ShouldBeDeleted)
          type = AlarmChangeType.AlarmDeleted;
        return type;
      }
    }

    /// <summary>
    /// Automatically delete the alarm, if allowed by acked and cleared
    /// </summary>
    private void DeleteIfNeeded()
    {
      // Called from both the Acked and Cleared setters, so removal happens on whichever of the two
      // flags is set last.
      if (ShouldBeDeleted && (Server != null))
      {
        Server.RemoveAlarm(this);
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Send alarm change callbacks
    /// </summary>
    /// <param name="changeType">Type of the change (add, modify, delete)</param>
    private void SendCallbacks(AlarmChangeType changeType)
    {
      // Might be null in unit tests etc. when IocContainer is not present
      if (Server != null)
      {
        Server.SendCallbacks(this, changeType);
      }
    }

    /// <summary>
    /// Add subscriber client
    /// </summary>
    /// <param name="client"></param>
    internal void AddSubscriber(AlarmClient client)
    {
      // Keeps each client at most once, so repeated subscription changes do not cause duplicate
      // entries.
      if (!subscribers.Contains(client))
      {
        subscribers.Add(client);
      }
    }

    /// <summary>
    /// Remove subscriber from list
    /// </summary>
    /// <param name="client"></param>
    internal void RemoveSubscriber(AlarmClient client)
    {
      // Removing a client that is not in the list is a no-op, so this can be called for every
      // non-matching alarm.
      subscribers.Remove(client);
    }

    #endregion

    /// <summary>
    /// Get the clients subscribed to this alarm
    /// </summary>
    public List<AlarmClient> Subscribers => subscribers;

    #region Private instances

    //It should be as simple as keeping the data here
    private AlarmData alarmData;

    //With client we also send an object that contains details about
    //the element that actually raised the alarm. Both are required
    //to be known within log server as the client may ask to close all
    //the alarms of a certain element, but actually the alarm is raised
    //by some other component. Probably used in a debug situation from
    //the GUI.
    private AlarmClient owner;

    //We would like to notify the server where the alarm container resides,
    //in order to update statistics etc.
    private AlarmServer server;

    //List of clients that are interested in receiving callbacks about changes
    //of this particular alarm because subscribeOnlyToOwnedAlarms property
    //was true.
    private List<AlarmClient> subscribers;

    #endregion
  }

  /// <summary>
  /// Client object that contains the callback object of alarm server
  /// and possible component information if the recipient is an alarm
  /// raiser and not a GUI or whatever.
  /// </summary>
  public class AlarmClient
  {
    /// <summary>
    /// A raising client identifies the component by its id; the subscription starts as null for
    /// both kinds of client.
    /// </summary>
    public AlarmClient(int componentId, IWCFAlarmServerCallback callback)
    {
      this.callback = callback;
      this.componentId = componentId;
      this.ownedAlarms = new List<Alarm>();

      // Raising client sends all callbacks, subscriptions only
      // affect reporting to this client
      subscription = null;
    }

    /// <summary>
    /// This applies for non raising clients (GUIs, Notification Servers etc)
    /// </summary>
    /// <param name="callback"></param>
    public AlarmClient(IWCFAlarmServerCallback callback)
    {
      this.callback = callback;
      this.componentId = null;
      this.ownedAlarms = new List<Alarm>();
    }

    /// <summary>
    /// Add alarm to owned alarm list when an alarm object is created
    /// </summary>
    /// <param name="alarm"></param>
    public void AddOwnedAlarm(Alarm alarm)
    {
      ownedAlarms.Add(alarm);
    }

    /// <summary>
    /// Remove owned alarm from list when the alarm is destructed
    /// </summary>
    /// <param name="alarm"></param>
    public void RemoveOwnedAlarm(Alarm alarm)
    {
      ownedAlarms.Remove(alarm);
    }

    /// <summary>
    /// Get owned alarms. A raising client sends this in it's callbacks.
    /// </summary>
    public List<Alarm> OwnedAlarms => new List<Alarm>(ownedAlarms);

    /// <summary>
    /// Indicate of this is an alarm raiser or a GUI which doesn't set component id at all
    /// </summary>
    public bool IsAlarmRaiser => (componentId != null);

    /// <summary>
    /// Get component id of the alarm raiser client (element that raises alarms).
    /// Use IsAlarmRaiser to check that the object contains valid id.
    /// </summary>
    public int ComponentId => (int)componentId;

    /// <summary>
    /// Get alarm callback IWCFAlarmServerCallback from WCF of this client.
    /// </summary>
    public IWCFAlarmServerCallback Client => callback;


    /// <summary>
    /// Subscription callback profile of the client which can be used to filter
    /// the callbacks that are sent to the client. If null, then send all available callbacks.
    /// </summary>
    public SubscriptionProfile Subscription
    {
      get { return subscription; }
      private set { subscription = value; }
    }

    /// <summary>
    /// Indicates of this client has interest on the specified alarm.
    /// </summary>
    /// <param name="alarm">Alarm to check</param>
    /// <returns></returns>
    public bool FitsSubscriptionProfile(Alarm alarm)
    {
      // A null subscription returns false here, so a client with no profile matches no alarm in
      // this check.
      bool retValue = false;

      if (Subscription != null)
      {
        if (Subscription.SubscriptionType == SubscriptionProfile.AlarmSubscriptionType.AllChanges)
        {
          retValue = true;
        }
        else if (Subscription.SubscriptionType == SubscriptionProfile.AlarmSubscriptionType.OnlyMyAlarms)
        {
          // Compared by reference, so only alarms raised through this exact client instance match.
          retValue = (alarm.Owner == this);
        }
        else if (Subscription.SubscriptionType == SubscriptionProfile.AlarmSubscriptionType.AlarmType)
        {
          retValue = (alarm.AlarmType == Subscription.Type);
        }
      }

      return retValue;
    }

    /// <summary>
    /// Change the client subscription to new requested subscription and
    /// recalculate the alarms that (the client) is interested with these
    /// criterias
    /// </summary>
    /// <param name="newProfile">New callback profile</param>
    /// <param name="alarmList">List of alarms to recalculate</param>
    public void ChangeSubscription(SubscriptionProfile newProfile, ICollection<Alarm> alarmList)
    {
      // The profile is stored before the loop because FitsSubscriptionProfile reads it for each
      // alarm.
      Subscription = newProfile;

      // Re-create subscriber listing for alarms
      foreach (Alarm alarm in alarmList)
      {
        if (FitsSubscriptionProfile(alarm))
        {
          alarm.AddSubscriber(this);
        }
        else
        {
          alarm.RemoveSubscriber(this);
        }
      }
    }

    #region Private instances

    // Component Id of the alarm raising element that never changes is kept here
    private int? componentId;
   
    // Let's try to keep the owned alarm list here
    private List<Alarm> ownedAlarms;

    // Then there're the callbacks
    private IWCFAlarmServerCallback callback;

    // We need to hold the subscription profile here
    private SubscriptionProfile subscription;

    #endregion
  }
}
