using GalaSoft.MvvmLight.Command;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using System;
using System.Collections.Generic;
using System.Windows.Input;

namespace BELROBEX.EvveLia
{
    /// <summary>
    /// Wizard page where the user names a new measurement and picks its type; choosing a type swaps
    /// in a type-specific assurance and asks the wizard to rebuild the following pages.
    /// </summary>
    public class WizardMeasureTypeSelectionPageVM : AssuranceBasePageViewModel
    {
        #region Attribs
        private string selectedMeasureType = string.Empty;
        private string measureName = string.Empty;
        private IMeasurementConfigControlVM measurementConfigControl;
        private bool isValid = false;
        private RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs> validateCommand;
        /// <summary>
        /// Key: Assurance type
        /// Value: Equivalent in English
        /// </summary>
        private Dictionary<string, string> assuranceNameTranslate = new Dictionary<string, string>();
        /// <summary>
        /// Key: Equivalent in English
        /// Value: Assurance Type
        /// </summary>
        private Dictionary<string, string> assuranceNameTranslateBack = new Dictionary<string, string>(); 
        #endregion

        #region Methods
        #region Init

        public WizardMeasureTypeSelectionPageVM(IGuiAssurance gAss)
            : base(gAss)
        {
            Init();

            this.IsCustomPage = true;
            this.NextButtonCustomContent = GuiTranslation.Translate("WPFWizardButtonNext");
        }
        #endregion

        #region Getter
        /// <summary>
        /// Writes the name through to the reconstructed assurance when one exists, otherwise to the
        /// page's own assurance, so the name follows the type switch.
        /// </summary>
        public string MeasureName
        {
            get { return measureName; }
            set
            {
                measureName = value;
                var gAss = this.ItsGuiAssurance;

                if (this.ReconstructGuiAssurance != null)
                {
                    gAss = (IGuiAssurance)this.ReconstructGuiAssurance;
                }

                if (gAss != null)
                {
                    gAss.MeasurementName = value;
                }
            }
        }

        public override string DisplayName
        {
            get { return GuiTranslation.Translate("TitleWizardMeasureTypeSelection", ModuleType.Wizard); }
        }

        public List<string> MeasureTypeSelection { get; set; }

        public string SelectedMeasureType
        {
            get { return selectedMeasureType; }
            set
            {
                // A null from the binding is ignored, so the previous selection and reconstructed
                // assurance stay in place.
                if (value == null)
                {
                    return;
                }

                selectedMeasureType = value;

                // Only display names built in Init map back to a type; any other string is stored
                // but changes nothing else.
                if (this.assuranceNameTranslateBack.ContainsKey(value))
                {
                    string assType = this.assuranceNameTranslateBack[value];
                    this.ItsGuiAssurance.MeasurementType = assType;

                    // Order matters: the name is copied from MeasureName before the page
                    // rebuild request, so the new pages see the name already typed.
                    this.ReconstructGuiAssurance = (IGuiAssurance)Statics.ItsIModel.GuiAssuranceFactory.FindAssuranceByNmType(assType);

                    if (this.ReconstructGuiAssurance != null)
                    {
                        this.ReconstructGuiAssurance.MeasurementName = this.MeasureName;
                        this.ReconstructGuiAssurance.MeasurementType = assType;

                        // Setting this raises change notifications for both the control and its
                        // visibility flag.
                        this.MeasurementConfigControl = this.ReconstructGuiAssurance.MeasurementConfigControl;

                        this.OnReconstructPagesRequest((IGuiWizardBase)this.ReconstructGuiAssurance);
                    }
                }
            }
        }
        /// <summary>
        /// True, wenn Schwelle muss angegeben werden, sonst false
        /// </summary>
        public bool MeasurementConfigControlVisible
        {
            get
            {
                // The config control is only shown when the selected assurance type supplies one.
                return MeasurementConfigControl != null;
            }
            
        }

        /// <summary>
        /// Raises two notifications because MeasurementConfigControlVisible is derived from this
        /// value.
        /// </summary>
        public IMeasurementConfigControlVM MeasurementConfigControl
        {
            get { return measurementConfigControl; }
            set
            {
                measurementConfigControl = value;
                OnPropertyChanged("MeasurementConfigControl");
                OnPropertyChanged("MeasurementConfigControlVisible");
            }
        } 

        #endregion

        #region Abstract Methods

