/*
 * Keeps two observable row lists for a results view: one row per element that has a configured
 * result, and hop rows built from the most recent trace result. Adding an element looks up its
 * result in the model, adds a row, rebuilds the hop rows and subscribes to change notifications
 * for that element. Removing an element unsubscribes and drops its rows, and updating refreshes
 * the row and rebuilds the hops. The private dictionaries mirror the collections, so the exact row
 * object can be found by element or hop index and removed. The two subclasses fix the result type
 * to ping or trace.
 */
using System.Collections.Generic;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System.Windows;
using BELROBEX.LspPingAndTrace;
using System.Collections.ObjectModel;
using BELROBEX.Common;
using BELROBEX.Gui.LspPingAndTraceAssurance;
using DevExpress.Xpf.Core;

namespace BELROBEX.Gui.LspPingAndTraceGraphAssurance
{
    public class ResultViewControlVM<T> : BaseControl, IResultViewControlVM where T :ResultDetails
    {
        
        public ObservableCollection<ResultDetailRowTag<T>> AllResultDetails { get; private set; }
        public ObservableCollection<HopResultRowTag> HopResults { get; private set; }

        /// <summary>
        /// Maps each element to its row in AllResultDetails; ContainsKey checks on it keep an
        /// element from being added twice.
        /// </summary>
        private Dictionary<IElement, ResultDetailRowTag<T>> resultRowTags = new Dictionary<IElement, ResultDetailRowTag<T>>();
        /// <summary>
        /// Keys are zero-based hop indexes, while the rows show hop numbers starting at 1.
        /// </summary>
        private Dictionary<int, HopResultRowTag> hopRowTags = new Dictionary<int, HopResultRowTag>();

        public ResultViewControlVM()
        {
            AllResultDetails = new ObservableCollection<ResultDetailRowTag<T>>();
            HopResults = new ObservableCollection<HopResultRowTag>();
        }

        protected override void OnDispose()
        {

        }

        public void AddResultDetail(IElement element)
        {
            // Elements with no configured result in the model are ignored, and no row or
            // subscription is made for them.
            GuiResult guiResult = Statics.ItsIModel.ModelGetConfiguredElement<GuiResult>(element.ElementAddress);

            if (guiResult == null)
            {
                return;
            }
 
            if (resultRowTags.ContainsKey(element))
            {
                return;
            }

            ResultDetailRowTag<T> TempRowTag = new ResultDetailRowTag<T>(element, guiResult.ResultDetails);
            AllResultDetails.Add(TempRowTag);
            resultRowTags.Add(element, TempRowTag);

            // Hop rows follow whichever element was added last with a trace result.
            UpdateHopResults(element, guiResult.ResultDetails);
            
            // Subscribe to ResultDetail updates
            MethodResult ssoResult = new MethodResult(MethodResult.OK);
            INM_WCF_Client ncClient = Statics.ItsIModel.GetNetworkMonitorWCF();
            // When no client is available, the call is skipped and ssoResult keeps the OK value
            // set above, so nothing is logged. A failed subscribe is only logged, and the row
            // stays in the view.
            ncClient?.Subscribe(element.ElementAddress, NotificationProfile.AssuranceChanges, Statics.UserCookie, out ssoResult);
            if (!ssoResult.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "AddResultDetail error {0}", ssoResult);
            }

        }

        private void UpdateHopResults(IElement element, ResultDetails result)
        {
            // Only trace results carry hops; for a ping result the existing hop rows are left as
            // they are.
            LspTraceResultDetails hopNode = result as LspTraceResultDetails;
            if (hopNode != null)
            {
                // Every hop row is cleared, not only those for this element, so the hop list
                // always shows a single element's trace.
                HopResults.Clear();
                hopRowTags.Clear();

                for (int i = 0; i < hopNode.HopNodeIds.Count; i++)
                {
                    // Hop numbers are i + 1. For three hop ids, the rows are numbered 1, 2, 3 and
                    // keyed 0, 1, 2. HopNodeRtts must have at least as many entries as HopNodeIds.
                    HopResultRowTag rowTag = new HopResultRowTag(element, i + 1, hopNode.HopNodeIds[i], hopNode.HopNodeRtts[i]);
                    HopResults.Add(rowTag);
                    hopRowTags.Add(i, rowTag);
                }
            }
        }

        public void RemoveResultDetail(IElement element)
        {

            if (!resultRowTags.ContainsKey(element))
            {
                return;
            }

            // Unsubscribe to delete RD   
            MethodResult ssoResult = new MethodResult(MethodResult.OK);
            INM_WCF_Client ncClient = Statics.ItsIModel.GetNetworkMonitorWCF();
            // A failed unsubscribe shows a dialog, but the rows are still removed below.
            ncClient?.Unsubscribe(element.ElementAddress, NotificationProfile.AssuranceChanges, Statics.UserCookie, out ssoResult);
            if (!ssoResult.Success)
            {
                var message = ssoResult.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(ssoResult.ErrorCodes[0].ErrorText.ToString());
                DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
            }

            AllResultDetails.Remove(this.resultRowTags[element]);
            resultRowTags.Remove(element);

            // remove
            foreach (KeyValuePair<int, HopResultRowTag> rowKvp in new Dictionary<int, HopResultRowTag>(hopRowTags))
            {
                // The loop walks a copy of hopRowTags, because removing entries from a dictionary
                // while enumerating it throws.
                if(rowKvp.Value.Element.Equals(element))
                {
                    HopResults.Remove(hopRowTags[rowKvp.Key]);
                    hopRowTags.Remove(rowKvp.Key);
                }
            }   
        }

        public void UpdateResultDetail(IElement element)
        {
            if (!resultRowTags.ContainsKey(element))
            {
                return;
            }
            resultRowTags[element].UpdateResultDetailRow();
            // Hop rows are rebuilt from the row's ResultDetail after the row has been refreshed.
            UpdateHopResults(element, resultRowTags[element].ResultDetail);
        }

        public void RemoveAllResultDetails()
        {
            string message = string.Empty;
            // Unsubscribe to delete RD   
            INM_WCF_Client ncClient = Statics.ItsIModel.GetNetworkMonitorWCF();
            if (ncClient != null)
            {
                // Failures from all elements are gathered into one message, so a single dialog
                // reports them all.
                foreach (KeyValuePair<IElement, ResultDetailRowTag<T>> row in this.resultRowTags)
                { 
                    MethodResult ssoResult = new MethodResult(MethodResult.OK);
                    ncClient.Unsubscribe(row.Key.ElementAddress, NotificationProfile.AssuranceChanges, Statics.UserCookie, out ssoResult);
                    if (!ssoResult.Success)
                    {
                        message += ssoResult.ErrorCodes[0].SimpleCode + "\r\n\r\n" + GuiTranslation.Translate(ssoResult.ErrorCodes[0].ErrorText.ToString());
                        message += "\r\n\r\n";
                    }
                }
            }

            if (!string.IsNullOrEmpty(message))
            {
                DXMessageBox.Show(Application.Current.MainWindow, message, GuiTranslation.Translate("TitleActionFailed"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
            
            // Local state is cleared even if unsubscribing failed or no client was available.
            AllResultDetails.Clear();
            resultRowTags.Clear();

            HopResults.Clear();
            hopRowTags.Clear();
        }
    }

    public class LspPingResultViewControlVM : ResultViewControlVM<LspPingResultDetails>
    {
        public LspPingResultViewControlVM()
        {
        }

    }

    public class LspTraceResultViewControlVM : ResultViewControlVM<LspTraceResultDetails>
    {

        public LspTraceResultViewControlVM()
        {
        }
    
    }

}
