/*
 * Wraps one WCF log event together with its database id so that it can be stored in the log table,
 * deleted from it, and sorted. The id is kept inside the wrapped WCFLogEvent, so assigning it also
 * changes the data later handed to clients.
 */
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.LogServer
{
  public class LogEvent : System.IComparable<LogEvent>
  {
    private WCFLogEvent eventData;

    internal LogEvent(WCFLogEvent eventData)
    {
      this.eventData = eventData;
    }

    /// <summary>
    /// Used when loading existing rows, where the id already comes from the database.
    /// </summary>
    internal LogEvent(long databaseId, WCFLogEvent eventData)
    {
      this.eventData = eventData;
      EventId = databaseId;
    }

    public long EventId
    {
      get { return EventData.EventId; }
      private set { EventData.EventId = value; }
    }

    public WCFLogEvent EventData
    {
      get { return eventData; }
    }

    /// <summary>
    /// Writes the event as a new log row in the given transaction and takes the id that
    /// InsertLogItem returns as EventId. The element address is stored without its node name, or as
    /// an empty string when there is none.
    /// </summary>
    public void Serialize(ConfigDbAccess database, int transactionId, ref MethodResult result,
      params object[] serializationInfo)
    {
      var belrobexAddress = "";
      if (EventData.ElementAddress != null)
      {
        belrobexAddress = EventData.ElementAddress.ToStringWithoutNodeName();
      }

      EventId = database.InsertLogItem(
        transactionId,
        EventData.UserId,                //user id
        belrobexAddress,//belrobex address
        (long)EventData.EventCode, //LogCode
        EventData.TimeStamp, //Timestamp
        EventData.CreatedByUser,    //UserDefined
        EventData.Parameters    //Log parameters
        , ref result   //method result
        );
    }

    public void Delete(ConfigDbAccess database, int transactionId, ref MethodResult result)
    {
      database.DeleteLog(transactionId, EventId, ref result);
    }

    /// <summary>
    /// Orders events by ascending EventId; List.Sort in LogServer relies on this to keep the cache
    /// in id order.
    /// </summary>
    public int CompareTo(LogEvent other)
    {
      return EventId.CompareTo(other.EventId);
    }
  }
}
