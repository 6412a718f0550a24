/*
 * Drives the GUI side of a wizard for tunnel connections. It maps each of its twelve page view
 * models to a page number, loads the wizard pages from this assembly and loads a XAML resource
 * dictionary. Both constructors set the same tunnel address subtype and XTran usage; they differ
 * in the owner type and in whether initial wizard data is created. Steps run by sending the
 * current WizardData to the model's WizardStep call: RetrieveData asks for the Summary step of the
 * tunnel at ElementAddress, and DoValidStep runs a chosen step and reports translated errors. Each
 * successful call replaces WizardData, and later calls read that value.
 */
using BELROBEX.NetworkConfigurator;
using DevExpress.Utils;
using DevExpress.Xpf.Core;
using BELROBEX.Common;
using BELROBEX.Gui.WizardConnection;
using BELROBEX.GUIModel;
using BELROBEX.GuiRD;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.ServiceWizard;
using BELROBEX.NetworkConfigurator.ServiceWizard.DAO;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Windows;
using static BELROBEX.GUIModel.Statics;

namespace BELROBEX.WizardConnection
{
    /// <summary>
    /// GUI Wizard for the creation of pw tunnels
    /// </summary>
    public class GuiConnectionWizard : GuiWizard
    {
        /// <summary>
        /// Equals the number of entries in the XTran page map below, whose page numbers run from 1
        /// to 12.
        /// </summary>
        private static readonly int NUMBER_OF_PAGES = 12;

        private static readonly int FIRST_MODIFY_PAGE = 1;

        /// <summary>
        /// Stays empty, so no page type is registered through FemWizardPageDefinitions.
        /// </summary>
        private static readonly Dictionary<string, int> femWizardPageDefinitions = new Dictionary<string, int>();

        /// <summary>
        /// Maps each page view model to its position in the wizard, from the info page at 1 to the
        /// connection load page at 12. The keys are short type names from typeof(...).Name, not
        /// full names.
        /// </summary>
        private static readonly Dictionary<string, int> xTranWizardPageDefinitions = new Dictionary<string, int>()
        {
            {typeof (WizardInfoPageViewModel).Name, 1},
            {typeof (WizardTopologyTypeSelectionViewModel).Name, 2},
            {typeof (WizardRingSelectionViewModel).Name, 3},
            {typeof (WizardNodeSelectionViewModel).Name, 4},
            {typeof (WizardLinkSelectionViewModel).Name, 5},
            {typeof (WizardLinkProtectionSelectViewModel).Name, 6},
            {typeof (WizardQosViewModel).Name, 7},
            {typeof (WizardProtectionParametersSelectViewModel).Name, 8},
            {typeof (WizardProtectionSelectViewModel).Name, 9},
            {typeof (WizardMPLSLabelSelectionViewModel).Name, 10},
            {typeof (WizardSummaryPageViewModel).Name, 11},
            {typeof (WizardConnectionLoadPageViewModel).Name, 12},
        };

        /// <summary>
        /// Both page maps are static, so every instance of this wizard hands out the same
        /// dictionary objects.
        /// </summary>
        public override Dictionary<string, int> FemWizardPageDefinitions
        {
            get { return femWizardPageDefinitions; }
        }

        public override Dictionary<string, int> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        /// <summary>
        /// Constructor for server GUI
        /// </summary>
        public GuiConnectionWizard(Model owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE,
                typeof(ConnectionWizard).Name,
                AddressType.ExternalLanAddress, typeof(GUIModel.XtranConnection).Name,
                EnumWizardUsage.UsedInFEM,
                EnumWizardCategory.eDontCare)
        {
            // These are set after the base constructor has run, and they fix this wizard to TUNNEL
            // addresses and XTran usage.
            this.AddressSubtype = AddressSubtypes.TUNNEL;
            this.WizardUsage = EnumWizardUsage.UsedInXtran;
            this.WizardCategory = EnumWizardCategory.eDontCare;

            // Only this server constructor creates initial wizard data, built from the
            // ConnectionWizard type name; the RD constructor creates none.
            var dataHandler = new ConnectionWizardDataHandler();
            this.WizardData = dataHandler.CreateWizardDataForType(typeof(ConnectionWizard).Name);

            //Load pages
            LoadWizardPages(Assembly.GetExecutingAssembly());

            // Load NodesInGraph list with wizard filter
            NodesInGraph = new List<IElement>();
            DrawAutomaticAllNodes = true;

            // Load xaml resource dictionary
            try
            {
                // The relative URI takes the form /<assembly
                // name>;component/Wizard/RDConnectionWizard.xaml, so the XAML must be built into
                // this same assembly.
                var wizardDictionary = new ResourceDictionary();
                wizardDictionary.Source = new Uri(string.Format("/{0};component/Wizard/RDConnectionWizard.xaml",
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Name),
                    UriKind.Relative);
                // Reached only when setting Source succeeded; otherwise the exception text goes to
                // the console and WizardXamlResourceDict is not assigned here.
                this.WizardXamlResourceDict = wizardDictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }
        }

