/*
 * Options view model holding one server path, seeded from the constructor's install path. Its
 * ControlValid flag starts true and changes only when someone assigns it.
 */
using System.Windows;
using System.Windows.Controls;

using BELROBEX.GUIModel;

using DevExpress.Xpf.Core;

using BELROBEX.Common;
using BELROBEX.GuiRD;

namespace BELROBEX.EvveLia
{
    public class MyDatabaseServerOptionsViewModel : BaseControl
    {
        private string selectedServerPath;
        public string SelectedServerPath
        {
            get
            { 
                return selectedServerPath; 
            }
            set
            {
                // Null or empty input is ignored and the previous path stays, so an empty
                // constructor argument leaves the path null.
                if(!string.IsNullOrEmpty(value))
                {
                    selectedServerPath = value;
                    OnPropertyChanged("SelectedServerPath");
                }
            }
        }

        private bool controlValid = true;
        public override bool ControlValid
        {
            get
            {
                return controlValid;
            }
            set
            {
                // The new value is stored without raising a change notification.
                if(controlValid != value)
                {
                    controlValid = value;
                }
            }
        }
        public MyDatabaseServerOptionsViewModel(string mySqlInstallPath)
        {
            controlValid = true;
            SelectedServerPath = mySqlInstallPath;
        }
    }
}
