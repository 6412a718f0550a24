/*
 * GuiBaseContent carries the GUI settings of one property: its control type, labels, visible info,
 * limits, step, an optional check delegate and a table that maps enum indexes to values. Setting a
 * limit, the step or the check delegate also raises the matching Check flag, which marks that rule
 * as in force; nothing here clears those flags. GuiCheckBox presets the check box type.
 * GuiAssurance is a wizard that finds its page constructors by reflection in a given assembly,
 * registers them by page number, and hands out a measurement configuration control primed with the
 * current parameters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;
using BELROBEX.Common;


namespace BELROBEX.GuiRD
{
    public class GuiBaseContent
    {
	    #region Public Events

	    public event EventHandler PropertyChanged;

	    #endregion


	    #region ctor
	    public GuiBaseContent()
        {
          Visible = true;
          EnumTranslation = new Dictionary<int, int>();
	        minStringValue = string.Empty;
	        maxStringValue = string.Empty;
	        // Set through the field, not the property, so CheckStepValues stays false until
	        // StepValue itself is assigned.
	        stepValue = 1;
	        VisibleInfoValue = string.Empty;
	        VisibleInfoValues = new List<string>();
	        GuiUnitLabel = string.Empty;
        }

	    public void RemoveHandlers()
	    {
		    // The event's backing delegate is passed by reference, which C# allows only inside the
		    // declaring class; afterwards PropertyChanged holds no handlers.
		    EventHandlerExtensions.RemoveHandlers(ref PropertyChanged);
	    }
        #endregion 

        #region parent 
        public IPropertyGui ParentProperty { get; set; }
        #endregion

        #region Enum Translation

        public System.Collections.Generic.Dictionary<int, int> EnumTranslation { get; set; }
        public void AddToEnumTranslation(int enumIndex, int enumValue)
        {
            // Dictionary.Add throws ArgumentException when the index is already mapped.
            EnumTranslation.Add(enumIndex, enumValue);
        }
        public int TranslateEnumIndexToValue(int enumIndex)
        {
            if (EnumTranslation.ContainsKey(enumIndex))
                return EnumTranslation[enumIndex];

            // An unmapped index gives 0, the same result as an index that is mapped to 0.
            return 0;
        }
        public int TranslateEnumValueToIndex(int enumValue)
        {
            if(EnumTranslation.ContainsValue(enumValue))
            {
                // Several indexes can map to the same value; the first match the enumeration
                // yields is returned, and an unknown value gives index 0.
                var query = from item in EnumTranslation
                            where item.Value == enumValue
                            select item;

                foreach(var data in query)
                {
                    return data.Key;
                }
            }

            return 0;
        }
        #endregion 

        #region Property itsValue Visible

        public bool Visible { get; set; }

        #endregion

        #region Property MinValue
        public bool CheckMinValue { get; set; }
        public void SetMinValue(int minValue)
        {
            this.MinIntValue = minValue;
        }
        private int minIntValue;
        public int MinIntValue
        {
            get { return minIntValue; }
            set
            {
                minIntValue = value;
                // Any assignment, even of 0, turns the minimum check on; MaxIntValue does the same
                // for CheckMaxValue.
                this.CheckMinValue = true;
            }
        }
        #endregion

        #region Property MaxValue
        public bool CheckMaxValue { get; set; }
        public void SetMaxValue(int maxValue)
        {
            this.MaxIntValue = maxValue;
        }
        private int maxIntValue;
        public int MaxIntValue
        {
            get { return this.maxIntValue; }
            set
            {
                this.maxIntValue = value;
                this.CheckMaxValue = true;
            }
        }
        #endregion

        #region Property MinStringValue

        private string minStringValue;
        public string MinStringValue
        {
            get { return this.minStringValue; }
            set
            {
                this.minStringValue = value;
                // Shares the CheckMinValue flag with MinIntValue, so setting either kind of
                // minimum turns on the same check.
                this.CheckMinValue = true;
            }
        }

        #endregion

        #region Property MaxStringValue

        private string maxStringValue;
        public string MaxStringValue
        {
            get { return this.maxStringValue; }
            set
            {
                this.maxStringValue = value;
                this.CheckMaxValue = true;
            }

        }

        #endregion

        #region Property stepValue

        public bool CheckStepValues { get; set; }
        private int stepValue;
        public int StepValue
        {
            get { return stepValue; }
            set
            {
                stepValue = value;
                CheckStepValues = true;
            }
        }
        #endregion 

        #region Property checkDelegateProp
        public delegate void CheckDelegate(string valueToCheck, ref MethodResult result);

        public bool CheckCheckDelegate { get; private set; }

        private CheckDelegate checkDelegateProp = null;
        public CheckDelegate CheckDelegateProp
        {
            get { return checkDelegateProp; }
            set
            {
                checkDelegateProp = value;
                // Set even when null is assigned, so the flag only says that a delegate was
                // assigned, not that one is present.
                CheckCheckDelegate = true;
            }
        }
        #endregion 

        #region Property VisibleInfo

        public string VisibleInfoValue { get; set; }
        public int SelectedVisibleItemsIndex { get; set; }
        public List<string> VisibleInfoValues { get; set; }
        #endregion

        #region Property GuiLabel


        public string GuiLabel { get; set; }

        #endregion


        #region Property GuiWizardLabel
        public string GuiPropertyWizardType { get; set; }
        #endregion
        #region Property GuiUnitLabel
        
        public string GuiUnitLabel { get; set; }
        #endregion

        #region Property GuiType

        public IPropertyImplementationGUI.EGuiType GuiType { get; set; }

        public void SetGuiType(IPropertyImplementationGUI.EGuiType guiType)
        {
            GuiType = guiType;
        }

        #endregion

        #region Method StartPropertyWizard
        public void StartPropertyWizard(IAppControlFactory mainFactory)
        {
            // ParentProperty has to be set before this call; if it is null, the call throws
            // NullReferenceException.
            this.ParentProperty.StartPropertyWizard(mainFactory);
           
        }
        #endregion

		public void SetSelectedVisibleItemsIndex(int value)
		{
			SelectedVisibleItemsIndex = value;
		}

	    public void SetCheckDelegate(CheckDelegate test)
	    {
		    CheckDelegateProp = test;
	    }

	    public void OnPropertyChanged()
	    {
		    // Plain EventHandler notification with no property name; nothing is raised when no
		    // handler is attached.
		    PropertyChanged?.Invoke(this, EventArgs.Empty);
	    }
    }

    public class GuiCheckBox : GuiBaseContent
    {
        public GuiCheckBox(bool fastIndication = false)
        {
            this.GuiType = IPropertyImplementationGUI.EGuiType.CheckBox;
            // Stores the flag as the text "True" or "False" in VisibleInfoValue.
            this.VisibleInfoValue = fastIndication.ToString();
        }
    }

    public abstract class GuiAssurance : GuiWizardBase, IGuiAssurance
    {
        #region IGuiRep members
        public string AssuranceNmType { get; set; }
        public List<string> AssuranceGuiTypes { get; set; }

        public IMeasurementConfigData MeasurementConfigData { get; set; }

        #endregion

        public GuiAssurance(int nbrpages, int modifyPageNbr, string wizardType, BELROBEX.Common.AddressType addresstype, string nmType, List<string> guiTypes)
            : base(nbrpages, modifyPageNbr, wizardType, addresstype)
        {
            AssuranceNmType = nmType;
            this.AssuranceGuiTypes = guiTypes;
        }

        /// <summary>
        /// Scans every type of the assembly. A type qualifies when it has a base type, derives from
        /// AssuranceBasePageViewModel (the base class itself included) and its short name is a key
        /// of XTranWizardPageDefinitions.
        /// </summary>
        protected void LoadWizardPages(System.Reflection.Assembly assem)
        {
            //Get all classes that are derived from AssuranceBasePageViewModel inside the assembly
            foreach (System.Type type in assem.GetTypes())
            {
                // Check if the class is derived from AssuranceBasePageViewModel
                if (type.BaseType != null && typeof(AssuranceBasePageViewModel).IsAssignableFrom(type))
                {
                    // Check if the class is defined as a wizard page
                    if (this.XTranWizardPageDefinitions.ContainsKey(type.Name))
                    {
                        // Only the XTran table is used here. GetConstructor yields null when the
                        // page has no public constructor taking a single GuiAssurance, and that
                        // null is registered.
                        System.Reflection.ConstructorInfo cInfo = type.GetConstructor(new System.Type[] { typeof(GuiAssurance) });
                        // AddPageConstructor throws ArgumentException if a page number is
                        // registered twice, for example when two qualifying types map to the same
                        // number.
                        AddPageConstructor(XTranWizardPageDefinitions[type.Name], cInfo);
                    }
                }
            }
        }

        public MeasurementParameters MeasurementParameters { get; set; }

        public string MeasurementName { get; set; }
        public string MeasurementType{ get; set; }

        private IMeasurementConfigControlVM measurementConfigControl = null;
        public virtual IMeasurementConfigControlVM MeasurementConfigControl 
        {
            get
            {
                // On each read with both set, the control is initialised again with the current
                // MeasurementParameters, so it reflects parameters changed after it was assigned.
                if ((measurementConfigControl!=null) && (this.MeasurementParameters!=null))
                {
                    measurementConfigControl.InitControl(this.MeasurementParameters);
                }
                return measurementConfigControl;
            }
            set
            {
                measurementConfigControl=value;
            }
        }

        public virtual IMeasurementViewControlVM MeasurementViewControl
        {
            get {return null;} // Measurements do not have to reimplement this property. There is a default implementation
        }

        public virtual IResultViewControlVM ResultViewControl
        {
            get { return null; } // Default is to have no Result view control
        }
    }
}
