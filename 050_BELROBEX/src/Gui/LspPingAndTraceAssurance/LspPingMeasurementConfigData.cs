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
  /// Class for Lsp ping measurement configuration.
  /// </summary>
  public class LspPingMeasurementConfigData : ILspPingAndTraceMeasurementConfigData
  {
    /// <summary>Stores the selected connection.</summary>
    private Connection selectedConnection;

    #region ILspPingAndTraceMeasurementConfigData Members

    /// <summary>
    /// Gets or sets selected Connection.
    /// </summary>
    public Connection SelectedConnection
    {
      get
      {
        // The getter reloads the connection from the model whenever an address is stored, so the
        // cached field is only returned when there are no parameters or no address.
        var param = MeasurementParameters as LspPingParameters;
        if (param != null && param.ConnectionAddress != null)
        {
          // This overwrites any connection set earlier through the setter with the model's current
          // element for the stored address.
          this.selectedConnection = Statics.ItsIModel.ModelGetConfiguredElement<Connection>(param.ConnectionAddress);
        }
        return selectedConnection;
      }

      set
      {
        // The value is kept even when MeasurementParameters is not LspPingParameters, so the
        // getter can still return it in that case.
        this.selectedConnection = value;
        var param = MeasurementParameters as LspPingParameters;
        if (null != param)
        {
          // null if value is not a connection.
          if (null != this.selectedConnection)
          {
            param.ConnectionAddress = this.selectedConnection.ElementAddress;
          }
          else
          {
            // Clearing the selection also clears the stored address, so the getter cannot reload
            // an older connection.
            param.ConnectionAddress = null;
          }
        }
      }
    }
    /// <summary> Gets a value indicating whether is selected LspPingMode.</summary>
    public bool LspPingMode
    {
      // This is always true for the ping data, and the view model copies it into its own
      // LspPingMode.
      get { return true; }
    }

    /// <summary>Gets a measurement parameter.</summary>
    public int NumberOfEchoRequests
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (param != null)
        {
          return param.NumberOfEchoRequests;
        }
        // -1 means that no ping parameters are attached, and the string properties below show it
        // as "-1".
        return -1;
      }
    }

    /// <summary>Gets a measurement parameter.</summary>
    public bool DestinationNodeIsLSR
    {
      get
      {
        // The LSR flag is never stored, since SetDestNodeIsLsr ignores its argument, so this is
        // always false.
        return false;
      }     
    }

    /// <summary>Gets a measurement parameter.</summary>
    public int PacketSize
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (param != null)
        {
          return param.PacketSize;
        }
        return -1;
      }
    }

    /// <summary>Gets a measurement parameter.</summary>
    public int TtlValue
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (param != null)
        {
          return param.TtlValue;
        }
        return -1;
      }
    }

    /// <summary>Gets a measurement parameter.</summary>
    public int ReceiveTimeout
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (param != null)
        {
          return param.ReceiveTimeout;
        }
        return -1;
      }
    }

    /// <summary>Gets a measurement parameter.</summary>
    public string ReceiveTimeOutTimeUnit
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (param != null)
        {
          // This is a reverse lookup from the stored unit code to its display key; the first key
          // whose value matches wins, so duplicate codes resolve to whichever key comes first in
          // enumeration.
          foreach (var pair in LspPingAndTraceUnits.LspPingAndTraceTimeUnit)
          {
            if (pair.Value == param.LspPingReceiveTimeOutTimeUnit)
            {
              return pair.Key;
            }
          }
        }
        // An empty string means either no parameters or a unit code with no entry in the table.
        return string.Empty;
      }
    }

    /// <summary>Gets a measurement parameter.</summary>
    public string SendIntervalTimeUnit
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (null != param)
        {
          foreach (var pair in LspPingAndTraceUnits.LspPingAndTraceTimeUnit)
          {
            if (pair.Value == param.LspPingSendIntervalTimeUnit)
            {
              return pair.Key;
            }
          }
        }
        return string.Empty;
      }
    }

    /// <summary>Gets a measurement parameter.</summary>
    public int SendInterval
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (param != null)
        {
          return param.SendInterval;
        }
        return -1;
      }
    }

    /// <summary>Gets a measurement parameter.</summary>
    public int TrafficClassField
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (param != null)
        {
          return param.TrafficClassField;
        }
        return -1;
      }
    }


    /// <summary>
    /// Gets or sets SourceNode.
    /// </summary>
    public IElement SourceNode
    {
      get
      {
        var param = MeasurementParameters as LspPingParameters;
        if (null != param)
        {
          // The node is resolved from the model on every read, so it reflects the current
          // configuration and not a cached object.
          return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(param.SourceNode);
        }

        return null;
      }

      set
      {
        var param = MeasurementParameters as LspPingParameters;
        if (null != param)
        {
          // Only the address is stored; a null node clears it.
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
        var param = MeasurementParameters as LspPingParameters;
        if (null != param)
        {
          return Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(param.DestinationNode);
        }

        return null;
      }

      set
      {
        var param = MeasurementParameters as LspPingParameters;
        if (null != param)
        {
          param.DestinationNode = null == value ? null : value.ElementAddress;
        }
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
    /// Gets SendInterval with TimeUnit added
    /// </summary>
    public string SendIntervalString
    {
      get
      {
        // For example, a SendInterval of 1 with unit key "Sec" gives "1 Sec"; without parameters
        // it gives "-1 " followed by an empty unit.
        return SendInterval.ToString() + " " + SendIntervalTimeUnit;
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

    #endregion
    #region IMeasurementConfigData Members

    /// <summary>
    /// Set measurement parameter LspId
    /// </summary>
    /// <param name="lspId"> Lsp Identifier</param>
    public void SetSelectedLspInfo(int lspId)
    {
      var param = MeasurementParameters as LspPingParameters;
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
    /// <returns>Returns true if the parameter value was gotten</returns>
    public bool GetSelectedLspInfo(out int lspId)
    {
      // The out value is -1 when there are no ping parameters, matching the "no LSP" value that
      // ClearParameters writes.
      lspId = -1;
      var param = MeasurementParameters as LspPingParameters;
      if (null != param)
      {
        lspId = param.LspId; 
        // True only means that the parameters exist; a stored LspId of -1 still returns true.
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
      var param = MeasurementParameters as LspPingParameters;
      if (null != param)
      {
        param.TunnelIndex = tunnelIndex; 
      }
    }

    /// <summary>
    /// Gets Tunnel Index from parameters.
    /// </summary>
    /// <param name="tunnelIndex">Tunnel index</param>
    /// <returns>Returns true if the parameter value was gotten</returns>
    public bool GetSelectedTunnelIndex(out string tunnelIndex)
    {
      // The out value is empty when there are no parameters; the stored index itself may be null
      // if a caller set it to null.
      tunnelIndex = string.Empty;
      var param = MeasurementParameters as LspPingParameters;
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
      var param = MeasurementParameters as LspPingParameters;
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
      // 0 is both the fallback and the cleared value, so the return value is the only way to tell
      // them apart.
      tunnelIdentifier = 0;
      var param = MeasurementParameters as LspPingParameters;
      if (null != param)
      {
        tunnelIdentifier = param.TunnelIdentifier;
        return true;
      }

      return false;
    }

    /// <summary>
    /// Sets LspPing measurement parameters to default values.
    /// </summary>
    public void ClearParameters()
    {
      // Without ping parameters this method does nothing. The time units are not reset here.
      var param = MeasurementParameters as LspPingParameters;
      if (null != param)
      {
        param.ConnectionAddress = null;
        param.SourceNode = null;
        param.DestinationNode = null;
        param.NumberOfEchoRequests = 5;
        param.PacketSize = 200;
        param.TtlValue = 255;
        param.ReceiveTimeout = 2;
        param.SendInterval = 1;
        // -1 means no LSP is selected; HighLightLsp then finds no matching LSP unless one has that
        // id.
        param.LspId = -1;
        param.TunnelIdentifier = 0;
        param.TunnelIndex = string.Empty;
        // These defaults match the ones the trace data uses, except that ping also resets TtlValue
        // to 255.
        param.TrafficClassField = 4;
      }
    }

    #endregion   
  }
}
