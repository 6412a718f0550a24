using System.Windows.Input;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// A check item of a graph's option bar: its translated caption and its state; each change
    /// of the state runs the command with the new state.
    /// </summary>
    public class CheckItemVM : BaseControl
    {
        private bool isChecked;

        public string Name { get; private set; }

        public string Caption
        {
            get { return GuiTranslation.Translate(Name); }
        }

        public ICommand Command { get; private set; }

        public bool CheckItemIsChecked
        {
            get { return isChecked; }
            set
            {
                isChecked = value;
                OnPropertyChanged("CheckItemIsChecked");
                if (Command != null && Command.CanExecute(value))
                {
                    Command.Execute(value);
                }
            }
        }

        public CheckItemVM(string name, ICommand command, bool isChecked)
        {
            Name = name;
            Command = command;
            this.isChecked = isChecked;
        }
    }
}
