/*
 * A table row that shows the outcome of one LSP ping or LSP trace measurement. T sets the stored
 * result type. The ping properties read the detail as LspPingResultDetails and the trace
 * properties read it as LspTraceResultDetails, so only the set that matches the stored detail
 * returns values. UpdateResultDetailRow reloads the detail from the row's GuiResult element and
 * raises change notifications for just the matching set. The status is shown by casting the
 * numeric status to FsLsppStatus.Values and translating the enum name.
 */
using BELROBEX.ElementManager.MELREMEX;
using FsLsppStatus = BELROBEX.ElementManager.MELREMEX.FsLsppStatus;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.LspPingAndTrace;

namespace BELROBEX.Gui.LspPingAndTraceAssurance
{
    public class ResultDetailRowTag<T> : ElementRowTag where T : ResultDetails
    {
        private T resultDetail;

        public T ResultDetail
        {
            get { return resultDetail; }
        }

        /// <summary>
        /// The enum name of the status is used as the translation key. A number with no matching
        /// enum member turns into its digits, so those digits become the key.
        /// </summary>
        public string LspPingLsppStatus { get { return GuiTranslation.Translate(((FsLsppStatus.Values)(resultDetail as LspPingResultDetails).LsppStatus).ToString(), ModuleType.Wizard); } }
        /// <summary>
        /// If the stored detail is a trace result, the as-cast here gives null, and reading this
        /// property throws a NullReferenceException.
        /// </summary>
        public int LspPingLsppMaxRtt { get { return (resultDetail as LspPingResultDetails).LsppMaxRtt; } }
        public int LspPingLsppMinRtt { get { return (resultDetail as LspPingResultDetails).LsppMinRtt; } }
        public int LspPingLsppAverageRtt { get { return (resultDetail as LspPingResultDetails).LsppAverageRtt; } }
        public int LspPingLsppPktsRx { get { return (resultDetail as LspPingResultDetails).LsppPktsRx; } }
        public int LspPingLsppPktsTx { get { return (resultDetail as LspPingResultDetails).LsppPktsTx; } }
        public int LspPingLsppPktsUnSent { get { return (resultDetail as LspPingResultDetails).LsppPktsUnSent; } }

        public string LspTraceLsppStatus { get { return GuiTranslation.Translate(((FsLsppStatus.Values)(resultDetail as LspTraceResultDetails).LsppStatus).ToString(), ModuleType.Wizard); } }
        public int LspTraceLsppMaxRtt { get { return (resultDetail as LspTraceResultDetails).LsppMaxRtt; } }
        public int LspTraceLsppMinRtt { get { return (resultDetail as LspTraceResultDetails).LsppMinRtt; } }
        public int LspTraceLsppAverageRtt { get { return (resultDetail as LspTraceResultDetails).LsppAverageRtt; } }
        public int LspTraceLsppPktsRx { get { return (resultDetail as LspTraceResultDetails).LsppPktsRx; } }
        public int LspTraceLsppPktsTx { get { return (resultDetail as LspTraceResultDetails).LsppPktsTx; } }
        public int LspTraceLsppPktsUnSent { get { return (resultDetail as LspTraceResultDetails).LsppPktsUnSent; } }
        public int LspTraceLsppActualHopCount { get { return (resultDetail as LspTraceResultDetails).LsppActualHopCount; } }

        /// <summary>
        /// The detail is passed in as the base type and cast to T. A detail of any other type
        /// leaves the field null.
        /// </summary>
        public ResultDetailRowTag(IElement element, ResultDetails resultDetail)
            : base(element, null, false, false, "", "")
        {
            this.resultDetail = resultDetail as T;
        }

        public void UpdateResultDetailRow()
        {
            // Rows whose element is not a GuiResult are left unchanged.
            GuiResult gr = ItsElement as GuiResult;
            if (gr == null)
            {
                return;
            }

            // The element's current details replace the stored detail. The type check below then
            // decides which property set to announce. Nothing is announced when the new detail is
            // null or is neither type.
            resultDetail = gr.ResultDetails as T;
            if (resultDetail is LspPingResultDetails)
            {
                OnPropertyChanged("LspPingLsppStatus");
                OnPropertyChanged("LspPingLsppMaxRtt");
                OnPropertyChanged("LspPingLsppMinRtt");
                OnPropertyChanged("LspPingLsppAverageRtt");
                OnPropertyChanged("LspPingLsppPktsTx");
                OnPropertyChanged("LspPingLsppPktsRx");
                OnPropertyChanged("LspPingLsppPktsUnSent");
            }
            else if (resultDetail is LspTraceResultDetails)
            {
                OnPropertyChanged("LspTraceLsppStatus");
                OnPropertyChanged("LspTraceLsppMaxRtt");
                OnPropertyChanged("LspTraceLsppMinRtt");
                OnPropertyChanged("LspTraceLsppAverageRtt");
                OnPropertyChanged("LspTraceLsppPktsTx");
                OnPropertyChanged("LspTraceLsppPktsRx");
                OnPropertyChanged("LspTraceLsppPktsUnSent");
                OnPropertyChanged("LspTraceLsppActualHopCount");
            }
        }
    }
}
