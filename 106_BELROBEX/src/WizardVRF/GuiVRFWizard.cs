using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.VRFWizard;
using BELROBEX.NetworkConfigurator.VRF;
using DevExpress.Xpf.Core;
using BELROBEX.Gui.WizardVRF;
using BELROBEX.Gui.VRF;

namespace BELROBEX.WizardVRF
{
    /// <summary>
    /// GuiVRFWizard
    /// Represents the wizard used to create or modify a VRF instance.
    /// </summary>
    public class GuiVRFWizard : GuiWizard
    {
        #region Fields

        /// <summary>
        /// Must be at least the highest page number in the definition tables, which is six.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 6;
        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// The FEM and XTran categories show the same six pages in the same order; keep both tables
        /// matching when adding a page.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof (WizardInfoPageViewModel).Name, 1 },
            { typeof (WizardSelectNodePageViewModel).Name, 2 },
            { typeof (WizardConfigVRFPageViewModel).Name, 3 },
            { typeof (WizardVRFPropertiesPageViewModel).Name, 4 },
            { typeof (WizardSummaryPageViewModel).Name, 5 },
            { typeof (WizardRoutingLoadPageViewModel).Name, 6 }
        };

        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>
        {
            { typeof (WizardInfoPageViewModel).Name, 1 },
            { typeof (WizardSelectNodePageViewModel).Name, 2 },
            { typeof (WizardConfigVRFPageViewModel).Name, 3 },
            { typeof (WizardVRFPropertiesPageViewModel).Name, 4 },
            { typeof (WizardSummaryPageViewModel).Name, 5 },
            { typeof (WizardRoutingLoadPageViewModel).Name, 6 }
        };
        #endregion

        #region Constructor

        /// <summary>
        /// GuiVRFWizard Constructor
        /// </summary>
        /// <param name="owner"></param>
        public GuiVRFWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(VRFWizard).Name, Common.AddressType.NodeAddress,
                   typeof(Gui.VRF.VirtualRouter).Name, EnumWizardUsage.UsedInBothFemAndXtran, EnumWizardCategory.eDontCare)
        {
            // Replaces the Global usage passed to the base constructor.
            WizardUsage = EnumWizardUsage.UsedInXtran;

            // The name is built from the VirtualRouter type so that it lines up with the protocol
            // type given to the base constructor.
            WizardName = typeof (Gui.VRF.VirtualRouter).Name + "wizard";

            // Build a wizard data handler based on the base handler
            VrfDataHandler DataHandler = new VrfDataHandler();

            // Create the wizard data
            WizardData = DataHandler.CreateWizardDataForType(typeof(VRFWizard).Name);
            
            // Build-up the Wizardprogress panel
            LoadWizardPages(System.Reflection.Assembly.GetExecutingAssembly());

            // Look for layer3 constructor.
            foreach (var t in System.Reflection.Assembly.GetExecutingAssembly().GetTypes())
            {
                // The base type is compared by name, so a class renamed or derived two levels away
                // from PageLayer3VM is not found.
                if (t.BaseType != null && t.BaseType.Name.ToString() =="PageLayer3VM")
                {
                    // Needs a constructor taking (IElement, GuiWizard); if none matches,
                    // GetConstructor returns null and that null is stored.
                    var constructor = t.GetConstructor(new Type[] { typeof(IElement), typeof(GuiWizard) });
                    // When several types match, the last one found wins, and type order is not
                    // guaranteed.
                    Layer3Constructor = constructor;
                }
            }

            try
            {
                var ecnResourceDict = new ResourceDictionary();
                // Both wizards load the same resource dictionary, so page templates are shared.
                ecnResourceDict.Source = new Uri(string.Format("/{0};component/Wizard/RDVRFWizard.xaml", System.Reflection.Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                WizardXamlResourceDict = ecnResourceDict;
            }
            catch (Exception e)
            {
                // Failure is only written to the console; the wizard stays usable without its
                // styles.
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

            objectData = null;

            var methodResult = new MethodResult(MethodResult.OK);

            // Execute Wizard with given step in the FEM
            var dataHandler = new VrfDataHandler(typeof(VRFWizard).Name);
            // ElementAddress must point at an existing instance; a create flow has no current
            // configuration to read.
            dataHandler.CreatedVRFInstance = ElementAddress;
            dataHandler.WizardStep = VrfDataHandler.VrfWizardStep.retrieveCurrentConfiguration;
            WCFWizardData wizardV = Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);
            if (!methodResult.Success)
            {
                // If wizard step doesn't work do logging and return special value
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult + GuiTranslation.Translate(methodResult.ToString()));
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
            output = string.Empty;
            MethodResult methodResult = new MethodResult(MethodResult.OK);

            // Create a wizard datahandler
            var dataHandler = new VrfDataHandler(WizardData);
            dataHandler.WizardStep = stepToUse;
            // WizardData is sent as it stands; the handler built above is used only to read back
            // the reply.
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
                    DXMessageBox.Show(output, title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // Only the address check replaces WizardData, so the following pages see addresses
                // as the backend has checked them.
                if (stepToUse == VrfDataHandler.VrfWizardStep.CheckIpAddresses)
                {
                    dataHandler.LoadWizardData(wizardV);
                    // Protocols needing a module are listed one per line in a single warning; the
                    // step still counts as successful.
                    if (dataHandler.ProtocolsThatNeedWarning.Any())
                    {
                        string messageBoxTtile = GuiTranslation.Translate("TitleWizardInfoPage");
                        // The NCMethodResult is built only to get its translated ErrorText for the
                        // warning body.
                        DXMessageBox.Show(new NCMethodResult(NCErrorCode.vrfInterfaceIPModifyInterferesWithOtherProtocols, string.Join(Environment.NewLine, dataHandler.ProtocolsThatNeedWarning.Select(p => p.ToString()))).ErrorText, messageBoxTtile, MessageBoxButton.OK, MessageBoxImage.Warning);
                    }
                    // Set after the warning so the new data is in place whatever the user does
                    // with the message box.
                    WizardData = wizardV;
                }
                else
                {
                    // For every other step the reply is loaded into a temporary handler and
                    // WizardData stays unchanged.
                    dataHandler.LoadWizardData(wizardV);
                }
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
            // The instance address must be set before this call or the backend gets no target.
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
            // A successful reply replaces all wizard data, including edits not yet sent.
            return true;
        }
        #endregion

    } // End of class GuiVRFWizard 
} // End of namespace BELROBEX.WizardVRF
