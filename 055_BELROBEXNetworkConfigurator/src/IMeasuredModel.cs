using System;

using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for a measured model container. This is the container holding
  /// the elements in the measured state.
  /// </summary>
  public interface IMeasuredModel : INetworkElementContainer, ISerializable
  {
    /// <summary>
    /// Real elements are measured into this model container
    /// </summary>
    void AddMeasuredElement(IElementNc element);

    /// <summary>
    /// Returns the Timestamp of this measured model
    /// 
    /// Used for documentation of the model creation date and for initially
    /// comparing client and server model in comparing process
    /// </summary>
    Guid Timestamp { get; }

    /// <summary>
    /// Indicates if the timestamp was already persisted
    /// 
    /// </summary>
    Boolean Persisted { set; }

    /// <summary>
    /// Persists the nodes timestamp into database
    /// 
    /// This is necessary when the nodes timestamp changes due to changes in
    /// its measured configuration
    /// 
    /// </summary>
    void PersistTimestamp(IConfigDbAccess database, int transactionId,
                          ref MethodResult result);

    /// <summary>
    /// Logging method
    /// 
    /// Prints the content of the measured model md
    /// </summary>
    /// <param name="tracer"></param>
    /// <param name="level"></param>
    void Trace(KnownTracer tracer, TracingLevel level);
  }
}
