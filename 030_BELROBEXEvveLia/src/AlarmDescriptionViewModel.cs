/*
 * Wraps an AlarmDescription so it can be edited and then written back. It holds a severity, three
 * strings (message, text, help) and one translation set per string. Each setter stores the value
 * and raises a property-change notice, then a configuration-change notice. The two copy
 * constructors read every value from a model or from another view model and give each translation
 * set its own new TranslationsViewModel. ToModel and Copy build fresh objects through FillModel
 * and the view-model constructor.
 */
using System.Diagnostics;
using BELROBEX.Common;
using BELROBEX.CodeGeneration.HelperClasses;

namespace BELROBEX.EvveLia
{
    [DebuggerDisplay("Message = {Message}, Text = {Text}, Help = {Help}, Severity = {Severity}")]
    public class AlarmDescriptionViewModel : DescriptionViewModel
    {
        #region Private Fields

        private AlarmSeverity severity;
        private string message;
        private string text;
        private string help;

        #endregion

        #region Properties

        public AlarmSeverity Severity
        {
            get { return severity; }
            set
            {
                // The setter never compares with the old value, so assigning an unchanged severity
                // still raises both notices; the same holds for every setter below.
                severity = value;
                OnPropertyChanged(nameof(Severity));
                OnConfigurationChanged();
            }
        }

        public string Message
        {
            get { return message; }
            set
            {
                message = value;
                OnPropertyChanged(nameof(Message));
                OnConfigurationChanged();
            }
        }
        /// <summary>
        /// Only the constructors assign this, so it changes only when a new instance is made.
        /// </summary>
        public TranslationsViewModel MessageTranslations { get; private set; }

        public string Text
        {
            get { return text; }
            set
            {
                text = value;
                OnPropertyChanged(nameof(Text));
                OnConfigurationChanged();
            }
        }

        public TranslationsViewModel TextTranslations { get; private set; }

        public string Help
        {
            get { return help; }
            set
            {
                help = value;
                OnPropertyChanged(nameof(Help));
                OnConfigurationChanged();
            }
        }

        public TranslationsViewModel HelpTranslations { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// The translation properties stay null here; ToModel then sets the model's translations to null.
        /// </summary>
        public AlarmDescriptionViewModel()
        {
            
        }

        /// <summary>
        /// The source must not be null because it is read at once. Each translation set is built
        /// even when the source's set is null, since the TranslationsViewModel constructor then
        /// leaves it empty; so after this constructor none of the three translation properties is
        /// null.
        /// </summary>
        public AlarmDescriptionViewModel(AlarmDescription source)
            : base(source)
        {
            // Assigning through the properties means each of these lines also fires both change
            // notices during construction.
            Severity = source.Severity;
            Message = source.Message;
            MessageTranslations = new TranslationsViewModel(source.MessageTranslations);
            Text = source.Text;
            TextTranslations = new TranslationsViewModel(source.TextTranslations);
            Help = source.Help;
            HelpTranslations = new TranslationsViewModel(source.HelpTranslations);
        }

        /// <summary>
        /// Works like the model constructor; each translation set is rebuilt from the source's, so
        /// the two view models never share a TranslationsViewModel instance.
        /// </summary>
        public AlarmDescriptionViewModel(AlarmDescriptionViewModel source)
            : base(source)
        {
            Severity = source.Severity;
            Message = source.Message;
            MessageTranslations = new TranslationsViewModel(source.MessageTranslations);
            Text = source.Text;
            TextTranslations = new TranslationsViewModel(source.TextTranslations);
            Help = source.Help;
            HelpTranslations = new TranslationsViewModel(source.HelpTranslations);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns a DescriptionViewModel but builds the concrete type through the view-model copy
        /// constructor.
        /// </summary>
        public override DescriptionViewModel Copy()
        {
            return new AlarmDescriptionViewModel(this);
        }

        public override Description ToModel()
        {
            var alarmDescription = new AlarmDescription();
            FillModel(alarmDescription);
            return alarmDescription;
        }

        protected override void FillModel(Description description)
        {
            // A description of any other type is left completely untouched, not even its base
            // fields are filled.
            var alarm = description as AlarmDescription;
            if (alarm == null)
            {
                return;
            }

            // Base fields are written first, then the alarm-specific ones on top.
            base.FillModel(description);

            alarm.Severity = Severity;
            alarm.Message = Message;
            alarm.MessageTranslations = MessageTranslations?.ToModel();
            alarm.Text = Text;
            alarm.TextTranslations = TextTranslations?.ToModel();
            alarm.Help = Help;
            alarm.HelpTranslations = HelpTranslations?.ToModel();
        }

        #endregion
    }
}
