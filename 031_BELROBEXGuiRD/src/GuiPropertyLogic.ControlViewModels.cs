/*
 * View models for single property input controls: an alphanumeric text box limited by a mask, a
 * MAC address text box that checks the colon format, a time stamp whose string form is six
 * comma-separated numbers, and a spin control that wraps a numeric text box and leaves stepping to
 * subclasses. Each exposes StringValue to the base control. A change is passed on through
 * OnRequestChange only when ValidateAgain returns true.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.Command;
using System.Windows.Input;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows;
using BELROBEX.Common;
using System.Text.RegularExpressions;
using GalaSoft.MvvmLight;
using System.Runtime.InteropServices.ComTypes;


namespace BELROBEX.GuiRD
{
	public class AlphaNumericTextBoxControlViewModel : TextBoxControlViewModel
	{
		/// <summary>
		/// Regex of letters, digits, space, underscore and hyphen, up to MaxLength characters long;
		/// the doubled braces give literal braces, so a MaxLength of 10 yields [a-zA-Z0-9
		/// _-]{0,10}.
		/// </summary>
		public string Mask { get { return $@"[a-zA-Z0-9 _-]{{0,{this.MaxLength}}}"; } }

        public AlphaNumericTextBoxControlViewModel(bool enabled = true) : base(enabled)
        {
          
        }

        public AlphaNumericTextBoxControlViewModel(string content, bool enabled = true,
                                           IValueConverter valueConverter = null) : base(content, enabled, valueConverter)
        {            
        }  
	}

    public class SimpleMacTextBoxControlViewModel : BaseContentControl
    {

        private string textValue = null;


        public string TextValue
        {
            get { return textValue; }
            set
            {
                if (value == textValue)
                    return;

                // the 34401 and 34410 produces a empty mac-address from the scpi-call. We return default empty string. This will show a warn/field in gui.
                if (String.IsNullOrEmpty(value))
                {
                    // Null or empty input, including the empty string the constructor sets, is
                    // stored as the all-zero address, so the field never holds an empty value
                    // after a set.
                    value = "00:00:00:00:00:00";
                }


                textValue = value;

                OnPropertyChanged("TextValue");

                ValidateAgain();
            }
        }

        public override string StringValue
        {
            get
            {
                return TextValue;
            }
            set
            {
                TextValue = value;
            }
        }

        public GuiBaseContent.CheckDelegate ItsCheckDelegate { get; private set; }

        public SimpleMacTextBoxControlViewModel(bool enabled = true) : base(enabled)
        {
            TextValue = "";
        }

        public SimpleMacTextBoxControlViewModel(string content, bool enabled = true) : this(enabled)
        {
            this.TextValue = content;
        }

        public void ChangeProperty(string textValue)
        {
            this.TextValue = textValue;
            // The setter has already validated once; the change request is raised only when this
            // second validation passes.
            if (ValidateAgain())
            {
                this.OnRequestChange();
            }
        }

        public override void SetValidation(GuiBaseContent baseContent)
        {
           
            // Only stores the delegate and switches validation on; the format check itself runs in
            // ExecuteValidation.
            ItsCheckDelegate = baseContent.CheckDelegateProp;
            DoValidation = true;
        }

        public override void ExecuteValidation(ref string validateResult)
        {
            string value = this.StringValue;

            if (value != "")
            {

                    // Six two-digit hex groups joined by single colons, upper case only:
                    // 00:1A:2B:3C:4D:5E passes, and the same address in lower case fails.
                    Regex r = new Regex("^([0-9A-F]{2}[:]{1}){5}[0-9A-F]{2}$");

                    if (!r.IsMatch(value))
                    {
                        // On failure the translated message gets the rejected value appended; on
                        // success validateResult keeps whatever the caller passed in.
                        validateResult = GuiTranslation.Translate("SimpleMacAddressFormatError") + value;
                    }

                    
            }
        }



	    public int MaxLength
	    {
		    get { return maxLength; }
		    set
		    {
			    maxLength = value;
				base.OnPropertyChanged("MaxLength");
		    }
	    }

	    /// <summary>
	    /// 17 is the length of a full address: six pairs of hex digits (12 characters) plus five
	    /// colons.
	    /// </summary>
	    private int maxLength = 17;
    }

    public class TimeStampControlViewModel : BaseContentControl
    {
        DateTime itsTime;
        public DateTime ItsTime
        {
            get { return itsTime; }
        }

        public override string StringValue
        {
            get
            {
                // Numbers are written without zero padding, so a month of three is written as 3,
                // not 03.
                return itsTime.Year.ToString() + "," +
                    itsTime.Month + "," +
                    itsTime.Day + "," +
                    itsTime.Hour + "," +
                    itsTime.Minute + "," +
                    itsTime.Second;
            }
            set
            {
                //string format is
                //year month day hour minute second
                if (value == null)
                {
                    itsTime = new DateTime();
                }
                else
                {
                    const char delimiter = ',';
                    // Empty entries are dropped, so an empty string gives no parts and a doubled
                    // comma does not add a part.
                    string[] values = value.Split(new char[] { delimiter }, StringSplitOptions.RemoveEmptyEntries);
                    // Any part count other than six leaves itsTime unchanged, yet the ItsTime
                    // notification below is still raised.
                    if (values.Length == 6)
                    {
                        // Convert.ToInt32 throws FormatException on a non-numeric part, and the
                        // DateTime constructor throws ArgumentOutOfRangeException for an
                        // impossible value such as month 13.
                        int year = Convert.ToInt32(values[0]);
                        int month = Convert.ToInt32(values[1]);
                        int day = Convert.ToInt32(values[2]);

                        int hour = Convert.ToInt32(values[3]);
                        int min = Convert.ToInt32(values[4]);
                        int sec = Convert.ToInt32(values[5]);
                        this.itsTime = new DateTime(year, month, day, hour, min, sec, DateTimeKind.Utc);
                    }
                }
                OnPropertyChanged("ItsTime");
            }
        }

        public TimeStampControlViewModel(bool enabled = true)
            : base(enabled)
        {
            // An empty string parses to no parts, so the time stays at the default DateTime value.
            StringValue ="";
        }

        public TimeStampControlViewModel(string content, bool enabled = true)
            : this(enabled)
        {
            this.StringValue = content;
        }
        public void ChangeProperty(DateTime dateTime)
        {
            // The field is written directly, so no ItsTime notification is raised here, unlike a
            // set through StringValue.
            itsTime = dateTime;
            if (ValidateAgain())
            {
                OnRequestChange();
            }
        }
        

    }

    public class NumericSpinBase : BaseContentControl
    {
      

        /// <summary>
        /// The inner numeric text box holds the actual value; StringValue, IntValue and
        /// IntTextValue all read and write through it.
        /// </summary>
        public NumericTextBoxControlViewModel ItsTextBoxControlVM { get; set; }

        public override string StringValue
        {
            get
            {
                return ItsTextBoxControlVM.StringValue;
                
            }   
            set
            {
                ItsTextBoxControlVM.StringValue = value;
                ValidateAgain();
            }
        }

        public override int IntValue
        {
            get
            {
                return IntTextValue;

            }
        }

        #region ContentIsEnabled

        public override bool ContentIsEnabled
        {
            get
            {
                return base.ContentIsEnabled;
            }

            set
            {
                base.ContentIsEnabled = value;
                // The inner box is assigned only in the constructor body, after the base
                // constructor has run, and its setter is public, so it can be null here.
                if (ItsTextBoxControlVM != null)
                    ItsTextBoxControlVM.ContentIsEnabled = value;

            }
        }
        #endregion


        public int IntTextValue
        {
            get { return ItsTextBoxControlVM.IntValue; }
            set { ItsTextBoxControlVM.IntValue = value; }
        }

        public NumericSpinBase(bool isEnabled = true) : base(isEnabled)
        {
            ItsTextBoxControlVM = new NumericTextBoxControlViewModel();
            // Edits that the inner box reports through BaseRequestChange are validated here and
            // then raised again as this control's own change request.
            ItsTextBoxControlVM.BaseRequestChange += ItsTextBoxControlVM_RequestChange;     // We have to make sure ItsTextBox has forwarded request changes
        }

        public NumericSpinBase(string content, bool isEnabled) : this(isEnabled)
        {
            StringValue = content;
        }

        #region IncreaseCommand

        private RelayCommand increaseCommand;

        public ICommand IncreaseCommand
        {
            get
            {
                // Created on first read and reused afterwards, so bindings always get the same
                // command instance.
                return increaseCommand ?? (increaseCommand = new RelayCommand(() =>
                {
                    IncreaseCounter();
                }));
            }
        }
        /// <summary>
        /// Empty by default; subclasses supply the stepping that the Increase command runs, and
        /// DecreaseCounter likewise for the Decrease command.
        /// </summary>
        public virtual void IncreaseCounter()
        {           
        }

        #endregion

        #region DecreaseCommand

        private RelayCommand decreaseCommand;

        public ICommand DecreaseCommand
        {
            get
            {
                return decreaseCommand ?? (decreaseCommand = new RelayCommand(() =>
                {
                    DecreaseCounter();
                }));
            }
        }
        public virtual void DecreaseCounter()
        {            
        }

        #endregion

        protected virtual void ItsTextBoxControlVM_RequestChange(object sender, EventArgs e)
        {
            ForwardChange();
        }

        protected void ForwardChange()
        {
            // Used by the inner box's handler and open to subclasses: OnRequestChange is raised
            // only when this control's validation returns true.
            if (this.ValidateAgain())
            {
                this.OnRequestChange();
            }
        }

    }
}
