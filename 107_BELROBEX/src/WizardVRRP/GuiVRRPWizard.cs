/*
 * Drives the VRRP wizard: it sets up the wizard data and pages and sends each step to the model
 * through Statics.ItsIModel.WizardStep. RetrieveData reads an existing element in two steps, first
 * the VRRP itself and then its detail list. DoValidStep runs one chosen step on the wizard's
 * current data and keeps the result only on success. LoadWizardPages finds the page view models in
 * this assembly, the page definition tables number them, and the resource dictionary is loaded
 * from the assembly's Wizard/RDVRRPWizard.xaml.
 */
using BELROBEX.Common;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using DevExpress.Xpf.Core;
using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Gui.WizardVRRP;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Windows;

namespace BELROBEX.WizardVRRP
{
    /// <summary>
    /// Class used for VRRP wizard
    /// </summary>
    public class GuiVRRPWizard : GuiWizard
    {
        /// <summary>
        /// Matches the five entries in each page definition table.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 5;
        private static readonly int FIRST_MODIFY_PAGE = 1;
        /// <summary>
        /// Maps page view model type names to page numbers 1 to 5; the XTran table holds the same
        /// mapping.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>()
    {
        {typeof(WizardInfoPageViewModel).Name, 1},
        {typeof(WizardSelectVrfsPageViewModel).Name, 2},
        {typeof(WizardCreateVrrpPageViewModel).Name, 3},
        {typeof(WizardSummaryPageViewModel).Name, 4},
        {typeof(WizardAclLoadPageViewModel).Name, 5}
    };

        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
    {
        {typeof(WizardInfoPageViewModel).Name, 1},
        {typeof(WizardSelectVrfsPageViewModel).Name, 2},
        {typeof(WizardCreateVrrpPageViewModel).Name, 3},
        {typeof(WizardSummaryPageViewModel).Name, 4},
        {typeof(WizardAclLoadPageViewModel).Name, 5}
    };

        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        /// <summary>
        /// Constructor of the class, it initializes the class and set all related parameters
        /// </summary>
        /// <param name="owner">The browser model object</param>
        public GuiVRRPWizard(Model owner) : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE, typeof(VRRPWizard).Name, AddressType.ProtocolAddress, typeof(NetworkConfigurator.VRRP.VRRP).Name)
        {
            // A fresh handler supplies empty wizard data for the VRRPWizard type.
            VRRPDataHandler wizardData = new VRRPDataHandler();
            WizardData = wizardData.CreateWizardDataForType(typeof(VRRPWizard).Name);
            this.WizardUsage = EnumWizardUsage.UsedInXtran;

            this.WizardName = typeof(VRRPWizard).Name;
            this.ProtocolType = typeof(Gui.VRRP.VRRP).Name;

            LoadWizardPages(Assembly.GetExecutingAssembly());

            try
            {
                //Inflating dictionary for this wizard
                ResourceDictionary dictResource = new ResourceDictionary();
                // The URI is built from the running assembly's name, so the dictionary must be
                // compiled into that assembly. If loading fails, the error is written to the
                // console and the dictionary is not assigned.
                dictResource.Source = new Uri(string.Format("/{0};component/Wizard/RDVRRPWizard.xaml", Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);
                this.WizardXamlResourceDict = dictResource;
            }
            catch (Exception e)
            {
                Console.WriteLine("Error loading resource dictionary" + e.Message);
            }
        }

        /// <summary>
        /// This method retrieves the data from the device
        /// </summary>
        /// <param name="objectData">[out] retrieved data, null if fails</param>
        /// <returns></returns>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            // Stays null if the first step fails. If only the second step fails, it still holds
            // the first step's data while false is returned.
            objectData = null;

            MethodResult result;
            var handler = new VRRPDataHandler(typeof(VRRPWizard).Name);
            // The handler is pointed at this element's address before the first step.
            handler.CreatedProtocol = this.ElementAddress;
            handler.WizardStep = VRRPWizardStep.RetrieveVRRP;

            //Retrieve VRRP
            var dataVrf = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));
                return false;
            }
            objectData = dataVrf;
            // The first result is loaded into the handler, so the detail-list step is sent with
            // handler.WizardData built from it.
            handler.LoadWizardData(dataVrf);

            handler.WizardStep = VRRPWizardStep.GetVRRPDetailsList;
            dataVrf = Statics.ItsIModel.WizardStep(handler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result.ToString() + GuiTranslation.Translate(result.ToString()));
                return false;
            }
            objectData = dataVrf;
            return true;
        }

        /// <summary>
        /// Executes the given wizard step on the current wizard data
        /// </summary>
        /// <param name="stepToUse"></param>
        /// <param name="output"></param>
        /// <param name="withMessagebox"></param>
        /// <returns></returns>
        public bool DoValidStep(VRRPWizardStep stepToUse, ref string output, bool withMessagebox = true)
        {
            output = string.Empty;
            var success = true;
            var result = new MethodResult(MethodResult.OK);

            VRRPDataHandler wizardData = new VRRPDataHandler(base.WizardData);
            // The step is stored as its integer value before the data is sent.
            wizardData.WizardData.WizardStep = (int)stepToUse;
            var dataVrrp = Statics.ItsIModel.WizardStep(base.WizardData, out result);
            if (!result.Success)
            {
                success = false;
                var title = GuiTranslation.Translate("TitleActionResultFailed");
                output = string.Empty;
                // Each error text is translated and the texts are joined with CRLF, e.g. two
                // errors give "A\r\nB" with no trailing break.
                foreach (var res in result.ErrorCodes)
                {
                    if (output.Length > 0)
                    {
                        output += "\r\n";
                    }
                    output += GuiTranslation.Translate(res.ErrorText);
                }

                // When withMessagebox is false, callers get the message only through output.
                if (withMessagebox)
                {
                    DXMessageBox.Show(output, title, MessageBoxButton.OK, MessageBoxImage.Error);
                }
            }
            else
            {
                // Only a successful step replaces the wizard data, so a failed step leaves the
                // previous data in place.
                base.WizardData = dataVrrp;
            }

            return success;
        }

        public override IWizardInfo GetWizardInfo()
        {
            return new GuiVRRPInfo();
        }
    }
}
