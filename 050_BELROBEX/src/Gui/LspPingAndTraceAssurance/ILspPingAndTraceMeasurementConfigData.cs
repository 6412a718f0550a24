/*
 * Declares the settings a ping or trace measurement exposes on top of IMeasurementConfigData: the
 * chosen connection, source and destination nodes, timing and packet values with their display
 * strings, and the LSP or tunnel selection.
 */
using System.Windows;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
  public interface ILspPingAndTraceMeasurementConfigData : IMeasurementConfigData
  {
    Connection SelectedConnection { get; set; }
    string SendIntervalTimeUnit { get; }
    string ReceiveTimeOutTimeUnit { get; }
    string SendIntervalString { get; }
    string TrafficClassFieldString { get; }
    string ReceiveTimeoutString { get; }
    bool LspPingMode { get; }
    int NumberOfEchoRequests { get; }
    int PacketSize { get; }
    int TtlValue { get; }
    int ReceiveTimeout { get; }
    int SendInterval { get; }
    MeasurementParameters MeasurementParameters { get; set; }
    IElement SourceNode { get; set; }
    IElement DestNode { get; set; }
    void SetSelectedLspInfo(int lspId);
    void SetDestNodeIsLsr(bool isLSR);
    /// <summary>
    /// Each Get method returns a bool and passes its value through an out parameter, and each is
    /// paired with its Set method.
    /// </summary>
    bool GetSelectedLspInfo(out int lspId);
    void SetSelectedTunnelIdentifier(int tunnelIdentifier);
    bool GetSelectedTunnelIdentifier(out int tunnelIdentifier);
    void SetSelectedTunnelIndex(string tunnelIndex);
    bool GetSelectedTunnelIndex(out string tunnelIndex);
    void ClearParameters();
  }
}
