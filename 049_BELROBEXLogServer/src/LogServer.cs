/*
 * Keeps an in-memory cache of the newest log events, ordered by id and backed by the configuration
 * database, and serves it to WCF clients. Construction resolves the component id, reads settings,
 * loads the newest events from the database, marks the server as started and connects a user
 * manager. AddLogEvent is the only writer: under the write lock it resolves the session's user,
 * inserts the event inside a database transaction, appends it to the cache, trims the oldest
 * entries once the cache is over its size and notifies subscribers. Retrieval, subscription and
 * top-id calls only read the cache under the read lock.
 */
using BELROBEX.Common;
using BELROBEX.Common.AppSettings;
using BELROBEX.Common.Util;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.ConfigurationDatabaseAccess.AppSettings;
using BELROBEX.IocContainer;
using BELROBEX.UserManagement;
using Devart.Data.Linq.Monitoring;
using System.Diagnostics;
using System.Linq;
using System.Collections.Generic;
using System.Threading;  //ReaderWriterLock
using System;

namespace BELROBEX.LogServer
{
  /// <summary>
  /// Implementation of <see cref="IWCFLogServer"/> that uses WCF to communicate with the Loggingserver
  /// </summary>
  public class LogServer : WCFLogServer
  {
    /// <summary>
    /// Stays -1 unless the configured log server is found; AppSettings uses it as the default
    /// component id.
    /// </summary>
    private int id = -1;
    /// <summary>
    /// New for every instance; identifies this server when it pings the user manager.
    /// </summary>
    private Guid guid;
    private ConfigDbAccess database;
    /// <summary>
    /// Held in ascending EventId order with the oldest event at index 0; trimming and
    /// GetCacheIndexForEventId depend on that order.
    /// </summary>
    private List<LogEvent> cachedEvents;
    /// <summary>
    /// Maps a session id to its user; filled by login events and user-manager lookups and emptied
    /// by logout events, all on the AddLogEvent path under the write lock.
    /// </summary>
    private Dictionary<Guid, LogUserInfo> usersLoggedIn;
    /// <summary>
    /// Milliseconds; this value only applies until ReadSettings replaces it.
    /// </summary>
    private int lockTimeout = 1000;
    private ReaderWriterLockSlim lockLogServer = new ReaderWriterLockSlim();
    private bool started;
    private IAppSettings appSettings;
    private TraceListener<LogServer> tracer = new TraceListener<LogServer>();
    private LinqMonitor linqMonitor = new LinqMonitor();

    #region constructors

    /// <summary>
    /// Default constructor
    /// </summary>
    public LogServer()
    {
      // These parameters carry no user manager, so Init creates a WCF client for it.
      Init(new LogServerStartupParameters());
    }

    public LogServer(LogServerStartupParameters startupParameters)
    {
      Init(startupParameters);
    }
    
    private void Init(LogServerStartupParameters startupParameters)
    {
      var result = new MethodResult();

      // When this lookup fails, id stays -1.
      Belrobex_Component logServer = Database.GetConfiguredLogServer(ref result);

      if (result.Success == true)
      {
        id = logServer.Comp_Id;
      }

      //Get generic guid
      guid = Guid.NewGuid();
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Constructing LogServer with id {0} and Guid {1}.", id, guid);

      linqMonitor.IsActive = false;
      // The string comparison is exact, so only the value "True" turns database monitoring on.
      if (AppConfig.Load().GetAppSetting("DbMonitor") == "True")
      {
        linqMonitor.IsActive = true;
        Logging.Write(KnownTracer.Logging, TracingLevel.Debug, "LOG: DbMonitor activated");
      }

      // Must come after id is set, because AppSettings binds the id on first use, and before the
      // cache is created, because the cache capacity is CacheSize.
      ReadSettings();

      NotificationHandler = new LogServerNoticicationHandlerCompositionChanges();

      cachedEvents = new List<LogEvent>(CacheSize);
      usersLoggedIn = new Dictionary<Guid, LogUserInfo>();

      // Cleared so that the outcome of the id lookup is not carried into loading.
      result.Clear();
      Deserialize(ref result);

      // Set only after the cache has been loaded, so Ping answers logServerNotFullyStarted until
      // then.
      started = true;

      if (startupParameters.UserManager == null)
      {
        InitUserManager();
      }
      else
      {
        UserManagementServer = startupParameters.UserManager;
      }
    }

