/*
 * Pushes the text typed into a password editor back to its view model, but only when the editor
 * loses focus or Return is pressed. Both handlers take the editor as sender and its DataContext as
 * the view model.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using BELROBEX.Common;
using DevExpress.Xpf.Editors;

namespace BELROBEX.GuiRD
{
    public partial class PasswordBoxControl : UserControl
    {
        public PasswordBoxControl()
        {
            InitializeComponent();
        }


        private void CheckLostFocus(object sender, RoutedEventArgs e)
        {
            PasswordBoxEdit itsControl = sender as PasswordBoxEdit;
            // Events from anything other than a password editor are ignored.
            if(itsControl == null)
            {
                return;
            }
            PasswordBoxControlViewModel itsVM = (PasswordBoxControlViewModel) itsControl.DataContext;
            // Comparing first means ChangeProperty is not called when the password matches
            // TextValue.
            if( itsVM != null && itsVM.TextValue != itsControl.Password)
                itsVM.ChangeProperty(itsControl.Password);

        }

        private void CheckKeyDown(object sender, KeyEventArgs e)
        {
            PasswordBoxEdit itsControl = sender as PasswordBoxEdit;
            if (itsControl == null)
            {
                return;
            }
            PasswordBoxControlViewModel itsVM = (PasswordBoxControlViewModel)itsControl.DataContext;
            if (itsVM != null)
            {
                // Other keys are ignored, so typing alone never updates the view model before
                // focus leaves.
                if( e.Key.Equals(Key.Return) && itsVM.TextValue != itsControl.Password)
                    itsVM.ChangeProperty(itsControl.Password);
            }
         
        }
    }
}
