/*
 * Second wizard page, where the user picks a wizard type from translated names fetched from the
 * service. LoadPage fills the list and two dictionaries mapping internal names to translated names
 * and back, but only on the first visit. Setting SelectedPropertyWizardType translates the choice
 * back to its internal name, looks up that wizard, resets its data and asks for the following
 * pages to be rebuilt from it. PageLoaded marks the page content loaded, which is the flag
 * LoadPage checks, and IsValid only lets the user move on once a type name has been recorded.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using BELROBEX.GuiRD;
using BELROBEX.Common;
using BELROBEX.GUIModel;
using System.Windows;
using System.Windows.Input;

namespace BELROBEX.Gui.WizardProperty
{
    public class WizardPropertyBaseTypeSelectionViewModel : WizardPropertyBasePageViewModel
    {
        private string selectedPropertyWizardType = String.Empty;
        /// <summary>
        /// Internal, untranslated name of the chosen wizard; empty means no usable choice yet, and
        /// IsValid then returns false.
        /// </summary>
        private string propertyWizardTypeName = String.Empty;

        /// <summary>
        /// Internal name to translated name, filled together with the reverse map in LoadPage.
        /// </summary>
        private   Dictionary<string, string> propertyWizardTypesTranslate = new Dictionary<string, string>();
        /// <summary>
        /// Translated name back to internal name, read by the SelectedPropertyWizardType setter.
        /// </summary>
        private   Dictionary<string, string> propertyWizardTypesTranslateBack = new Dictionary<string, string>();

        #region Constructor and dispose

        public WizardPropertyBaseTypeSelectionViewModel(GuiWizard gWiz)
            : base(gWiz)
        {
            propertyWizardTypeName = String.Empty;

            // Created once here; LoadPage clears and refills this same list instance.
            PropertyWizardPropertyTypeSelection = new List<string>();

        }

        protected override void OnDispose()
        {

        }
        #endregion Constructor and dispose

        #region Properties

        public override string DisplayName
        {
            get
            {
                return GuiTranslation.Translate("TitleWizardPropertyWizardTypeSelection", ModuleType.Wizard);
            }
        }

        public string PropertyWizardLabelTypeSelect
        {
            get
            {
                return GuiTranslation.Translate("PropertyWizardLabelTypeSelect", ModuleType.Wizard);

            }
        }

        public string PropertyWizardTypeName
        {
            get { return propertyWizardTypeName; }
            set
            {
                propertyWizardTypeName = value;
            }
        }

        public List<string> PropertyWizardPropertyTypeSelection { get; set; }

        public string SelectedPropertyWizardType
        {
            get
            {
                return selectedPropertyWizardType;
            }
            set
            {
                selectedPropertyWizardType = value;
                OnPropertyChanged("SelectedPropertyWizardType");
                // Stays empty when the selection is not in the reverse map, and the wizard lookup
                // below then receives an empty name.
                string settingsWizardName = string.Empty;

                if (!string.IsNullOrEmpty(selectedPropertyWizardType))
                {
                    // translate back, internally stored names are used by IWCF functions
                    if (propertyWizardTypesTranslateBack.ContainsKey(selectedPropertyWizardType))
                    {
                        settingsWizardName = propertyWizardTypesTranslateBack[selectedPropertyWizardType];
                    }

                    // find the wizard, at this moment a property wizard, but later on other wizards can be used
                    ReconstructGuiWizard = Statics.ItsIModel.GuiWizardFactory.FindWizardsByName(settingsWizardName);
                    // A null or other-typed lookup result skips the block, leaving
                    // PropertyWizardTypeName unchanged, so an earlier valid choice still counts.
                    if (ReconstructGuiWizard is GuiPropertyWizard)
                    {
                        ReconstructGuiWizard.ElementAddress = null;
                        ReconstructGuiWizard.AppControlFactory = ItsGuiWizard.AppControlFactory;
                        // Calls ClearAllData on the found wizard's data and then records the
                        // internal type name on it, before the page rebuild is requested.
                        ReconstructGuiWizard.WizardData.ClearAllData();
                        ReconstructGuiWizard.WizardData.WizardType = settingsWizardName;
                                                
                        OnReconstructPagesRequest((IGuiWizardBase)ReconstructGuiWizard);

                        // Set only after the rebuild request, so IsValid passes only once a
                        // matching wizard was found.
                        PropertyWizardTypeName = settingsWizardName;
                    }                                                                                    
                }   
            }
        }

        #endregion Properties

        #region Methods

        public override bool IsValid()
        {
            // do not go to next page if there is no type selected 
            if (string.IsNullOrEmpty(PropertyWizardTypeName))
            {
                return false;
            }
            return true;
        }

        public override bool IsPreviousPageValid()
        {
            return true;
        }

        public override bool IsSuccess()
        {
            return true;
        }

        /// <summary>
        /// Called by the controller when shows a page
        /// </summary>
        /// <returns></returns>
        public override void LoadPage()
        {
            MethodResult result = MethodResult.OK;

            // On a return visit the built lists are kept but the chosen name is cleared through
            // the field, without a change notification, so IsValid fails until a type is picked
            // again.
            if (ItsGuiWizard.IsPageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name)))
            {
                propertyWizardTypeName = String.Empty;
                return;   
            }

            propertyWizardTypesTranslate.Clear(); 
            propertyWizardTypesTranslateBack.Clear(); 
            PropertyWizardPropertyTypeSelection.Clear();

            // result starts as OK but is replaced through the out parameter; on failure the list
            // and both maps stay empty.
            List<string> propertywizards = Statics.IWCF_NC.GetPropertyWizards(Statics.UserCookie, out result);
            
            // translate list and sort
            if (result.Success)
            {
                foreach (string propertywizardname in propertywizards)
                {
                    // When the resources are not filled, the key element itself is returned, when the key is unknown an empty string is returned
                    // So, sometimes you do not need the resource strings translated --> P03-291
                    propertyWizardTypesTranslate.Add(propertywizardname,GuiTranslation.Translate(propertywizardname, ModuleType.Wizard));
                    // Both maps need unique keys: a repeated internal name, or two names with the
                    // same translation, makes Add throw. For example, two unknown keys that both
                    // translate to an empty string would collide in the reverse map.
                    propertyWizardTypesTranslateBack.Add(GuiTranslation.Translate(propertywizardname, ModuleType.Wizard), propertywizardname);

                    // add the translated name
                    PropertyWizardPropertyTypeSelection.Add(GuiTranslation.Translate(propertywizardname, ModuleType.Wizard));
                }
            }
        }

        public override void PageLoaded()
        {
            // Marks this page as loaded so the next LoadPage takes the early-return path instead
            // of querying the service again.
            ItsGuiWizard.PageContentLoaded(ItsGuiWizard.GetWizardPageNumber(GetType().Name), true); 

            Mouse.OverrideCursor = null;
        }

        #endregion Methods

        public override void NextPage()
        {
            // Wait cursor while leaving this page; unlike the base class it is not cleared here.
            Mouse.OverrideCursor = Cursors.Wait;
        }
    }
}