    /// <summary>
    /// Settings are read only here, so a later change to the lock timeout or the cache values takes
    /// effect only in a new instance; WriteEventLog is the exception, since UpdateComponentSetting
    /// also applies it at once.
    /// </summary>
    private void ReadSettings()
    {
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, 
        "Reading settings for LS (id:{0})", this.id);

      this.LockTimeout = AppSettings.GetSetting<int>("LogLockTimeout", 30000);
      this.CacheDecreaseStep = AppSettings.GetSetting("CacheDecreaseStep", 100);
      this.CacheSize = AppSettings.GetSetting<int>("CacheSize", 5000);
      this.WriteEventLog = AppSettings.GetSetting<bool>("WriteEventLog", true);

      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Lock Timeout: {0}", LockTimeout);
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Cache Decrease Step: {0}", CacheDecreaseStep);
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Cache Size: {0}", CacheSize);
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Write Event Log: {0}", this.WriteEventLog);
    }

    /// <summary>
    /// Blocks until the user manager answers a ping successfully, retrying every 50 ms with no
    /// limit, so the constructor does not finish while that service is unreachable.
    /// </summary>
    private void InitUserManager()
    {
      UserManagementServer = new WCFUserManagementClient("WCFUserManagementClientConfig");

      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Connecting user manager.");

      MethodResult result;
      do
      {
        UserManagementServer.Ping(guid, out result);
        Thread.Sleep(50);
      } while (result.Success == false);

      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Connected user manager.");
    }
    #endregion

    #region  properties and fields

    private ConfigDbAccess Database
    {
      // Created on first use; Init calls this first, so the database field that other methods read
      // directly is already set by then.
      get { return database ?? (database = new ConfigDbAccess()); }
    }

    public IAppSettings AppSettings
    {
      get
      {
        // The container instance is bound to the id that is current on first access; a later
        // change to id is not passed on.
        if (appSettings == null)
        {
          appSettings = IoContainer.Container.GetInstanceOf<IAppSettings>();
          appSettings.DefaultComponentId = id;
        }

        return appSettings;
      }
    }
    public virtual IWCFUserManagement UserManagementServer { get; set; }
    #endregion

    /// <summary>
    /// Appends the event and, once the cache is over its size, drops the oldest CacheDecreaseStep
    /// entries. For example, with CacheSize 5000 and a step of 100, adding the 5001st event deletes
    /// the 100 oldest events from the database and the cache and leaves 4901, and their ids are
    /// returned for notification.
    /// </summary>
    private List<long> InsertEvent(LogEvent newEvent, int transactionId)
    {
      var removedIds = new List<long>();
      CachedEvents.Add(newEvent);

      if (CachedEvents.Count > CacheSize)
      {
        removedIds = ClearLogRange(0, CacheDecreaseStep, transactionId);
      }

      return removedIds;
    }

