/*
 * Holds three localized count labels for display, each a translated caption followed by a number.
 * Callers write integer counts to the write-only properties. Those properties format the label and
 * pass it through the matching string property, which raises a property-change notification.
 */
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;

namespace BELROBEX.EvveLia
{
    public class NumberOfModules : BaseControl
    {
        #region Members

        private string nrOfConfiguredElements;
        private string nrOfMeasuredElements;
        private string nrOfSelectedElements;

        #endregion

        #region Properties
        public string NrOfConfiguredElements
        {
            get
            {
                return nrOfConfiguredElements;
            }
            set
            {
                nrOfConfiguredElements = value;
                OnPropertyChanged("NrOfConfiguredElements");
            }
        }
        public string NrOfMeasuredElements
        {
            get
            {
                return nrOfMeasuredElements;
            }
            set
            {
                nrOfMeasuredElements = value;
                OnPropertyChanged("NrOfMeasuredElements");
            }
        }

        public string NrOfSelectedElements
        {
            get
            {
                return nrOfSelectedElements;
            }
            set
            {
                nrOfSelectedElements = value;
                OnPropertyChanged("NrOfSelectedElements");
            }
        }

        /// <summary>
        /// Set the configured Elements
        /// </summary>
        public int ConfiguredElements
        {
            set
            {
                // The label is the translation of the key under the Download module, then a colon
                // and the count. For a value of 12 it is the translated text followed by ": 12".
                // Assigning through NrOfConfiguredElements rather than the field makes the
                // notification fire.
                NrOfConfiguredElements = GuiTranslation.Translate("DLConfiguredElements", ModuleType.Download) + ": " + value;
            }
        }

        /// <summary>
        /// Set the measured Elements
        /// </summary>
        public int MeasuredElements
        {
            set
            {
                NrOfMeasuredElements = GuiTranslation.Translate("DLMeasuredElements", ModuleType.Download) + ": " + value;
            }
        }

        /// <summary>
        /// Write-only like the other two counts. The number can be read back only inside the
        /// formatted NrOfSelectedElements text.
        /// </summary>
        public int SelectedElements
        {
            set
            {
                NrOfSelectedElements = GuiTranslation.Translate("DLSelectedElements", ModuleType.Download) + ": " + value;
            }
        }
        #endregion
    }
}
