/*
 * Shows a piece of text and can validate it through a check delegate, given either directly or
 * taken from a GuiBaseContent that provides one.
 */
namespace BELROBEX.GuiRD
{
    using System.Windows;

    using BELROBEX.Common;

    public class LabelControlViewModel : BaseContentControl
    {
        public string TextValue { get; set; }

        /// <summary>
        /// StringValue is an alias for TextValue, and PropertyChanged is raised for TextValue
        /// rather than for StringValue.
        /// </summary>
        public override string StringValue
        {
            get
            {
                return this.TextValue;
            }

            set
            {
                this.TextValue = value;
                this.OnPropertyChanged("TextValue");
            }
        }

        /// <summary>
        /// Reading always gives an empty string, while writing replaces the displayed text.
        /// </summary>
        public override string ResultString
        {
            get
            {
                return "";
            }

            set
            {
                this.StringValue = value;
            }
        }

        public GuiBaseContent.CheckDelegate ItsCheckDelegate { get; private set; }

        public LabelControlViewModel()
            : base(true)
        {
            this.TextValue = "";
        }

        public LabelControlViewModel(string content)
            : base(true)
        {
            this.TextValue = content;
        }

        public void SetValidation(GuiBaseContent.CheckDelegate itsDelegate)
        {
            this.ItsCheckDelegate = itsDelegate;
            this.DoValidation = true;
        }

        public override void SetValidation(GuiBaseContent baseContent)
        {
            // A missing content, or one whose CheckCheckDelegate is false, leaves the current
            // validation settings unchanged.
            if (baseContent == null || !baseContent.CheckCheckDelegate)
            {
                return;
            }

            this.ItsCheckDelegate = baseContent.CheckDelegateProp;
            this.DoValidation = true;
        }

        public override void ExecuteValidation(ref string validateResult)
        {
            // Validation runs only when a delegate exists and the content is enabled. On success,
            // validateResult keeps whatever the caller passed in; on failure, it becomes the
            // translated text of the first error code.
            if (this.ItsCheckDelegate != null && this.ContentIsEnabled)
            {
                MethodResult result = new MethodResult();
                this.ItsCheckDelegate.Invoke(this.StringValue, ref result);
                if (!result.Success)
                {
                    validateResult = GuiTranslation.Translate(result.ErrorCodes[0].ErrorText);
                }
            }
        }
    }
}
