using System.Collections.Generic;
using System.ServiceModel;
using BELROBEX.Common;

namespace BELROBEX
{
    /// <summary>
    /// IWCFFtpServer interface
    /// </summary>
    [ServiceContract(SessionMode = SessionMode.Allowed, CallbackContract = typeof(IWCFPingCallback))]
    public interface IWCFFtpServer : IWCFTracer, IWCFPingable, IWCFServer
    {
        #region methods
        /// <summary>
        /// Checks the firmware signatures on the FTP server.
        /// </summary>
        /// <param name="loadNames">The load names.</param>
        /// <param name="cookie">Cookie (containing LoginData and ConnectionInformation)</param>
        /// <param name="result">The result of the command.</param>
        [OperationContract]
        void CheckFirmwareSignature(List<string> loadNames, Cookie cookie, out MethodResult result);
        #endregion methods
    }
}
