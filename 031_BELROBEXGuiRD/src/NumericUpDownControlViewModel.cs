
namespace BELROBEX.GuiRD
{
    /// <summary>
    /// This class is used as a model for the numeric up down element.
    /// </summary>
    public class NumericUpDownControlViewModel : NumericSpinBase
    {
        #region Properties

        /// <summary>
        /// Gets or sets the minimum value.
        /// </summary>
        /// <value>
        /// The minimum value.
        /// </value>
        public int MinValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the maximum value.
        /// </summary>
        /// <value>
        /// The maximum value.
        /// </value>
        public int MaxValue
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the step value.
        /// </summary>
        /// <value>
        /// The step value.
        /// </value>
        public int StepValue
        {
            get;
            set;
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericUpDownControlViewModel"/> class.
        /// </summary>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        public NumericUpDownControlViewModel(bool isEnabled = true)
            : base(isEnabled)
        {
            // Changes requested by the inner text box are passed on through
            // ItsTextBoxControlVM_RequestChange. StepValue defaults to 1, but MinValue and
            // MaxValue start at 0, so the counter cannot move above 0 until SetValidation supplies
            // limits.
            ItsTextBoxControlVM = new NumericTextBoxControlViewModel();
            ItsTextBoxControlVM.BaseRequestChange += ItsTextBoxControlVM_RequestChange; // Forward changes
            StepValue = 1;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="NumericUpDownControlViewModel"/> class.
        /// </summary>
        /// <param name="content">The content.</param>
        /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
        public NumericUpDownControlViewModel(string content, bool isEnabled = true)
            : this(isEnabled)
        {
            StringValue = content;
        }

        #endregion Constructor

        #region Methods

        /// <summary>
        /// Increases the counter.
        /// </summary>
        public override void IncreaseCounter()
        {
            // If no value is entered or IntValue < MinValue or text value not numeric -> set to MinValue
            if (string.IsNullOrEmpty(StringValue) || IntTextValue < MinValue)
            {
                StringValue = MinValue.ToString();
                ForwardChange();
            }
            // Check if the modulo is 0
            else if (IntTextValue % StepValue != 0)
            {
                // Set the next allowed step value, but never past MaxValue
                int nextStepValue = IntTextValue + (StepValue - IntTextValue % StepValue);
                if (nextStepValue <= MaxValue)
                {
                    StringValue = nextStepValue.ToString();
                    ForwardChange();
                }
            }
            else if (MaxValue >= IntTextValue + StepValue)
            {
                // An off-step value is first snapped upward in the branch above, e.g. step 5 and
                // value 7 becomes 10. Only an on-step value advances by a full step, and never
                // past MaxValue.
                StringValue = (IntTextValue + StepValue).ToString();
                ForwardChange();
            }
        }

        /// <summary>
        /// Decreases the counter.
        /// </summary>
        public override void DecreaseCounter()
        {
            // Empty text or a value above MaxValue jumps straight to MaxValue.
            if (string.IsNullOrEmpty(StringValue) || IntTextValue > MaxValue)
            {
                StringValue = MaxValue.ToString();
                ForwardChange();
            }
            // Check if the modulo is 0
            else if (IntTextValue % StepValue != 0)
            {
                // Set the next allowed step value
                StringValue = (IntTextValue - IntTextValue % StepValue).ToString();
                ForwardChange();
            }
            else if (IntTextValue - StepValue >= MinValue)
            {
                // An off-step value snaps down first, e.g. step 5 and value 7 becomes 5. An
                // on-step value drops by a full step only while it stays at or above MinValue.
                StringValue = (IntTextValue - StepValue).ToString();
                ForwardChange();
            }
        }

        /// <summary>
        /// Sets the validation.
        /// </summary>
        /// <param name="baseContent">Content of the base.</param>
        public override void SetValidation(GuiBaseContent baseContent)
        {
            // Each limit is overwritten only when its check flag is set; the others keep their
            // current values. Any one flag turns validation on.
            if (baseContent.CheckStepValues)
            {
                StepValue = baseContent.StepValue;
                DoValidation = true;
            }

            if (baseContent.CheckMinValue)
            {
                MinValue = baseContent.MinIntValue;
                DoValidation = true;
            }

            if (baseContent.CheckMaxValue)
            {
                MaxValue = baseContent.MaxIntValue;
                DoValidation = true;
            }
        }

        /// <summary>
        /// Executes the validation.
        /// </summary>
        /// <param name="validateResult">The validate result.</param>
        public override void ExecuteValidation(ref string validateResult)
        {
            // Only if there is something entered
            if (!string.IsNullOrEmpty(StringValue))
            {
                // Empty text passes. The range message takes precedence over the step message.
                // When the value is valid, validateResult is left untouched, so the caller's prior
                // text remains.
                if (IntTextValue < MinValue || IntTextValue > MaxValue)
                {
                    validateResult = GuiTranslation.Translate("NumericTextBoxMinimum") + MinValue + " / " + GuiTranslation.Translate("NumericTextBoxMaximum") + MaxValue;
                }
                // Check if the modulo is 0
                else if (IntTextValue % StepValue != 0)
                {
                    validateResult = GuiTranslation.Translate("NumericUpDownStepError") + StepValue;
                }
            }
        }
        #endregion Methods
    }
}
