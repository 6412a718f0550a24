using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using BELROBEX.Common;
using BELROBEX.SNMP;
using BELROBEX.IWCF;
using Microsoft.Practices.Unity;

namespace BELROBEX.InventoryManager
{
    /// <summary>
    /// Implementation of the IInventory_Manager interface.
    /// </summary>
    public partial class InventoryManager : WCFInventoryManagerServer, IInventoryManager
    {
        #region readonly_field
        /// <summary>
        /// These are the file-transfer login credentials, from the app settings TxCareFtpUser and
        /// TxCareFtpPassword when they are set, else the built-in login. They are public static
        /// fields, so any code that can reference this class can read them.
        /// </summary>
        public static readonly string TXCARE_FTP_USER = System.Configuration.ConfigurationManager.AppSettings["TxCareFtpUser"] ?? "TxCare4Ftp";
        public static readonly string TXCARE_FTP_PASSWORD = System.Configuration.ConfigurationManager.AppSettings["TxCareFtpPassword"] ?? "<FTP_PASSWORD>";
        #endregion

        #region Field
        /// <summary>
        /// List of cards that needs firmware upgrade check
        /// </summary>
        private static List<int> cardTypesThatNeedFirmwareUpgradeCheck = new List<int> { (int)CardType.Dpfp, (int)CardType.Quattro_DFP };

        #endregion

        #region IM Common Interface
        /// <summary>
        /// Reboot the NE with IP address ipAddress
        /// </summary>
        /// <param name="ipAddress">IP address to NE to be rebooted</param>
        /// <param name="result">
        ///  A MethodResult is always returned indicating the result of the operation.
        /// </param>
        public override void RebootNode(string ipAddress, BELROBEX.Common.Cookie cookie, out Common.MethodResult result)
        {
            // The entry log pairs with the "RebootNode finished" line written at the end, which
            // gives the result and the elapsed milliseconds.
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Debug, "RebootNode({0})", ipAddress);
            Stopwatch sw = Stopwatch.StartNew();
            // result starts as OK so that only errors added by the lookup, the reboot or the catch
            // block turn it into a failure.
            result = MethodResult.OK;
            try
            {
                // GetNodeByIpAddress reports failure through result, so the reboot is attempted
                // only when the lookup left result successful. Otherwise node is not used.
                INodeMeasuredModel node = GetNodeByIpAddress(ipAddress, ref result);
                if (result.Success)
                {
                    FrontPortIpSettingHelper.RebootNode(node, ref result);
                }
            }
            catch (Exception e)
            {
                // Any exception from the lookup or the reboot is recorded as an error code on
                // result rather than thrown. That way the caller always gets a MethodResult back
                // and the closing log line still runs.
                result.AddErrorCode(new Common.IMMethodResult(IMErrorCode.unknownException, e.ToString()));
            }
            // The stopwatch is stopped after the try/catch, so the logged time also covers failed
            // calls and exceptions.
            sw.Stop();
            Logging.Write(KnownTracer.InventoryManager, TracingLevel.Information, "RebootNode finished : result = {0} (time in method: {1})", result, sw.ElapsedMilliseconds);
        }
        #endregion
    }
}
