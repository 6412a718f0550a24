using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// IWCFGui Interface
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFPingCallback))]
    public interface IWCFGui : IWCFServer, IWCFPingable
    {
        #region Methods

        /// <summary>
        /// If needed create and show intended miniapps
        /// </summary>
        /// <param name="miniApps">miniapps to start</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void GuiShowMiniapps(List<string> miniApps, out MethodResult result);

        /// <summary>
        /// Close all miniapp
        /// </summary>
        /// <param name="excludeMiniApps">List of miniApps to exclude from closing</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void GuiCloseAllMiniapps(List<string> excludeMiniApps, out MethodResult result);

        /// <summary>
        /// Sends the event to the GUI on which servers should be started.
        /// </summary>
        /// <param name="start">true= start the servers</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void StopStartServers(bool start, out MethodResult result);

        /// <summary>
        /// Sends an event to the GUI that the user has selected the given database.
        /// </summary>
        /// <param name="dbName">Database name</param>
        /// <param name="result">Method result</param>
        [OperationContract]
        void SelectDatabase(string dbName, out MethodResult result);

        /// <summary>
        /// Servers the state.
        /// </summary>
        /// <param name="result">The result.</param>
        [OperationContract]
        string ServersState(out MethodResult result);

        /// <summary>
        /// Gets the numbers for mini app (Opened miniapps().
        /// </summary>
        /// <param name="miniApp">miniapp full type qualified name.</param>
        [OperationContract]
        List<int> GetNumbersForMiniApp(string miniApp, out MethodResult result);

        /// <summary>
        /// Retrieves the gui state. Returns in a string a copy of the gui design.xml.
        /// </summary>
        [OperationContract]
        string GetGuiState(out MethodResult result);

        /// <summary>
        /// Gets the miniapps of the current gui view.
        /// </summary>
        /// <param name="result">The result.</param>
        [OperationContract]
        List<string> GetOpenedMiniApps(out MethodResult result);

        /// <summary>
        /// Save the user settings of the GUI to the database
        /// </summary>
        /// <param name="result">The result of the method</param>
        [OperationContract]
        void SaveUserSettings(out MethodResult result);
        #endregion Methods
    }
}
