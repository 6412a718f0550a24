using System;
using System.Collections.Generic;

using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator
{
  /// <summary>
  /// Interface for the helpers that load and validate the configuration of an element
  /// </summary>
  public interface ILoadHelper
  {
    /// <summary>
    /// Validates the node configuration
    /// </summary>
    /// <param name="saveSnmpAgent">Indicates if the SNMP agent shall be saved</param>
    /// <param name="traceScenario">Indicates if the scenarios shall be traced</param>
    /// <param name="cookie">Cookie of the request</param>
    /// <param name="persistForChildNeeded">Indicates if persisting for the child is needed</param>
    /// <returns>List of scenarios with their results</returns>
    List<KeyValuePair<Scenario, MethodResult>> ValidateNode(bool saveSnmpAgent, bool traceScenario,
      Cookie cookie = null, bool persistForChildNeeded = false);

    /// <summary>
    /// Indicates if the node has a configuration mismatch
    /// </summary>
    bool NodeHasConfigurationMismatch { get; }

    /// <summary>
    /// Updates the measured model with the given scenario
    /// </summary>
    /// <param name="scenario">Loaded scenario</param>
    /// <param name="database">Database access</param>
    /// <param name="transactionId">Transaction id</param>
    void UpdateMeasuredModel(Scenario scenario, IConfigDbAccess database, int transactionId);

    /// <summary>
    /// Gets the expected timestamp
    /// </summary>
    /// <param name="result">Method result</param>
    /// <returns>Expected timestamp</returns>
    Guid GetExpectedTimestamp(ref MethodResult result);

    /// <summary>
    /// Sets the expected timestamp
    /// </summary>
    /// <param name="guid">Expected timestamp</param>
    void SetExpectedTimestamp(Guid guid);

    /// <summary>
    /// Indicates if the element timestamps differ
    /// </summary>
    /// <returns>true if there is a mismatch</returns>
    bool HasElementTimestampMismatch();

    /// <summary>
    /// Gets the measured timestamp
    /// </summary>
    /// <param name="result">Method result</param>
    /// <returns>Measured timestamp</returns>
    Guid GetMeasuredTimestamp(ref MethodResult result);

    /// <summary>
    /// The persisted measured model
    /// </summary>
    IMeasuredModel MeasuredModelPersisted { get; }

    /// <summary>
    /// The measured model
    /// </summary>
    IMeasuredModel MeasuredModel { get; }

    /// <summary>
    /// Gets the measured model
    /// </summary>
    /// <param name="result">Method result</param>
    /// <returns>Measured model</returns>
    IMeasuredModel GetMeasuredModel(ref MethodResult result);

    /// <summary>
    /// Indicates if this load helper belongs to a node
    /// </summary>
    bool LoadHelperForNode { get; }
  }
}
