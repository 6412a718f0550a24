using System;

namespace BELROBEX.GUIModel
{
    /// <summary>
    /// Entry in a context menu. It is either a single command or a placeholder for a list of
    /// entries.
    /// </summary>
    public class AMenuItem
    {
        private readonly EnumCommand eCommand; 

        public string MenuText                          // Text shown in the menu
            {
                get;
                set;
            }

        public EnumCommand ECommand                     // Command to be fired when menu button is pushed
        {
            get
            {
                return eCommand;
            }
        }

        public Boolean IsEnabled                       // true => IsEnabled
        {
            get;
            set;
        }

        public Boolean Seperator
        {
            set;
            get;
        }

        public String IconFile                          // Path and Name of Icon File
        {
            get;
            set;
        }

        public Boolean ItsAList                        // Is current an entry or a list
        {
            get;
            set;
        }

        public object ItsTag                            //To associate an item with a property etc
        {
            get;
            set;
        }
       
        public AMenuItem(string menuText, bool isEnabled, EnumCommand eCommand)
        {
            ItsAList = false;
            MenuText = menuText;
            IsEnabled = isEnabled;
            this.eCommand = eCommand;
            // An empty string means no icon.
            IconFile = "";
        }

        /// <summary>
        /// List form; it is marked as a list and gets placeholder text.
        /// </summary>
        public AMenuItem( bool isEnabled, EnumCommand eCommand)
        {
            ItsAList = true;
            MenuText = "TestList";                      //may not be used at all 
            IsEnabled = isEnabled;
            this.eCommand = eCommand;
            IconFile = "";
        }
    }
}
