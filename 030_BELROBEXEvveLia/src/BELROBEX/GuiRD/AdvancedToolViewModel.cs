/*
 * Base for advanced tool view models: each tool keeps a timestamped text log, exposes it as
 * OutputMessage with a change notice on every append or clear, and offers ClearCommand, which can
 * run only while the log is non-empty.
 */
namespace BELROBEX.GuiRD
{
    using System;
    using System.Text;
    using System.Windows.Input;
    using System.Windows.Media.Imaging;

    using static GuiTranslation;

    using GalaSoft.MvvmLight.Command;

    public abstract class AdvancedToolViewModel : BaseControl
    {
        public abstract string Name { get; }
        public abstract string Description { get; }

        private readonly StringBuilder outputMessageBuilder = new StringBuilder();

        private ICommand clearCommand;

        public string OutputMessage => this.outputMessageBuilder.ToString();

        public static BitmapImage LockedIcon { get; }

        public virtual bool IsEnabled => true;

        public virtual string DisabledReasonText => GuiTranslation.Translate("AdvancedToolLocked", ModuleType.MainApp);

        protected AdvancedToolViewModel()
        {
        }

        /// <summary>
        /// Runs once, before the type is first used, so all tools share one LockedIcon image.
        /// </summary>
        static AdvancedToolViewModel()
        {
            LockedIcon = new BitmapImage(new Uri("pack://application:,,,/EvveLia;Component/Icons/locked.png"));
        }

        public ICommand ClearCommand
            =>
                this.clearCommand ?? (this.clearCommand = new RelayCommand(this.ClearOutputMessage, () => this.CanClear));

        private bool CanClear => this.outputMessageBuilder.Length > 0;

        private void ClearOutputMessage()
        {
            this.outputMessageBuilder.Clear();
            this.OnPropertyChanged("OutputMessage");
        }

        public void AddOutputMessage(string message)
        {
            // Each call adds one line; for example "Done" becomes the current local time, three
            // spaces, "Done" and a newline, with the time text in the current culture's format.
            this.outputMessageBuilder.AppendLine($"{DateTime.Now}   {message}");
            this.OnPropertyChanged("OutputMessage");
        }
    }
}
