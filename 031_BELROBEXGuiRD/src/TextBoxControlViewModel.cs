using BELROBEX.Common;
using System.Windows.Data;

namespace BELROBEX.GuiRD
{
    /// <summary>
    /// This class is used as a model for the text box element.
    /// </summary>
    public class TextBoxControlViewModel : BaseContentControl
    {
        /// <summary>
        /// Default for the first two constructors. The constructor taking a GuiPropertyBehaviour
        /// replaces it with propertyBehaviour.MaxLength, so that argument must not be null.
        /// </summary>
        private int maxLength = 80;

        #region Properties

        /// <summary>
        /// Gets or sets the text value.
        /// </summary>
        /// <value>
        /// The text value.
        /// </value>
        public virtual string TextValue
        {
            // Setting TextValue directly raises no change notification. Setting StringValue raises
            // it for TextValue.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets the content of the string.
        /// </summary>
        /// <value>
        /// The content of the string.
        /// </value>
        public override string StringValue
        {
            get
            {
                return TextValue;
            }
            set
            {
                TextValue = value;
                OnPropertyChanged("TextValue");
            }
        }

        /// <summary>
        /// Gets the its check delegate.
        /// </summary>
        /// <value>
        /// The its check delegate.
        /// </value>
        public GuiBaseContent.CheckDelegate ItsCheckDelegate
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets or sets the maximum length.
        /// </summary>
        /// <value>
        /// The maximum length.
        /// </value>
        public virtual int MaxLength
        {
            get
            {
                return maxLength;
            }
            set
            {
                maxLength = value;
                OnPropertyChanged("MaxLength");
            }
        }

        /// <summary>
        /// Gets the text converter.
        /// </summary>
        /// <value>
        /// The text converter.
        /// </value>
        public IValueConverter ValueConverter
        {
            get;
            internal set;
        }
        #endregion Properties

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxControlViewModel"/> class.
        /// </summary>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        public TextBoxControlViewModel(bool enabled = true)
            : base(enabled)
        {
            TextValue = "";
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxControlViewModel"/> class.
        /// </summary>
        /// <param name="content">The content of the text.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="valueConverter">The value converter.</param>
        public TextBoxControlViewModel(string content, bool enabled = true, IValueConverter valueConverter = null)
            : this(enabled)
        {
            TextValue = content;
            ValueConverter = valueConverter;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxControlViewModel"/> class.
        /// </summary>
        /// <param name="content">The content of the text.</param>
        /// <param name="propertyBehaviour">The property behaviour.</param>
        /// <param name="enabled">if set to <c>true</c> [enabled].</param>
        /// <param name="valueConverter">The value converter.</param>
        public TextBoxControlViewModel(string content, GuiPropertyBehaviour propertyBehaviour, bool enabled = true, IValueConverter valueConverter = null)
            : this(enabled)
        {
            TextValue = content;
            ValueConverter = valueConverter;
            MaxLength = propertyBehaviour.MaxLength;
        }
        #endregion Constructor

        #region Methods

        /// <summary>
        /// Changes the property.
        /// </summary>
        /// <param name="textValue">The text value.</param>
        public virtual void ChangeProperty(string textValue)
        {
            // The new text is stored before validation and stays even when ValidateAgain fails;
            // only OnRequestChange is withheld.
            TextValue = textValue;
            // Check if the control is still valid - if not, change is not set
            if (ValidateAgain())
            {
                OnRequestChange();
            }
        }

        /// <summary>
        /// Sets the validation.
        /// </summary>
        /// <param name="itsDelegate">The its delegate.</param>
        public void SetValidation(GuiBaseContent.CheckDelegate itsDelegate)
        {
            // Replaces any earlier delegate and always turns validation on.
            this.ItsCheckDelegate = itsDelegate;
            this.DoValidation = true;
        }

        /// <summary>
        /// Sets the validation.
        /// </summary>
        /// <param name="baseContent">Content of the base.</param>
        public override void SetValidation(GuiBaseContent baseContent)
        {
            // When the flag is off, the previous delegate and DoValidation are kept as they are.
            if (!baseContent.CheckCheckDelegate)
            {
                return;
            }

            ItsCheckDelegate = baseContent.CheckDelegateProp;
            DoValidation = true;
        }

        /// <summary>
        /// Executes the validation.
        /// </summary>
        /// <param name="validateResult">The validate result.</param>
        public override void ExecuteValidation(ref string validateResult)
        {
            // Disabled content and a missing delegate are never validated. The delegate can change
            // result through ref. On failure, the translation of result's name becomes the
            // message; on success, validateResult stays untouched.
            if (ItsCheckDelegate != null && ContentIsEnabled)
            {
                MethodResult result = MethodResult.OK;

                ItsCheckDelegate(StringValue, ref result);

                // Validation failed
                if (!result.Success)
                {
                    // Set the message
                    validateResult = GuiTranslation.Translate(result.ToString());
                }
            }
        }
        #endregion Methods
    }
}