    /// <summary>
    /// With the default transactionId of -1 the method opens and closes its own transaction;
    /// otherwise it works inside the caller's transaction and leaves committing to the caller. The
    /// ids are returned as soon as they are selected, whatever the outcome of the delete.
    /// </summary>
    private List<long> ClearLogRange(int start, int count, int transactionId = -1)
    {
      MethodResult result = MethodResult.OK;
      bool commit = false;

      bool newTransaction = false;

      List<long> clearedIds = new List<long>();
      try
      {
        if (transactionId == -1)
        {
          newTransaction = true;
          transactionId = CreateDatabaseTransaction(ref result);
        }

        if (result.Success)
        {
          //remove from cache and database
          List<LogEvent> eventsToRemove = CachedEvents.GetRange(start, count);

          clearedIds = eventsToRemove.Select((e) => e.EventId).ToList();

          string commaSeparatedIds = clearedIds.ToSeparatedString(",");

          database.DeleteLogs(transactionId, commaSeparatedIds, ref result);

          // Cache entries are removed only after the database delete succeeded, so the cache never
          // drops rows that are still stored.
          if (result.Success)
          {
            foreach (var eventData in eventsToRemove)
            {
              CachedEvents.Remove(eventData);
            }
          }
        }

        if (result.Success)
        {
          commit = true;
        }
      }
      catch (Exception e)
      {
        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, e.ToString()));
      }
      finally
      {
        if (newTransaction)
        {
          CloseDatabaseTransaction(transactionId, commit, ref result);
        }
      }

      return clearedIds;
    }

    /// <summary>
    /// Returns the cache index of the event with the given id, or -1. The first guess assumes the
    /// ids are consecutive; that guess is clamped into range and then moved toward the id. Example:
    /// the ids are 10, 11, 13 and 14, and 13 is wanted. The guess is 13-10=3, which holds id 14,
    /// too high, so the search steps down to index 2, which holds 13, and returns 2.
    /// </summary>
    private int GetCacheIndexForEventId(long eventId)
    {
      int cacheIndex = -1;

      if (CachedEvents.Count > 0)
      {
        int index = (int) (eventId - CachedEvents[0].EventId);

        if (index >= CachedEvents.Count)
          index = CachedEvents.Count - 1;

        if (index < 0)
          index = 0;

        if (CachedEvents[index].EventId > eventId)
        {
          while ((index >= 0) && (CachedEvents[index].EventId > eventId))
            index--;
        }
        else
        {
          while ((index < CachedEvents.Count) && (CachedEvents[index].EventId < eventId))
            index++;
        }

        if ((index >= 0) && (index < CachedEvents.Count) && (CachedEvents[index].EventId == eventId))
          cacheIndex = index;
      }

      return cacheIndex;
    }

    /// <summary>
    /// Resolves the session's user and stamps its id on the event. A login event that carries a
    /// user id records the session first, and a logout event looks up the user before removing the
    /// session, so that both events are attributed to the user.
    /// </summary>
    private LogUserInfo HandleEvent(Guid sessionId, WCFLogEvent logEvent)
    {
      LogUserInfo logUser = null;
      
      if (logEvent.EventCode == LogEventCode.userLoggedIn && logEvent.UserId != null)
      {
        var password = "";
        // Only a single parameter is taken as the password; otherwise it stays empty.
        if (logEvent.Parameters.Count == 1)
        {
          password = logEvent.Parameters[0];
        }

        LoginUser(sessionId, (int) logEvent.UserId, password);
        logUser = FindLogUserInfo(sessionId);
      }
      else if (logEvent.EventCode == LogEventCode.userLoggedOut)
      {
        logUser = FindLogUserInfo(sessionId);
        LogoutUser(sessionId);
      }
      else
      {
        logUser = FindLogUserInfo(sessionId);
      }

      // Overwrites any user id the caller supplied; when no user is resolved it becomes null.
      logEvent.UserId = logUser?.UserId;

      return logUser;
    }

    private void LoginUser(Guid sessionId, int userId, string userName)
    {
      usersLoggedIn[sessionId] = new LogUserInfo(userId, userName);
    }

    private void LogoutUser(Guid sessionId)
    {
      usersLoggedIn.Remove(sessionId);
    }

    /// <summary>
    /// A session that is not in the map is looked up in the user manager, and a hit is added to the
    /// map so the next event needs no remote call. Guid.Empty is never looked up.
    /// </summary>
    private LogUserInfo FindLogUserInfo(Guid sessionId)
    {
      LogUserInfo logUser = null;

      if (usersLoggedIn.ContainsKey(sessionId))
      {
        logUser = usersLoggedIn[sessionId];
      }
      else if (sessionId != Guid.Empty)
      {
        MethodResult result;

        UserInfo userInfo = UserManagementServer.GetUserInfo(sessionId, out result);

        if ((result.Success) && (userInfo != null))
        {
          usersLoggedIn.Add(sessionId, new LogUserInfo(userInfo.UserId, userInfo.Name));
          logUser = usersLoggedIn[sessionId];
        }
      }

      if(logUser == null)
      {
        Logging.Write(KnownTracer.Logging, TracingLevel.Information, "No user id found for session {0}", sessionId);
      }

      return logUser;
    }

    private int CreateDatabaseTransaction(ref MethodResult result)
    {
      return Database.CreateTransactionContext(ref result, false);
    }

    /// <summary>
    /// An id of -1 is treated as no transaction. The transaction is committed only when the caller
    /// asks for it and result still reports success; errors from rolling back and destroying the
    /// transaction go into tempResult, so they never replace the caller's result. Errors from a
    /// commit do land in result.
    /// </summary>
    private void CloseDatabaseTransaction(int transactionID, bool commit, ref MethodResult result)
    {
      var tempResult = MethodResult.OK;

      if (transactionID != -1)
      {
        if ((commit) && (result.Success))
          database.CommitTransactionContext(transactionID, ref result);
        else
          database.RollbackTransactionContext(transactionID, ref tempResult);

        database.DestroyTransactionContext(transactionID, ref tempResult);
      }
    }

    #region disposing workflow
    public bool IsDisposed { get; protected set; }

    /// <summary>
    /// The only effect is clearing started, after which Ping reports the server as not fully
    /// started.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
      if (!IsDisposed)
      {
        if (disposing)
        {
          started = false;
        }
        IsDisposed = true;
      }
    }

    public override void Dispose()
    {
      Dispose(true);
    }
    #endregion

    #region service contract implementation

    /// <summary>
    /// A read lock is enough because the cache is only read here; the current cache count is passed
    /// on through TileNotification.
    /// </summary>
    public override void Subscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
    {
      result = MethodResult.OK;

      Stopwatch timer = Stopwatch.StartNew();

      if (lockLogServer.TryEnterReadLock(LockTimeout))
      {
        try
        {
          NotificationHandler.ChangeSubscription(profile, SubscriptionType.Subscribe);

          if (CachedEvents.Count > 0)
            NotificationHandler.TileNotification(CachedEvents.Count);
        }
        catch (Exception e)
        {
          result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, e.ToString()));
        }
        finally
        {
          lockLogServer.ExitReadLock();
        }
      }
      else
        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));

      timer.Stop();
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Subscribe(): {0}. Time = {1}", result, timer.ElapsedMilliseconds);
    }

    public override void Unsubscribe(NotificationProfile profile, Cookie cookie, out MethodResult result)
    {
      result = MethodResult.OK;

      Stopwatch timer = Stopwatch.StartNew();

      if (lockLogServer.TryEnterReadLock(LockTimeout))
      {
        try
        {
          NotificationHandler.ChangeSubscription(profile, SubscriptionType.Unsubscribe);
        }
        catch (Exception e)
        {
          result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, e.ToString()));
        }
        finally
        {
          lockLogServer.ExitReadLock();
        }
      }
      else
        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));

      timer.Stop();
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Unsubscribe(): {0}. Time = {1}", result, timer.ElapsedMilliseconds);
    }

    /// <summary>
    /// Stores one event and returns its database id, or long.MaxValue when it was not stored.
    /// </summary>
    public override long AddLogEvent(Guid sessionId, WCFLogEvent logEvent, Cookie cookie, out MethodResult result)
    {
      result = MethodResult.OK;

      LogUserInfo logUser = null;

      Stopwatch timer = Stopwatch.StartNew();

      bool commit = false;

      int transactionId = -1;
      LogEvent newEvent = null;
      long eventId = long.MaxValue;

      if (lockLogServer.TryEnterWriteLock(LockTimeout))
      {
        try
        {
          transactionId = CreateDatabaseTransaction(ref result);

          // Runs even when the transaction could not be created, so login and logout bookkeeping
          // still happens on that path.
          logUser = HandleEvent(sessionId, logEvent); //evaluate user and adapt log events if necessary

          if (result.Success)
          {
            newEvent = new LogEvent(logEvent);

            newEvent.Serialize(Database, transactionId, ref result);
          }

          if (result.Success && newEvent != null)
          {
            if (WriteEventLog)
            {
              var userName = logUser != null ? logUser.UserName : "unknown";

              var eventAddress = "";
              if (logEvent.ElementAddress != null)
              {
                eventAddress = logEvent.ElementAddress.ToStringWithoutNodeName();
              }

              Logging.Write(KnownTracer.EventLog, TracingLevel.Information, "{0},{1},{2},{3}",
                logEvent.TimeStamp, userName, eventAddress, logEvent.ToString());
            }

            // Trimming uses the insert's transaction, so deleting the old rows commits or rolls
            // back together with the new row.
            List<long> removedEventIds = InsertEvent(newEvent, transactionId);

            eventId = newEvent.EventId;

            NotificationHandler.EventAdded(newEvent.EventData);

            if (removedEventIds.Any())
            {
              NotificationHandler.EventsRemoved(removedEventIds);
            }

            NotificationHandler.TileNotification(CachedEvents.Count);

            commit = true;
          }
        }
        catch (Exception e)
        {
          result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, e.ToString()));
        }
        finally
        {
          // The transaction is closed before the write lock is released, so no reader sees the
          // cache while the database work is still open.
          CloseDatabaseTransaction(transactionId, commit, ref result);
          lockLogServer.ExitWriteLock();
        }
      }
      else
        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));

      timer.Stop();
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "AddLogEvent (code {0}): {1}. Time = {2}", logEvent.EventCode, result, timer.ElapsedMilliseconds);

      return eventId;
    }

    /// <summary>
    /// Returns the newest numEvents cached events, oldest first. For example, with 10 cached events
    /// and numEvents 3, indices 7 to 9 are returned. A count above CacheSize or above the cache
    /// count is reduced; a negative count yields an empty list.
    /// </summary>
    public override List<WCFLogEvent> RetrieveLogRange(int numEvents, Cookie cookie, out MethodResult result)
    {
      result = MethodResult.OK;

      Stopwatch timer = Stopwatch.StartNew();

      List<WCFLogEvent> logEvents = new List<WCFLogEvent>();

      if (lockLogServer.TryEnterReadLock(LockTimeout))
      {
        try
        {
          if (numEvents > CacheSize)
          {
            Logging.Write(KnownTracer.Logging, TracingLevel.Debug,
              "RetrieveLogRange({0}): number is larger than cache size. Trimming list to {1} items...", numEvents, CacheSize);

            numEvents = CacheSize;
          }

          if (numEvents > CachedEvents.Count)
          {
            numEvents = CachedEvents.Count;
          }

          for (int i = CachedEvents.Count - numEvents; i < CachedEvents.Count; i++)
          {
            logEvents.Add(CachedEvents[i].EventData);
          }
        }
        catch (Exception e)
        {
          logEvents.Clear();
          result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, e.ToString()));
        }
        finally
        {
          lockLogServer.ExitReadLock();
        }
      }
      else
        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));

      timer.Stop();
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "RetrieveLogRange ({0}): {1}. Time = {2}", numEvents, result, timer.ElapsedMilliseconds);

      return logEvents;
    }

    /// <summary>
    /// Returns up to numEvents events starting at fromEventId and moving toward newer ones; an id
    /// that is not in the cache gives logEventNotFound and an empty list.
    /// </summary>
    public override List<WCFLogEvent> RetrieveLogRange(long fromEventId, int numEvents, Cookie cookie, out MethodResult result)
    {
      result = MethodResult.OK;

      Stopwatch timer = Stopwatch.StartNew();

      List<WCFLogEvent> logEvents = new List<WCFLogEvent>();

      if (lockLogServer.TryEnterReadLock(LockTimeout))
      {
        try
        {
          int startIndex = GetCacheIndexForEventId(fromEventId);

          if (startIndex == -1)
            result.AddErrorCode(new LOGMethodResult(LOGErrorCode.logEventNotFound, fromEventId));

          if (result.Success)
          {
            // Example: with 10 cached events, startIndex 7 and numEvents 5, only 3 events remain,
            // so 3 are returned.
            if (numEvents > CachedEvents.Count - startIndex)
              numEvents = CachedEvents.Count - startIndex;

            for (int i = 0; i < numEvents; i++)
              logEvents.Add(CachedEvents[startIndex + i].EventData);
          }
        }
        catch (Exception e)
        {
          logEvents.Clear();
          result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, e.ToString()));
        }
        finally
        {
          lockLogServer.ExitReadLock();
        }
      }
      else
        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));

      timer.Stop();
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "RetrieveLogRange ({0}, {1}): {2}. Time = {3}", fromEventId, numEvents, result, timer.ElapsedMilliseconds);

      return logEvents;
    }

    /// <summary>
    /// Returns the newest cached id, or -1 when the cache is empty or the lock is not obtained.
    /// </summary>
    public override long GetTopEventId(Cookie cookie, out MethodResult result)
    {
      result = MethodResult.OK;

      Stopwatch timer = Stopwatch.StartNew();

      long eventId = -1;

      if (lockLogServer.TryEnterReadLock(LockTimeout))
      {
        try
        {
          if (CachedEvents.Count > 0)
            eventId = CachedEvents[CachedEvents.Count - 1].EventId;
        }
        catch (Exception e)
        {
          result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, e.ToString()));
        }
        finally
        {
          lockLogServer.ExitReadLock();
        }
      }
      else
        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.lockTimeout));

      timer.Stop();
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "GetTopEventId (): {0}. Time = {1}", result, timer.ElapsedMilliseconds);

      return eventId;
    }

    public override void Ping(Guid guid, out MethodResult result)
    {
      result = MethodResult.OK;

      try
      {
        if (started == false)
        {
          result.AddErrorCode(new LOGMethodResult(LOGErrorCode.logServerNotFullyStarted));
          return;
        }

        // The client's callback channel is registered as a static client under the given guid only
        // after PingCallback succeeds.
        var callback = OperationContextWrapper.GetCurrentCallbackChannel<IWCFLogServerCallback>();
        if (callback != null)
        {
          try
          {
            callback.PingCallback();
            NotificationHandler<IWCFLogServerCallback>.AddStaticClient(callback, guid);
          }
          catch (Exception e)
          {
            Logging.Write(KnownTracer.WCF, TracingLevel.Warning, "PingCallback failed {0}", e.ToString());
            result.AddErrorCode(new WCFMethodResult(WCFErrorCode.callbackFailed));
          }
        }
      }
      catch (Exception e)
      {
        result.AddErrorCode(new LOGMethodResult(LOGErrorCode.unknownException, e.ToString()));
        return;
      }
    }

    public override void Stop(out MethodResult result)
    {
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Disposing");

      result = MethodResult.OK;
      Dispose();

      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Disposed");
    }

    /// <summary>
    /// The setting is saved first; only WriteEventLog is applied to the running server, and
    /// Convert.ToBoolean accepts only "True" or "False" in any letter case.
    /// </summary>
    public override void UpdateComponentSetting(string settingKey, string value, out MethodResult result)
    {
      AppSettings.AddOrUpdateSetting(settingKey, value, out result);

      if (settingKey == "WriteEventLog")
      {
        WriteEventLog = Convert.ToBoolean(value);
      }
    }

    public bool WriteEventLog { get; set; }

    internal List<LogEvent> CachedEvents
    {
      get { return cachedEvents; }
    }

    internal int CacheSize { get; set; }
    internal int CacheDecreaseStep { get; set; }

    private int LockTimeout
    {
      get { return lockTimeout; }
      set { lockTimeout = value; }
    }

    internal LogServerNoticicationHandlerCompositionChanges NotificationHandler { get; set; }

    public override string GetComponentSetting(string settingKey, out MethodResult result)
    {
      // Uses a fresh database access object and looks up the log server id again instead of using
      // id.
      ConfigDbAccess databaseAccess = new ConfigDbAccess();
      result = MethodResult.OK;

      int logserverId = databaseAccess.GetConfiguredLogServer(ref result).Comp_Id;

      var stringResult = databaseAccess.GetBelrobexComponentSetting(-1, logserverId, settingKey, ref result);

      return stringResult.Comp_Setting_Value;
    }

    public override void SwitchServer(int componentId, string ipAddress, int port, out MethodResult result)
    {
      result = new MethodResult();
    }

    public override void CheckWCFConnections(out MethodResult result)
    {
      result = new MethodResult();
    }

    #region tracing

    /// <summary>
    /// Passes the request to the trace listener for this instance; an exception is returned as text
    /// rather than thrown.
    /// </summary>
    public override string Trace(string tracer, string parameters)
    {
      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Trace({0}, {1})", tracer, parameters);

      Stopwatch watch = Stopwatch.StartNew();

      string result = "";

      try
      {
        result = this.tracer.Trace(this, tracer, parameters);
      }
      catch (Exception e)
      {
        result = e.ToString();
      }
      watch.Stop();

      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Trace() -> {0}. Time = {1}", result, watch.ElapsedMilliseconds);

      return result;
    }

    #endregion

    #endregion

    #region serialization
    /// <summary>
    /// Fills the cache from up to CacheSize logged rows and rebuilds each row's event, with its
    /// parameters, timestamp and database id.
    /// </summary>
    public void Deserialize(ref MethodResult result)  
    {
      Stopwatch watch = Stopwatch.StartNew();

      Dictionary<Belrobex_Logging, List<string>> logs = Database.GetLogs(-1, CacheSize, ref result);
      foreach (var logEntry in logs.Keys)
      {
        List<string> arrParams = logs[logEntry];
        Address logAddress = Address.FromString(logEntry.Log_LogAddress);
        // A missing UserDefined value counts as false.
        bool userDefined = logEntry.Log_UserDefined.HasValue ? logEntry.Log_UserDefined.Value : false;

        WCFLogEvent tempLogEvent = new WCFLogEvent(
          logEntry.Lnk_Belrobex_User,
          logAddress,
          (LogEventCode)logEntry.Log_LogCode,
          userDefined,
          arrParams.ToArray());

        tempLogEvent.TimeStamp = logEntry.Log_TimeStamp;

        LogEvent newEvent = new LogEvent(logEntry.Log_Id, tempLogEvent);
        // Passing -1 means any trimming here opens its own transaction.
        InsertEvent(newEvent, -1);
      }

      // Dictionary enumeration order is not guaranteed, and the id lookups and trimming need
      // ascending ids, so the cache is sorted after loading.
      CachedEvents.Sort();

      watch.Stop();

      Logging.Write(KnownTracer.Logging, TracingLevel.Information, "Deserialization result: {0}. Time: {1}ms.", result, watch.ElapsedMilliseconds);
    }

    #endregion
  }
}
