namespace BELROBEX.EvveLia
{
    /// <summary>ViewModel for a wizard info page.</summary>
    public class WizardPageInfoVM : GuiRD.BaseControl
    {
        #region variables
        private string itsTitel;
        private string itsInfo;
        #endregion variables

        #region properties
        /// <summary>Gets or sets the titel of the info page.</summary>
        public string ItsTitel
        {
            get { return itsTitel; }
            // No change notification is raised, so a title set after the view has bound is not
            // shown.
            set
            {
                itsTitel = value;
            }
        }

        /// <summary>Gets or sets the info text of the info page.</summary>
        public string ItsInfo
        {
            get { return itsInfo; }
            // Like the title, setting the info text raises no change notification.
            set
            {
                itsInfo = value;
            }
        }
        #endregion properties
    }
}
