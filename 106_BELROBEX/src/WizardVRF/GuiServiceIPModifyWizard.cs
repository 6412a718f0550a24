namespace BELROBEX.WizardVRF
{
    using System;
    using System.Collections.Generic;

    using Common;
    using GUIModel;
    using GuiRD;
    using NetworkConfigurator.VRFWizard;
    using NetworkConfigurator.VRF;
    using DevExpress.Xpf.Core;
    using System.Windows;
    using BELROBEX.Gui.WizardVRF;
    using System.Reflection;
    /// <summary>
    /// GuiServiceIPModifyWizard
    /// Represents the wizard used to modify the service IP of a VRF instance.
    /// </summary>
    public class GuiServiceIPModifyWizard : GuiWizard
    {
        #region Fields

        /// <summary>
        /// Page numbers in the page definition tables stay within this count; the service address
        /// wizard registers only two pages even though the count allows five.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 5;
        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// Left empty, so the service address wizard has no pages in the FEM category; it is
        /// created under the XTran category.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();

        /// <summary>
        /// Maps page view model type names to their position in the wizard; the modify page opens
        /// first, matching FIRST_MODIFY_PAGE.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof (WizardModifyServiceIPViewModel).Name, 1 },
            { typeof (WizardRoutingLoadPageViewModel).Name, 2 }
        };
        #endregion
        #region Constructor
        /// <summary>
        /// GuiServiceIPModifyWizard Constructor
        /// </summary>
        /// <param name="owner"></param>
        public GuiServiceIPModifyWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, "GuiServiceIPModifyWizard", Common.AddressType.ProtocolAddress, null, EnumWizardUsage.UsedInBothFemAndXtran, EnumWizardCategory.eDontCare)
        {
            // Overrides the Global usage passed to the base constructor, so this wizard always
            // starts in modify mode.
            WizardUsage = EnumWizardUsage.UsedInXtran;
            // The data is built for the VRF wizard type, so the backend treats this as a step of
            // the VRF wizard.
            WizardData = new VrfDataHandler().CreateWizardDataForType(VRFWizard.WizardType);
            LoadWizardPages(System.Reflection.Assembly.GetExecutingAssembly());

            try
            {
                var ecnResourceDict = new ResourceDictionary();
                // The pack URI is built from the running assembly's name, so the dictionary still
                // resolves if the assembly is renamed.
                ecnResourceDict.Source = new Uri(string.Format("/{0};component/Wizard/RDVRFWizard.xaml", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = ecnResourceDict;
            }
            catch (Exception e)
            {
                // A failed load is only written to the console, so the wizard opens without its
                // XAML resources.
                Console.WriteLine("Error loading resource dictionary" + e.Message);
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Femtowizardpages
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }
        /// <summary>
        /// Xtran Wizardpages
        /// </summary>
        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Retrieve FEM data
        /// </summary>
        /// <param name="objectData"></param>
        /// <returns></returns>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            // Null on failure, so callers must check the return value before using the data.
            objectData = null;

            var methodResult = new MethodResult(MethodResult.OK);

            // Execute Wizard with given step in the FEM
            var dataHandler = new VrfDataHandler(typeof(VRFWizard).Name);
            // The instance being modified is identified only by the wizard's ElementAddress, which
            // the caller must set before this runs.
            dataHandler.CreatedVRFInstance = ElementAddress;
            dataHandler.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;
            WCFWizardData wizardV = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                // If wizard step doesn't work do logging and return special value
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult + GuiTranslation.Translate(methodResult.ToString()));
                // Failure is logged rather than shown; the caller decides what the user sees.
                return false;
            }

            objectData = wizardV;

            // Wizard progressed with given step.
            return true;
        }

        ///<summary>
        ///Execute a wizard step. This is used in the create wizard step.
        ///</summary>
        public bool DoValidStep(VrfDataHandler.VrfWizardStep stepToUse, ref string output, bool withMessagebox = true)
        {
            // Cleared first so a successful step always returns an empty message.
            output = string.Empty;
            MethodResult methodResult = new MethodResult(MethodResult.OK);

            // Create a wizard datahandler
            var dataHandler = new VrfDataHandler(WizardData);
            dataHandler.WizardStep = stepToUse;
            // The step is sent with WizardData itself, not with the handler's data, so the
            // handler's step setting reaches the backend only if the handler shares that object.
            WCFWizardData wizardV = Statics.ItsIModel.WizardStep(WizardData, out methodResult);

            // Determine outcome of wizard step
            bool ret;
            if (methodResult.Success == false)
            {
                ret = false;

                // Retrieve outcome title
                string title = GuiTranslation.Translate("TitleActionResultFailed");

                // Copy all errorcodes to the message string
                output = string.Empty;
                // Every error text is joined on its own line, for example two codes give "A\r\nB".
                foreach (ErrorCode errorCode in methodResult.ErrorCodes)
                {
                    if (output.Length > 0)
                    {
                        output += "\r\n";
                    }
                    
                    // Translate error code to current language
                    output += GuiTranslation.Translate(errorCode.ErrorText);
                }

                // Show to user
                if (withMessagebox)
                {
                    // Callers that pass withMessagebox false get the same text through output and
                    // show it themselves.
                    DXMessageBox.Show(output, title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // On success WizardData is not replaced here, unlike in RetrieveLayer3Data.
                dataHandler.LoadWizardData(wizardV);
                ret = true;
            }
            return ret;
        }

        /// <summary>
        /// Determine wizard name and description
        /// </summary>
        /// <returns></returns>
        public override IWizardInfo GetWizardInfo()
        {
            return new GuiVRFInfo();
        }

        /// <summary>
        /// Retrieve Layer3 data
        /// </summary>
        /// <returns></returns>
        public override bool RetrieveLayer3Data()
        {
            // Init methodResult
            var methodResult = new MethodResult(MethodResult.OK);

            // Execute Wizard with given step in the FEM
            var dataHandler = new VrfDataHandler(typeof(VRFWizard).Name);
            // The layer 3 view is read for the instance at ElementAddress, not for the data
            // already held in WizardData.
            dataHandler.CreatedVRFInstance = ElementAddress;
            dataHandler.WizardStep = VrfDataHandler.VrfWizardStep.GetL3View;

            // Retrieve latest wizard data
            WCFWizardData wizardV = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                // If wizard step doesn't work do logging and return special value
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult + GuiTranslation.Translate(methodResult.ToString()));
                return false;
            }

            // Wizard progressed with given step.
            WizardData = wizardV;
            // Only a successful reply replaces WizardData; on failure the previous data is kept.
            return true;
        }
        #endregion

    }
}