        /// <summary>
        /// Constructor for RD GUI
        /// </summary>
        public GuiConnectionWizard(IModel owner)
            : base(NUMBER_OF_PAGES, FIRST_MODIFY_PAGE,
                typeof(ConnectionWizard).Name,
                AddressType.ExternalLanAddress, typeof(GUIModel.XtranConnection).Name,
                EnumWizardUsage.UsedInFEM,
                EnumWizardCategory.eDontCare)
        {
            this.AddressSubtype = AddressSubtypes.TUNNEL;
            this.WizardUsage = EnumWizardUsage.UsedInXtran;
            this.WizardCategory = EnumWizardCategory.eDontCare;

            //Load pages
            LoadWizardPages(Assembly.GetExecutingAssembly());

            // Load NodesInGraph list with wizard filter
            NodesInGraph = new List<IElement>();
            DrawAutomaticAllNodes = true;

            // Load xaml resource dictionary
            try
            {
                var wizardDictionary = new ResourceDictionary();
                wizardDictionary.Source = new Uri(string.Format("/{0};component/Wizard/RDConnectionWizard.xaml",
                    System.Reflection.Assembly.GetExecutingAssembly().GetName().Name),
                    UriKind.Relative);
                this.WizardXamlResourceDict = wizardDictionary;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error loading resource dictionary" + ex.Message);
            }

        }

        /// <summary>
        /// Asks the model for the Summary step of the tunnel at ElementAddress and, on success,
        /// stores the answer as WizardData. On failure it logs the result with its translated text
        /// and returns false, with objectData left as whatever WizardStep put out.
        /// </summary>
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            MethodResult result = MethodResult.OK;
            var dataHandler = new ConnectionWizardDataHandler();
            dataHandler.XTRANConnection = this.ElementAddress;