        /// <summary>
        /// Wird beim Start der Seite vorher aufgerufen.
        /// Darin sollen alle Initialisierungen stattfinden.
        /// </summary>
        public override void LoadPage()
        {
                
        }

        /// <summary>
        /// Wird beim Laden der Seite aufgerufen.
        /// Darin sollen alle GUI-Änderungen stattfinden.
        /// </summary>
        public override void PageLoaded()
        {
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Wird beim Drücken von "Weiter" aufgerufen. 
        /// Darin soll ggftfür neue Daten eine neue Seite geladen werden und
        /// "NextWindow" aufgerufen werden.
        /// </summary>
        public override void NextPage()
        {
                                 
        }

        /// <summary>
        /// Gibt an, ob alle Informationen für die nächste Seite in der 
        /// jetztigen vorhanden sind. Ist es nicht der Fall, so wird die
        /// nächste Seite nicht konstruiert.
        /// </summary>
        /// <returns></returns>
        public override bool IsValid()
        {
            // Name and type are checked first; isValid reflects only the last uniqueness check
            // made by CheckName.
            if (string.IsNullOrEmpty(MeasureName))
            {
                return false;
            }

            if(string.IsNullOrEmpty(SelectedMeasureType))
            {
                return false;
            }

            // Reached only with a type selected; a missing MeasurementConfigControl needs no
            // validation.
            return isValid && (MeasurementConfigControl == null || MeasurementConfigControl.ControlIsValid);
        }

        /// <summary>
        /// Muss auf true gesetzt werden, wenn die Daten korrekt in den Dateien
        /// gespeichert wurden.
        /// Ist kein Schreiben notwendig, dann wird es normalerweise auf true
        /// gesetzt.
        /// </summary>
        /// <returns></returns>
        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Bei dieser Seite darf man nicht zurück.
        /// </summary>
        /// <returns></returns>
        public override bool IsPreviousPageValid()
        {
            // Returning false keeps the user from going back from this page.
            return false;
        } 
        #endregion

        #region Private
        private void Init()
        {
            this.MeasureTypeSelection = new List<string>();

            // Translation key is "AssuranceName" plus the assurance type; Dictionary.Add throws if
            // two types translate to the same text.
            foreach (var item in (Statics.ItsIModel).GuiAssuranceFactory.GetAllAssurances())
            {
                this.assuranceNameTranslate.Add(item.Key, GuiTranslation.Translate("AssuranceName" + item.Key, ModuleType.Wizard));
            }

            foreach (var item in this.assuranceNameTranslate)
            {
                this.assuranceNameTranslateBack.Add(item.Value, item.Key);
                // The selection list keeps the order of the forward dictionary, one display name
                // per assurance type.
                this.MeasureTypeSelection.Add(item.Value);
            }
        }
        #endregion
        #endregion

        #region Commands

        public RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs> ValidateCommand
        {
            get
            {
                // Created lazily once and then reused for every validation call.
                return validateCommand ?? (validateCommand = new RelayCommand<DevExpress.Xpf.Editors.ValidationEventArgs>(CheckName));
            }
        }

        private void CheckName(DevExpress.Xpf.Editors.ValidationEventArgs e)
        {
            // Null or empty input leaves isValid unchanged; emptiness is rejected separately by
            // IsValid.
            if (e.Value == null)
            {
                return;
            }

            if (string.IsNullOrEmpty(e.Value.ToString()))
            {
                return;
            }

            var allMeasurementNames = Statics.ItsIModel.GetMeasurements();

            bool isDouble = false;
            // Comparison is exact and case-sensitive against every existing measurement's element
            // name.
            foreach (var item in allMeasurementNames)
            {
                if (item.GetElementName() == e.Value.ToString())
                {
                    isDouble = true;
                    break;
                }
            }

            if (isDouble)
            {
                // The message text is expected to hold a {0} placeholder for the duplicate name.
                e.SetError(string.Format(GuiTranslation.Translate("AssuranceDoubleName", ModuleType.Wizard), e.Value.ToString()), DevExpress.XtraEditors.DXErrorProvider.ErrorType.Default);
                isValid = false;
            }
            else
            {
                // An empty error with ErrorType.None clears any earlier duplicate-name error on
                // the editor.
                e.SetError(string.Empty, DevExpress.XtraEditors.DXErrorProvider.ErrorType.None);
                isValid = true;
            }
        }
        #endregion
    }
}
