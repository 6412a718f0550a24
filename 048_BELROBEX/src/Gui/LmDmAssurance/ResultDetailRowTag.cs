/*
 * Row tag for results from the last measurement run, generic over the kind of result details it
 * holds. The Lm and Dm property groups each cast the stored details to their own result type, so a
 * row should only be bound to the group matching its details. UpdateResultDetailRow reloads the
 * details from the row's result element and raises change notifications for the group that
 * matches.
 */
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using BELROBEX.LmDm;
using BELROBEX.LmDmWizard;

namespace BELROBEX.Gui.LmDmAssurance
{
    /// <summary>
    /// RowTag for calculation results of measurement from last measurement run
    /// </summary>
    public class ResultDetailRowTag<T> : ElementRowTag
        where T : ResultDetails
    {
        /// <summary>
        /// Holds null when the details given are not a T, because of the as-cast in the constructor
        /// and in the update.
        /// </summary>
        private T resultDetail;

        public T ResultDetail
        {
            get
            {
                return resultDetail;
            }
        }

        #region Lm results

        /// <summary>
        /// Each Lm getter casts with as, so reading it when the details are not LmResultDetails
        /// dereferences null and throws.
        /// </summary>
        public int LmMessagesIn
        {
            get { return (resultDetail as LmResultDetails).LmMessagesIn; }
        }
        public int LmMessagesOut
        {
            get { return (resultDetail as LmResultDetails).LmMessagesOut; }
        }
        public int LmNearEndLossMinimum
        {
            get { return (resultDetail as LmResultDetails).LmNearEndLossMinimum; }
        }
        public int LmNearEndLossMaximum
        {
            get { return (resultDetail as LmResultDetails).LmNearEndLossMaximum; }
        }
        public int LmNearEndLossAverage
        {
            get { return (resultDetail as LmResultDetails).LmNearEndLossAverage; }
        }
        public int LmFarEndLossMinimum
        {
            get { return (resultDetail as LmResultDetails).LmFarEndLossMinimum; }
        }
        public int LmFarEndLossMaximum
        {
            get { return (resultDetail as LmResultDetails).LmFarEndLossMaximum; }
        }
        public int LmFarEndLossAverage
        {
            get { return (resultDetail as LmResultDetails).LmFarEndLossAverage; }
        }

        #endregion

        #region DM results

        /// <summary>
        /// The Dm getters follow the same rule and need the details to be DmResultDetails.
        /// </summary>
        public int DmMessagesIn
        {
            get { return (resultDetail as DmResultDetails).DmMessagesIn; }
        }
        public int DmMessagesOut
        {
            get { return (resultDetail as DmResultDetails).DmMessagesOut; }
        }
        public string DmDelayMinimum
        {
            get { return (resultDetail as DmResultDetails).DmDelayMinimum; }
        }
        public string DmDelayMaximum
        {
            get { return (resultDetail as DmResultDetails).DmDelayMaximum; }
        }
        public string DmDelayAverage
        {
            get { return (resultDetail as DmResultDetails).DmDelayAverage; }
        }
        public string DmFrameDelayVariationAverage
        {
            get { return (resultDetail as DmResultDetails).DmFrameDelayVariationAverage; }
        }
        public string DmInterFrameDelayVariationAverage
        {
            get { return (resultDetail as DmResultDetails).DmInterFrameDelayVariationAverage; }
        }

        #endregion
        #region ctor

        /// <summary>
        /// Accepts the base details type; for example, DmResultDetails passed to a row with T =
        /// LmResultDetails leaves the field null.
        /// </summary>
        public ResultDetailRowTag(IElement element, ResultDetails resultDetail)
            : base(element)
        {
            this.resultDetail =  resultDetail as T;
        }

        #endregion

        public void UpdateResultDetailRow()
        {
            // Nothing changes unless the row's element is a GuiResult.
            var gr = this.ItsElement as GuiResult;
            if (gr == null) return;

            // Replaces the cached details with the element's current ones; if they are not a T,
            // the field becomes null and no notification is raised.
            this.resultDetail = gr.ResultDetails as T;
            var lmr = resultDetail as LmResultDetails;
            // Lm is tested first, and the return skips the Dm check, so only one group of bindings
            // is refreshed.
            if (lmr != null)
            {
                OnPropertyChanged("LmMessagesIn");
                OnPropertyChanged("LmMessagesOut");
                OnPropertyChanged("LmNearEndLossMinimum");
                OnPropertyChanged("LmNearEndLossMaximum");
                OnPropertyChanged("LmNearEndLossAverage");
                OnPropertyChanged("LmFarEndLossMinimum");
                OnPropertyChanged("LmFarEndLossMaximum");
                OnPropertyChanged("LmFarEndLossAverage");
                return;
            }

            // Reached only when the details are not Lm results; it refreshes the seven Dm columns.
            var dmr = resultDetail as DmResultDetails;
            if (dmr != null)
            {
                OnPropertyChanged("DmMessagesIn");
                OnPropertyChanged("DmMessagesOut");
                OnPropertyChanged("DmDelayMinimum");
                OnPropertyChanged("DmDelayMaximum");
                OnPropertyChanged("DmDelayAverage");
                OnPropertyChanged("DmFrameDelayVariationAverage");
                OnPropertyChanged("DmInterFrameDelayVariationAverage");
            }
        }
    }
}
