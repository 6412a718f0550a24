namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
  using System;
  using System.Linq;
  using System.Diagnostics.CodeAnalysis;
  using System.Windows;

  using BELROBEX.Common;
  using BELROBEX.EvveLia;
  using BELROBEX.GuiRD;
  using BELROBEX.GUIModel;

  using BELROBEX.LspPingAndTrace;
  using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;

  /// <summary>
  /// This is the trace version of the config data; every member reads LspTraceParameters and gets a
  /// fallback value when the parameters are of another type.
  /// </summary>
  public class LspTraceMeasurementConfigData : ILspPingAndTraceMeasurementConfigData
  {
    private Connection selectedConnection;

    /// <summary>Gets a measurement parameter Receive TimeOut TimeUnit.</summary>
    public string ReceiveTimeOutTimeUnit
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (param != null)
        {
          // This is a reverse lookup from the stored unit code to its display key; the first
          // matching key wins, and an empty string means no match.
          foreach (var pair in LspPingAndTraceUnits.LspPingAndTraceTimeUnit)
          {
            if (pair.Value == param.LspTraceReceiveTimeOutTimeUnit)
            {
              return pair.Key;
            }
          }
        }
        return string.Empty;
      }
    }

    /// <summary>Gets a measurement parameter send interval time unit.</summary>
    public string SendIntervalTimeUnit
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (null != param)
        {
          foreach (var pair in LspPingAndTraceUnits.LspPingAndTraceTimeUnit)
          {
            if (pair.Value == param.LspTraceSendIntervalTimeUnit)
            {
              return pair.Key;
            }
          }
        }
        return string.Empty;
      }
    }

    /// <summary>
    /// Gets or sets selected Connection.
    /// </summary>
    public Connection SelectedConnection
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        // When an address is stored, the model lookup replaces the cached connection on every
        // read.
        if (param != null && null != param.ConnectionAddress)
        {
          Connection connection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(param.ConnectionAddress);
          this.selectedConnection = connection;
        }

        return this.selectedConnection;
      }

      set
      {
        // The value is cached even without trace parameters, so the getter returns it in that
        // case.
        this.selectedConnection = value;
        var param = MeasurementParameters as LspTraceParameters;
        if (null != param)
        {
          // null if non connection.
          if (null != this.selectedConnection)
          {
            param.ConnectionAddress = this.selectedConnection.ElementAddress;
          }
          else
          {
            param.ConnectionAddress = null;
          }
        }
      }
    }

    /// <summary> Gets a value indicating whether LspPing mode is selected.</summary>
    public bool LspPingMode
    {
      // This is always false, which tells the shared view model that the data belongs to a trace
      // measurement.
      get { return false; }
    }


    /// <summary>
    /// Gets SendInterval with TimeUnit added
    /// </summary>
    public string SendIntervalString
    {
      get
      {
        // For example, an interval of 1 with unit key "Sec" gives "1 Sec"; without parameters it
        // gives "-1 " followed by an empty unit.
        return SendInterval.ToString() + " " + SendIntervalTimeUnit;
      }
    }

    /// <summary>
    /// Gets TrafficClassField as a string.
    /// </summary>
    public string TrafficClassFieldString
    {
      get
      {
        return TrafficClassField.ToString();
      }
    }

    /// <summary>
    /// Gets ReceiveTimeout with TimeUnit added
    /// </summary>
    public string ReceiveTimeoutString
    {
      get
      {
        return ReceiveTimeout.ToString() + " " + ReceiveTimeOutTimeUnit;
      }
    }

    /// <summary>Gets a measurement parameter number of echo requests.</summary>
    public int NumberOfEchoRequests
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (param != null)
        {
          return param.NumberOfEchoRequests;
        }

        return -1;
      }
    }

    /// <summary>Gets a measurement parameter size of packets.</summary>
    public int PacketSize
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (param != null)
        {
          return param.PacketSize;
        }

        return -1;
      }
    }

    /// <summary>Gets a measurement parameter the TtlValue.</summary>
    public int TtlValue
    {
      get
      {
        // Trace data stores no TTL, so this is always -1 whatever the parameters hold.
        return -1;
      }
    }

    /// <summary>Gets a measurement parameter receive time out.</summary>
    public int ReceiveTimeout
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (param != null)
        {
          return param.ReceiveTimeout;
        }

        return -1;
      }
    }

    /// <summary>Gets a measurement parameter send interval.</summary>
    public int SendInterval
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (param != null)
        {
          return param.SendInterval;
        }

        return -1;
      }
    }

    /// <summary>Gets a measurement parameter traffic class field.</summary>
    public int TrafficClassField
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (param != null)
        {
          return param.TrafficClassField;
        }

        return -1;
      }
    }

    /// <summary>
    /// Gets or sets MeasurementParameters.
    /// </summary>
    public MeasurementParameters MeasurementParameters
    {
      get;
      set;
    }


    /// <summary>
    /// Gets or sets SourceNode.
    /// </summary>
    public IElement SourceNode
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (null != param)
        {
          // The node is resolved from the model on every read, not cached.
          return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(param.SourceNode);
        }

        return null;
      }

      set
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (null != param)
        {
          // Only the element address is stored; null clears it.
          param.SourceNode = null == value ? null : value.ElementAddress;
        }
      }
    }

    /// <summary>
    /// Gets or sets DestinationNode. (Remote Node)
    /// </summary>
    public IElement DestNode
    {
      get
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (null != param)
        {
          return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(param.DestinationNode);
        }

        return null;
      }

      set
      {
        var param = MeasurementParameters as LspTraceParameters;
        if (null != param)
        {
          param.DestinationNode = null == value ? null : value.ElementAddress;
        }
      }
    }

    /// <summary>
    /// Set measurement parameter LspId
    /// </summary>
    /// <param name="lspId">Lsp Identifier</param>
    public void SetSelectedLspInfo(int lspId)
    {
      LspTraceParameters param = MeasurementParameters as LspTraceParameters;
      if (null != param)
      {
        param.LspId = lspId; 
      }    
    }

    /// <summary>
    /// Does not store the destination node LSR flag.
    /// </summary>
    /// <param name="isLSR">Boolean that tells if the destination node is LSR</param>
    public void SetDestNodeIsLsr(bool isLSR)
    {
    }

    /// <summary>
    /// Gets LspId from parameters.
    /// </summary>
    /// <param name="lspId">Lsp Identifier</param>
    /// <returns>Returns true if the parameter value was fetched</returns>
    public bool GetSelectedLspInfo(out int lspId)
    {
      // The out value is -1 when there are no trace parameters; a true result does not mean an LSP
      // was chosen.
      lspId = -1;
      LspTraceParameters param = MeasurementParameters as LspTraceParameters;
      if (null != param)
      {
        lspId = param.LspId;
        return true;
      }

      return false;    
    }

    /// <summary>
    /// Sets the Tunnel Index to parameters.
    /// </summary>
    /// <param name="tunnelIndex">Tunnel index</param>
    public void SetSelectedTunnelIndex(string tunnelIndex)
    {
      LspTraceParameters param = MeasurementParameters as LspTraceParameters;
      if (null != param)
      {
        param.TunnelIndex = tunnelIndex; 
      }
    }

    /// <summary>
    /// Gets Tunnel Index from parameters.
    /// </summary>
    /// <param name="tunnelIndex">Tunnel index</param>
    /// <returns>Returns true if the parameter value was fetched</returns>
    public bool GetSelectedTunnelIndex(out string tunnelIndex)
    {
      // The out value is empty when there are no parameters; a null stored value passes through
      // unchanged.
      tunnelIndex = string.Empty;
      LspTraceParameters param = MeasurementParameters as LspTraceParameters;
      if (null != param)
      {
        tunnelIndex = param.TunnelIndex;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Sets the Tunnel identifier from measurement.
    /// </summary>
    /// <param name="tunnelIdentifier">Tunnel identifier</param>
    public void SetSelectedTunnelIdentifier(int tunnelIdentifier)
    {
      LspTraceParameters param = MeasurementParameters as LspTraceParameters;
      if (null != param)
      {
        param.TunnelIdentifier = tunnelIdentifier; 
      }
    }

    /// <summary>
    /// Gets Tunnel identifier from measurement parameters.
    /// </summary>
    /// <param name="tunnelIdentifier">Tunnel identifier</param>
    /// <returns>Returns true if the parameter value was fetched</returns>
    public bool GetSelectedTunnelIdentifier(out int tunnelIdentifier)
    {
      // 0 is both the fallback and the cleared value; only the return value tells them apart.
      tunnelIdentifier = 0;
      LspTraceParameters param = MeasurementParameters as LspTraceParameters;
      if (null != param)
      {
        tunnelIdentifier = param.TunnelIdentifier;
        return true;
      }

      return false;
    }

    /// <summary>
    /// This resets trace parameters to defaults. TTL and the time units are left untouched, and
    /// nothing happens without trace parameters.
    /// </summary>
    public void ClearParameters()
    {
      // Clear all parameters to default value.
      var param = MeasurementParameters as LspTraceParameters;
      if (null != param)
      {
        param.ConnectionAddress = null;
        param.SourceNode = null;
        param.DestinationNode = null;
        param.NumberOfEchoRequests = 5;
        param.PacketSize = 200;
        param.ReceiveTimeout = 2;
        param.SendInterval = 1;
        // -1 marks that no LSP is selected.
        param.LspId = -1;
        param.TunnelIndex = string.Empty;
        param.TunnelIdentifier = 0;
        param.TrafficClassField = 4;
      }
    }
  }
}