            dataHandler.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.Summary;
            objectData = ItsIModel.WizardStep(dataHandler.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, result + GuiTranslation.Translate(result.ToString()));
                return false;
            }
            this.WizardData = objectData;
            return true;
        }

        /// <summary>
        /// Makes the same Summary request as the other overload, but on success wraps the answer in
        /// a new ConnectionWizardDataHandler; dataHandler stays null whenever false is returned.
        /// </summary>
        public override bool RetrieveData(out WizardDataHandler dataHandler)
        {
            dataHandler = null;
            MethodResult result = MethodResult.OK;
            var dataHandlerInternal = new ConnectionWizardDataHandler();
            dataHandlerInternal.XTRANConnection = this.ElementAddress;

            dataHandlerInternal.ConnectionWizardStepSelection = ConnectionWizardDataHandler.ConnectionWizardStep.Summary;
            WCFWizardData objectData = ItsIModel.WizardStep(dataHandlerInternal.WizardData, out result);
            if (!result.Success)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error,
                    result + GuiTranslation.Translate(result.ToString()));
                return false;
            }
            this.WizardData = objectData;

            // If the model returns data that is not a ConnectionWizardData, the as cast passes
            // null into the handler.
            dataHandler = new ConnectionWizardDataHandler(objectData as ConnectionWizardData);
            return true;
        }

        /// <summary>
        /// Resolves each address in the data's SelectedNodes to a configured node. Addresses the
        /// model cannot resolve are dropped, so the list may be shorter than the selection; it
        /// keeps the selection's order.
        /// </summary>
        public override List<IElement> GetInvolvedElements(WCFWizardData objectData)
        {
            List<IElement> toReturn = new List<IElement>();
            var dataHandler = new ConnectionWizardDataHandler(objectData as ConnectionWizardData);
            foreach (Address addExt in dataHandler.SelectedNodes)
            {
                IElement element = ItsIModel.ModelGetConfiguredElement<ConfiguredNode>(addExt);
                if (element != null)
                {
                    toReturn.Add(element);
                }
            }
            return toReturn;
        }

        /// <summary>
        /// Runs the Summary retrieval and reads the XTRAN connection info from the returned data;
        /// returns null when retrieval fails.
        /// </summary>
        public override ConnectionInfo GetConnectionInfo()
        {
            WCFWizardData data = null;
            if (RetrieveData(out data))
            {
                return new ConnectionWizardDataHandler(data as ConnectionWizardData).XTRANConnectionInfo;
            }
            return null;
        }

        /// <summary>
        /// Returns the path to the picture to display.
        /// As an implementation it does not get it from the server but uses the internal picture.
        /// </summary>
        /// <returns>the path to the picture</returns>
        public override string RetrieveInfoPicture()
        {
            //does not get info picture from server, uses its own picture
            Assembly asm = Assembly.GetExecutingAssembly();
            return string.Format("pack://application:,,,/{0};Component/Wizard/Pictures/Info.png", asm.GetName().Name);
        }

        /// <summary>
        /// Fills the attributes of the IWizardInfo interface
        /// </summary>
        /// <returns>the filled IWizardInfo</returns>
        public override BELROBEX.GuiRD.IWizardInfo GetWizardInfo()
        {
            // A fresh GuiConnectionInfo is returned on each call.
            return new GuiConnectionInfo();
        }

        /// <summary>
        /// Is Called when WizardControl.Step(type, true) is used.
        /// </summary>
        /// <param name="stepToUse">The step to be processed.</param>
        /// <param name="output">Outputstring for the failure messages.</param>
        /// <param name="withMessagebox">use a Messagebox, default is true</param>
        public bool DoValidStep(ConnectionWizardDataHandler.ConnectionWizardStep stepToUse, ref string output, bool withMessagebox = true)
        {
            // output is cleared first, so on success the caller gets an empty string.
            output = string.Empty;

            bool toReturn;
            MethodResult mr = new MethodResult(MethodResult.OK);
            // Writes the numeric value of the step into the WizardStep of the data exposed by a
            // handler built over the current WizardData. The handler itself is not kept, and
            // this.WizardData is what is then sent to the model.
            new ConnectionWizardDataHandler(this.WizardData as ConnectionWizardData).WizardData.WizardStep =
                (int)stepToUse;
            var data = ItsIModel.WizardStep(this.WizardData, out mr);
            if (!mr.Success)
            {
                toReturn = false;
                var caption = GuiTranslation.Translate("TitleActionResultFailed");
                output = string.Empty;
                // Each error code becomes one translated line, and the lines are joined with CRLF.
                foreach (var errorCode in mr.ErrorCodes)
                {
                    if (output.Length > 0)
                    {
                        output += "\r\n";
                    }
                    output += GuiTranslation.Translate(errorCode.ErrorText);
                }
                // Long messages are cut to the first 20 lines plus a final "..." line; for
                // example, 25 errors give 20 lines and "...". A translated text that itself
                // contains CRLF counts as several lines here.
                var stringList = Regex.Split(output, "\r\n");
                if (stringList.Length > 20)
                {
                    output = stringList.Take(20).ToSeparatedString(Environment.NewLine) + "\r\n...";
                }
                // With a message box the text is shown and then cleared, so the caller receives
                // the error text only when withMessagebox is false.
                if (withMessagebox)
                {
                    DXMessageBox.Show(output, caption,
                        MessageBoxButton.OK,
                        MessageBoxImage.Error);
                    output = string.Empty;
                }
            }
            else
            {
                // On success the model's answer replaces WizardData, so the next call of this
                // method starts from it.
                this.WizardData = data;
                toReturn = true;
            }
            return toReturn;
        }

        public bool NrNodesInGraphChanged
        {
            get;
            set;
        }

        /// <summary>
        /// Nodes to display in the Graph
        /// </summary>
        public List<IElement> NodesInGraph
        {
            get;
            set;
        }

        /// <summary>
        /// Indicator, if all nodes shall be drawn at first
        /// </summary>
        public bool DrawAutomaticAllNodes
        {
            get;
            set;
        }

        public bool ProtectionOnOff
        {
            get;
            set;
        }
    }
}
