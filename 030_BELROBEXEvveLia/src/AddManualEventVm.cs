/*
 * Holds the text of a manual event; the form is valid only while Message is non-null and
 * non-empty, and the ControlValid setter discards any value assigned.
 */
using GalaSoft.MvvmLight.Threading;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System;

namespace BELROBEX.EvveLia
{
    public class AddManualEventVm : BaseControl
    {
        private string message;

        public override Boolean ControlValid
        {
            get { return !String.IsNullOrEmpty(Message); }
            set { }
        }

        public String Message
        {
            get
            {
                return this.message;
            }
            set
            {
                this.message = value;
                this.OnPropertyChanged("Message");
            }
        }

    }
}
