/*
 * Declares the CSM operations used for LSP and pseudowire monitoring. Setup and teardown methods
 * come in pairs. Operations either build a Scenario for enabling, disabling, creating, deleting
 * and starting tests, or query a node at a CSM address for results, completion and uptime,
 * reporting failures through MethodResult.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;

namespace BELROBEX.NetworkMonitor
{
	public interface ICSM
	{
		#region CSM Initialization
		/// <summary>
		/// Each Initialize method has a matching Cleanup method taking the same LSP or pseudowire.
		/// </summary>
		void InitializeLSPMonitoring( LSP lsp );
		void CleanupLSPMonitoring( LSP lsp );
        void InitializePseudowireMonitoring(Pseudowire pw);
        void CleanupPseudowireMonitoring(Pseudowire pw);
        #endregion

        #region Configure Scenarios
        // System Configuration Scenarios
        Scenario EnableLmL2Cp(int rowId, System.Collections.Generic.List<IPort> wanPort);
        /// <summary>
        /// The enable scenarios take the WAN ports for the row, while the matching disable
        /// scenarios take only the row id.
        /// </summary>
        Scenario EnableDmL2Cp(int rowId, System.Collections.Generic.List<IPort> wanPort);
        Scenario EnableLspPingL2Cp(int rowId, System.Collections.Generic.List<IPort> wanPort);
        Scenario EnableLspTraceL2Cp(int rowId, System.Collections.Generic.List<IPort> wanPort);
        Scenario DisableLmL2Cp(int rowId);
        Scenario DisableDmL2Cp(int rowId);
        Scenario DisableLspPingL2Cp(int rowId);
        Scenario DisableLspTraceL2Cp(int rowId);

        // LM/DM Meps
        Scenario CreateLmDmMeps(LmDmData lmDmData);
        Scenario DeleteLmDmMeps(LmDmData lmDmData);

        // LSP Ping/Trace Meps
        bool SharedLspPingAndTraceMepExists(Node node, Address csmAddress, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result);
        /// <summary>
        /// lsrNode defaults to false when callers omit it.
        /// </summary>
        Scenario CreateLspPingAndTraceMeps(LspPingAndTraceData lspPingAndTraceData, bool lsrNode = false);
        Scenario DeleteLspPingAndTraceMeps(LspPingAndTraceData lspPingAndTraceData);
        Scenario DeleteLspPing(LspPingAndTraceData lspPingAndTraceData);
        Scenario DeleteLspTrace(LspPingAndTraceData lspPingAndTraceData);

        // Verify Test MEPs
        void VerifyLmDmMeps(LmDmData lmDmData, ref MethodResult result);
        void VerifyLspPingAndTraceMeps(LspPingAndTraceData lspPingAndTraceData, bool verifyMeps, ref MethodResult result);
        #endregion

        #region Measurement Scenarios
        // Start measurements
        Scenario StartLm(LmDmData lmDmData);
        Scenario StartDm(LmDmData lmDmData);
        /// <summary>
        /// The caller supplies whether a shared MEP already exists. The
        /// SharedLspPingAndTraceMepExists query declared above can give that answer.
        /// </summary>
        Scenario StartLspPing(LspPingAndTraceData lspPingAndTraceData, bool sharedMepExists);
        /// <summary>
        /// Unlike StartLspPing, the trace start also takes a node id.
        /// </summary>
        Scenario StartLspTrace(LspPingAndTraceData lspPingAndTraceData, bool sharedMepExists, int nodeId);

        // Monitoring
        void GetLmResults(Node node, Address csmAddress, LmDmData lmDmData, ref MethodResult result);
        void GetDmResults(Node node, Address csmAddress, LmDmData lmDmData, ref MethodResult result);
        void GetLspPingResults(Node node, Address csmAddress, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result);
        void GetLspTraceResults(Node node, Address csmAddress, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result);
        /// <summary>
        /// The completion checks return a bool and report query failures through result rather than
        /// the return value.
        /// </summary>
        bool LMCompleted(Node node, Address csmAddress, LmDmData lmDmData, ref MethodResult result);
        bool DMCompleted(Node node, Address csmAddress, LmDmData lmDmData, ref MethodResult result);
        bool LspPingCompleted(Node node, Address csmAddress, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result);
        bool LspTraceCompleted(Node node, Address csmAddress, LspPingAndTraceData lspPingAndTraceData, ref MethodResult result);
        #endregion

        /// <summary>
        /// Returns the uptime of the given node as a TimeSpan, queried through the CSM address.
        /// </summary>
        System.TimeSpan GetUptime(Node node, Address csmAddress, ref MethodResult result);
	}
}
