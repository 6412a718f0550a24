/*
 * Loads the network's scenarios from the network configurator on a worker thread and hands the
 * list, a display message and the call outcome to the base class's done notification. LoadElements
 * writes the reply stream to a local file, reads it back into scenario/result pairs and deletes
 * the file. It then derives the outcome from the list and flags a running upgrade.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.IWCF;

namespace BELROBEX.GUIModel
{
    public class BWLoadNetwork : BackgroundWorkerBase
    {
        private readonly bool saveSnmpAgent;
        private readonly Cookie cookie;
        private List<KeyValuePair<Scenario, MethodResult>> scenList = new List<KeyValuePair<Scenario, MethodResult>>();

        public BWLoadNetwork(Cookie cookie, bool saveSnmpAgent = true)
        {
            var window = Application.Current.Windows.Cast<Window>().SingleOrDefault(x => x.IsActive);
            this.saveSnmpAgent = saveSnmpAgent;
            this.cookie = cookie;
        }


        protected override void OnDoWork(DoWorkEventArgs e)
        {
            scenList = LoadElements(this.saveSnmpAgent, this.cookie, out MethodResult result);
            this.Result = result;
        }


        List<KeyValuePair<Scenario, MethodResult>> LoadElements(bool saveSnmpAgent, Cookie cookie, out MethodResult result)
        {
            var rcvList = new List<KeyValuePair<Scenario, MethodResult>>();
            const string fileName = "guiScenarios.scenarios";

            using (var stream = ((IWCFNetworkConfigurator)Statics.IWCF_NC).LoadElements(saveSnmpAgent, cookie))
            {
                stream.WriteToFile(fileName);
            }

            rcvList.ReadFromFile(fileName);


            System.IO.File.Delete(fileName);

            // A one-entry list whose scenario has a null address is taken as the server's outcome.
            // For example, one entry with a failing Value makes that failure the result, while two
            // entries or none give a new MethodResult. The entry itself stays in the returned
            // list.
            if (rcvList.Count == 1 && rcvList[0].Key.Address == null)
            {
                result = rcvList[0].Value;
            }
            else
            {
                result = new MethodResult();
            }

            GC.Collect();
            MethodResult res = new MethodResult();

            // A running upgrade adds upgradeInProgress even when the load succeeded; res only
            // receives the check's own outcome and is not read.
            if (Statics.IWCF_IM.CheckUpgradeStatus(cookie, out res).Count > 0)
            {
                result.AddErrorCode(new NCMethodResult(NCErrorCode.upgradeInProgress));
            }

            return rcvList;
        }

        protected override void OnBackgroundWorkerDone(EventArgs eventArgs)
        {
            string msg = string.Empty;
            if (Result.Success)
            {
                if (Result.HasWarnings)
                {
                    // Each warning overwrites msg, so with two warnings only the second one's text
                    // is shown.
                    foreach (var result in Result.Warnings)
                    {
                        msg = result.ErrorText;
                    }
                }
                else
                {
                    msg = GuiTranslation.Translate("RetrieveScenarioSuccess");
                }
            }
            else
            {
                msg = GuiTranslation.Translate("RetrieveScenarioUnSuccess") + @" " + GuiTranslation.Translate(this.Result.ErrorCodes[0].ErrorText);
            }

            EventArgs args = new ScenarioEventArgs(scenList, Result.Success, msg) { Result = Result };
            base.OnBackgroundWorkerDone(args);
        }
    }
}
