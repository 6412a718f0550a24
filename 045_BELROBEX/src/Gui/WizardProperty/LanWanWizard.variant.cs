/*
 * Registers a property wizard and the two page view models that edit and confirm one enumerated
 * setting per port. Every exchange with the model goes through ItsIModel.WizardStep. The caller
 * sets a step on a LanWanWizardDataHandler that wraps the wizard data, sends that data, and on
 * success stores the returned data back in ItsGuiWizard.WizardData. Because each successful step
 * replaces that object, both page view models rebuild their DataHandler whenever the wizard's data
 * no longer matches the one they wrap. The properties page fetches the port values once and lets
 * the user change them, and the confirm page lists only modified values and sends the final step.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Input;
using BELROBEX.GUIModel;
using BELROBEX.EvveLia;
using BELROBEX.GuiRD;
using static BELROBEX.GuiRD.GuiWizard;
using static BELROBEX.GuiRD.GuiTranslation;
using BELROBEX.NetworkConfigurator.LanWan;
using BELROBEX.Common;

namespace BELROBEX.Gui.WizardProperty
{
    // Named for its wizard: 057's and 079's RegisteredTypes stand in the same namespace of the one GUI library.
    public class LanWanRegisteredTypes : RegisteredTypesBase
    {
        #region Public Members

        /// <summary>
        /// Maps type names to types for the requested destination. NetworkConfiguratorWizard gets
        /// the core wizard type, GuiWizard gets GuiLanWanWizard, and any other destination gets an
        /// empty dictionary.
        /// </summary>
        public override Dictionary<String, Type> GetTypes(TypeDestination destination)
        {
            Dictionary<String, Type> types = new Dictionary<String, Type>();

            if (destination == TypeDestination.NetworkConfiguratorWizard)
            {
                types.Add(typeof(NetworkConfigurator.LanWan.LanWanWizard).Name, typeof(NetworkConfigurator.LanWan.LanWanWizard));
            }
            else if (destination == TypeDestination.GuiWizard)
            {
                types.Add(typeof(GuiLanWanWizard).Name, typeof(GuiLanWanWizard));
            }

            return types;
        }

        #endregion
    }

    #region Property-wizard
    #region Main

    public class GuiLanWanWizard : GuiPropertyWizard
    {
        #region Private static readonly Members

        /// <summary>
        /// Page order of the wizard, keyed by view-model type name. Values run from 1 for the base
        /// info page to 5 for the result page, so the properties page sits at 3 and the confirm
        /// page at 4.
        /// </summary>
        private static readonly Dictionary<String, Int32> xTranWizardPageDefinitions =
            new Dictionary<String, Int32>()
            {
                {
                    typeof(WizardPropertyBaseInfoPageViewModel).Name, 1
                },
                {
                    typeof(WizardPropertyBaseTypeSelectionViewModel).Name,
                    2
                },
                {
                    typeof(LanWanWizardPropertiesPageViewModel).Name, 3
                },
                {
                    typeof(LanWanWizardConfirmPageViewModel).Name, 4
                },
                {
                    typeof(WizardPropertyBaseResultPageViewModel).Name, 5
                }
            };

        #endregion

        #region Consructor

        public GuiLanWanWizard(GUIModel.Model owner)
            : base(owner)
        {
            // The wizard starts with the data of a fresh handler. The pages later replace it with
            // the data returned by each successful WizardStep call.
            LanWanWizardDataHandler dataHandeler = new LanWanWizardDataHandler();

            WizardData = dataHandeler.WizardData;

            // Settings
            WizardName = "LanWanWizard";
            ProtocolType = typeof(GuiLanWanWizard).Name;

            // Category
            WizardUsage = EnumWizardUsage.UsedInXtran;
            WizardCategory = EnumWizardCategory.eDontCare;

            // Load Pages
            LoadWizardPages(Assembly.GetExecutingAssembly());

            // Load Resource Dictionarie
            try
            {
                // The dictionary is addressed relative to this assembly's own name. Setting Source
                // loads it, so a failure lands in the catch, is only written to the console, and
                // leaves WizardXamlResourceDict unassigned here.
                ResourceDictionary resDict = new ResourceDictionary();
                resDict.Source =
                    new Uri(String.Format("/{0};component/Wizard/RDLanWanWizard.xaml",
                        Assembly.GetExecutingAssembly().GetName().Name), UriKind.Relative);

                WizardXamlResourceDict = resDict;
            }
            catch (Exception e)
            {
                Console.WriteLine(@"Error loading resource dictionary" + e.Message);
            }
        }

        #endregion

        public override Dictionary<String, Int32> XTranWizardPageDefinitions
        {
            get { return xTranWizardPageDefinitions; }
        }

        public override Dictionary<String, Int32> FemWizardPageDefinitions
        {
            // Returns a new empty dictionary on every call, so no pages are defined for this usage
            // and no caller can change a shared instance.
            get { return new Dictionary<string, int>(); }
        }

        #region Public Methods

        // request wizard
        public override bool RetrieveData(out WCFWizardData objectData)
        {
            // objectData stays null on every failure path.
            objectData = null;
            var methodResult = new MethodResult(MethodResult.OK);

            // A separate handler is built here, so the request always starts at RetrieveProperties
            // whatever step the wizard's own data holds.
            LanWanWizardDataHandler dataHandler = new LanWanWizardDataHandler();
            dataHandler.WizardStep = LanWanWizardDataHandler.LanWanWizardStep.RetrieveProperties; // always first page
            WCFWizardData retVal = GUIModel.Statics.ItsIModel.WizardStep(dataHandler.WizardData, out methodResult);

            if (!methodResult.Success)
            {
                // The failure is logged with the result text and its translation. Nothing is shown
                // to the user, and the caller only gets false.
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, methodResult.ToString() + Translate( methodResult.ToString() ));
                return false;
            }
            objectData = retVal;
            return true;
        }

        #endregion

        #region Public Methods

        // request wizard
        public override System.Collections.Generic.List<IElement> GetInvolvedElements(WCFWizardData objectData)
        {
            try
            {
                var result = new System.Collections.Generic.List<IElement>();
                // If objectData is not LanWanWizardData, the cast yields null and the handler
                // receives null. Any exception from that or from the loop below ends in the catch
                // and an empty list.
                var dataHandler = new LanWanWizardDataHandler(objectData as LanWanWizardData);

                foreach (var ap in dataHandler.LanWanProperties)
                {
                    var port = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(ap.Key);

                    if (port != null)
                    {
                        // A port counts as involved only when its current raw value translates to
                        // index 0 in the property's enumeration. For example, a value that
                        // translates to index 1 leaves the port out. Ports whose property is not
                        // found are skipped without a log entry, while unknown addresses are
                        // logged.
                        var pgui = port.GetProperty(ap.Value.TableName, ap.Value.RowIndex, ap.Value.PropertyName);
                        if (pgui != null)
                        {
                            // Check if the value is at index 0
                            if (pgui.GuiBaseContent.TranslateEnumValueToIndex((int)ap.Value.GetValue()) == 0)
                            {
                                result.Add(port);
                            }
                        }
                    }
                    else
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "GetInvolvedElements port not found: {0}", ap.Key);
                    }
                }
                
                return result;
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.GUI, TracingLevel.Error, "GetInvolvedElements error: {0}", ex.Message);
                return new System.Collections.Generic.List<IElement>();
            }
            
        }

        #endregion
    }

    #endregion

    #region Properties

    public class LanWanWizardPropertiesPageViewModel : WizardPropertyBasePropertiesViewModel
    {
        #region Private Members

        private LanWanPortRowTag lanWanRowSelected;
        private LanWanWizardDataHandler dataHandler = null;
        private ICommand setAllToLanCommand;
        private ICommand applyPortCommand;
        /// <summary>
        /// Port rows keyed by their element. Only the port branch of AddElementToTableX adds here,
        /// and SetAllToLan and ApplyPort look port rows up in it.
        /// </summary>
        private readonly Dictionary<IElement, LanWanPortRowTag> elementRowTag = new Dictionary<IElement, LanWanPortRowTag>();

        /// <summary>
        /// Node and card rows keyed by element, so that several ports under the same node or card
        /// share one row.
        /// </summary>
        private readonly Dictionary<IElement, LanWanPortRowTag> rowEntriesRowTag = new Dictionary<IElement, LanWanPortRowTag>();

        /// <summary>
        /// Set false by LoadPage when the wizard's ElementAddress matches a listed row;
        /// IsPreviousPageValid returns it.
        /// </summary>
        private Boolean isPreviousPageValid = true;

        #endregion

        #region Properties

        public LanWanWizardDataHandler DataHandler
        {
            get
            {
                // Rebuilt when there is no handler yet or when ItsGuiWizard.WizardData no longer
                // equals the data it wraps. That happens after every successful WizardStep,
                // because the returned data is stored in the wizard.
                if(dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData)
                {
                    dataHandler = new LanWanWizardDataHandler(ItsGuiWizard.WizardData as LanWanWizardData);
                }
                return dataHandler;
            }
        }
        
        /// <summary>
        /// Rows bound to the table in insertion order: a node row, then its parent's row, then the
        /// port rows beneath them.
        /// </summary>
        public ObservableCollection<LanWanPortRowTag> AllElements
        {
            get;
            set;
        }
        public ObservableCollection<LanWanPortRowTag> SelectionElementsSelection
        {
            get;
            set;
        }
        /// <summary>
        /// Row the user selected. ApplyPort acts on it only when it is a port row.
        /// </summary>
        public LanWanPortRowTag LanWanRowSelected
        {
            get { return lanWanRowSelected; }
            set { lanWanRowSelected = value; }
        }
       #endregion
        

        #region Construktor

        public LanWanWizardPropertiesPageViewModel(GuiWizard guiWizard) : base(guiWizard)
        {
            InitTables();
        }

        #endregion
        protected override void OnDispose()
        {
        }

        #region Init

        private void InitTables()
        {
            AllElements = new ObservableCollection<LanWanPortRowTag>();
            SelectionElementsSelection = new ObservableCollection<LanWanPortRowTag>();

            // Set the mouse wait cursor when Elements are added
            AllElements.CollectionChanged += (x, y) =>
            {
                // Runs on every add, remove or clear, including the Clear in FillTables. The wait
                // cursor therefore stays set until LoadPage resets it once filling is done.
                System.Windows.Input.Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            };
        }

        #endregion

        #region Base Members

        public override String DisplayName
        {
            get { return Translate("LanWanWizardPropertiesDisplayName", ModuleType.Wizard); }
        }

        public override void LoadPage()
        {
            // The table is filled only on the first load; later loads only clear the cursor. If
            // the wizard is not a GuiPropertyWizard, the page returns early without marking itself
            // loaded.
            if( !Loaded)
            {
                if (!(ItsGuiWizard is GuiPropertyWizard))
                {
                    return;
                }

                // Fill tables
                FillTables();

                Loaded = true;
                // Call base class 
                base.LoadPage();

                // Test whether the previous page is valid
                if (((GuiPropertyWizard)ItsGuiWizard).ElementAddress != null)
                {
                    // Check if element is found in table
                    foreach (var rowTag in AllElements)
                    {
                        // One matching row is enough to forbid going back. This block runs only on
                        // the first load, so the flag is not recomputed afterwards.
                        if (rowTag.ItsElement.ElementAddress.Equals(((GuiPropertyWizard)ItsGuiWizard).ElementAddress))
                        {
                            // When element is found, the previous page is not valid
                            isPreviousPageValid = false;
                        }
                    }
                }
            }
            
            // In any case (first load or reload): remove the wait cursor after page is completely loaded
            Mouse.OverrideCursor = null;
        }

        /// <summary>
        /// Next is allowed only when the handler reports at least one modified value. ApplyPort is
        /// this page's way of storing a changed value in the handler.
        /// </summary>
        public override Boolean IsValid()
        {
            // Check if some properties has been modified
            return DataHandler.GetModifiedPropertyValues().Count > 0;
        }

        /// <summary>
        /// The step back is fixed at 2 pages, independent of how this page was reached.
        /// </summary>
        public override Int32 GetPrevPageDiff()
        {
            // Always jump back to checkpage
            return 2;
        }

        /// <summary>
        /// Going back is refused when the wizard has disabled its previous button. Otherwise it is
        /// refused when LoadPage found the wizard's element among the listed rows.
        /// </summary>
        public override Boolean IsPreviousPageValid()
        {
            if (!ItsGuiWizard.PrevButtonEnabled)
            {
                return false;
            }
            return isPreviousPageValid;
        }
        #endregion

        #region Methods
        /// <summary>
        /// Adds one row for the element according to its address type. Nodes and cards get an empty
        /// LanWanPortData and are recorded in rowEntriesRowTag. Ports get their current value and
        /// are recorded in elementRowTag. Other address types add nothing, and a second call for
        /// the same element adds no second row. For ports, propertyData must be given, since its
        /// table name, row index and property name locate the property.
        /// </summary>
        public void AddElementToTableX(IElement element, IElement parentElement = null, bool portInLink = false, PropertyData propertyData = null)
        {

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.CardAddress:
                case AddressType.NodeAddress:
                    if (!rowEntriesRowTag.ContainsKey(element))
                    {
                        LanWanPortData portData = new LanWanPortData();
                        LanWanPortRowTag rowTag = new LanWanPortRowTag(element, parentElement, portData);
                        AllElements.Add(rowTag);
                        rowEntriesRowTag.Add(element, rowTag);
                    }
                    break;
                case AddressType.PortAddress:
                    var ipgui = element.GetProperty(propertyData.TableName, propertyData.RowIndex, propertyData.PropertyName);
                    if (ipgui != null)
                    {
                        // The row's index comes from translating the raw enum value through the
                        // property's GUI content, and the visible info values give its choices.
                        // The row also holds ApplyPortCommand, which this page runs on
                        // LanWanRowSelected.
                        var lanWanPortData = new LanWanPortData(
                            ipgui.GuiBaseContent.TranslateEnumValueToIndex((Int32)(propertyData.GetValue())),
                            portInLink,
                            ipgui.GuiBaseContent.VisibleInfoValues,
                            propertyData,
                            ApplyPortCommand);

                        // The row is built before the duplicate check, so a repeated call still
                        // reads the property but then discards the row.
                        var rowTag = new LanWanPortRowTag(element, parentElement, lanWanPortData);

                        // Don't add already added ports
                        if (!elementRowTag.ContainsKey(element))
                        {
                            AllElements.Add(rowTag);
                            elementRowTag.Add(element, rowTag);
                        }
                    }
                    break;
            }
        }

        // Fills the table from the wizard data
        private void FillTables()
        {
            // Request the properties
            var result = new MethodResult(MethodResult.OK);
            LanWanWizardDataHandler dataHandler = DataHandler;
            // The step is written straight into the wrapped WizardData, which is the same object
            // WizardStep sends on the next line.
            dataHandler.WizardData.WizardStep = 0;
            // call idc wizard
            var retVal = GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            // On failure, every error text is translated and joined with line breaks into one
            // message box, and the table keeps the rows it had.
            if (!result.Success)
            {
                // error if request failed
                var title = Translate(ItsGuiWizard.WizardName) + " " + Translate("TitleActionFailed") + " ";
                var errorText = String.Empty;
                foreach (var error in result.ErrorCodes)
                {
                    errorText += Translate(error.ErrorText) + Environment.NewLine;
                }
                DevExpress.Xpf.Core.DXMessageBox.Show(errorText, title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            // The returned data replaces the wizard's own. Reading DataHandler again then wraps
            // the new object, because it no longer equals the old one.
            ItsGuiWizard.WizardData = retVal;
            dataHandler = DataHandler;
            // create all element list
            AllElements.Clear();
            // Check if data exists (new wizard?)
            if (dataHandler.LanWanProperties != null && dataHandler.LanWanProperties.Count > 0 )
            {
                // create all element list
                foreach (var ap in dataHandler.LanWanProperties)
                {
                    // Each property key is a port address, and ports unknown to the model are
                    // logged and skipped. The three calls below add the node, then the port's
                    // parent with the node as its parent, then the port with its link flag and
                    // property data. Rows already present are skipped, so ports sharing a node or
                    // parent appear under one row each.
                    var port = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(ap.Key);
                    if (port == null)
                    {
                        Logging.Write(KnownTracer.GUI, TracingLevel.Error, "FillTables port not found: {0}", ap.Key);
                        continue;
                    }

                    // First add Swu
                    AddElementToTableX(port.GetNode());
                    // Then add device
                    AddElementToTableX(port.Parent, port.GetNode());

                    // Finally add port itself
                    AddElementToTableX(port, port.Parent, dataHandler.LinkPorts.Contains(ap.Key), ap.Value);

                }
            }
        }


        public ICommand SetAllToLanCommand
        {
            get
            {
                // Created once on first access and reused afterwards; the command parameter is
                // ignored.
                return setAllToLanCommand ?? (setAllToLanCommand = new GalaSoft.MvvmLight.Command.RelayCommand<Object>(x => SetAllToLan()));
            }
        }

        private void SetAllToLan()
        {
            // Send request to set non linked ports to Lan
            var result = new MethodResult(MethodResult.OK);
            // The step goes into the cached handler's data, which is the object sent on the next
            // line.
            DataHandler.WizardStep = LanWanWizardDataHandler.LanWanWizardStep.SetNonLinkedPortsToLan;
            var retVal = GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (!result.Success)
            {
                // error if request failed
                var title = Translate(ItsGuiWizard.WizardName) + " " + Translate("TitleActionFailed") + " ";
                var errorText = String.Empty;
                foreach (var error in result.ErrorCodes)
                {
                    errorText += Translate(error.ErrorText) + Environment.NewLine;
                }
                DevExpress.Xpf.Core.DXMessageBox.Show(errorText, title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }

            // After this assignment, DataHandler wraps the returned data, so the loop below reads
            // the model's new values.
            ItsGuiWizard.WizardData = retVal;
            // dataHandler is updated with data from IDCWizard
            // now update GUI values according to dataHandler values
            foreach (var ap in DataHandler.LanWanProperties)
            {
                foreach (var rowtag in AllElements)
                {
                    // Rows are matched by element address, and the model's raw value becomes a row
                    // index by subtracting 1. For example, a returned value of 2 sets index 1,
                    // while a row already at index 1 is left unchanged.
                    if (rowtag.ItsElement.ElementAddress.Equals(ap.Key) &&  // Process correct rowTag
                        elementRowTag[rowtag.ItsElement].LanWanPortData.PortLanWanEnabledIndex != ((Int32)ap.Value.GetValue() -1 )) // Is GUI Value different to modified value
                    {
                        elementRowTag[rowtag.ItsElement].LanWanPortData.PortLanWanEnabledIndex = ((Int32)ap.Value.GetValue()) -1 ;
                    }
                }
            }
        }

        public ICommand ApplyPortCommand
        {
            get
            {
                // Parameterless command created once; every port row built in AddElementToTableX
                // holds this same instance.
                return applyPortCommand ?? (applyPortCommand = new GalaSoft.MvvmLight.Command.RelayCommand(ApplyPort));
            }
        }

        private void ApplyPort()
        {
            // Only a selected port row is applied. With no selection, or with a node or card row
            // selected, nothing happens.
            if (LanWanRowSelected != null &&
                LanWanRowSelected.ItsElement.ElementAddress.AddressType == AddressType.PortAddress)
            {
                // Get property data from table
                var property = elementRowTag[LanWanRowSelected.ItsElement].LanWanPortData.PropData;
                var ipgui = LanWanRowSelected.ItsElement.GetProperty(property.TableName, property.RowIndex, property.PropertyName);

                var modifiedVal = elementRowTag[LanWanRowSelected.ItsElement].LanWanPortData.PortLanWanEnabledIndex;
                // The row's current index is passed as its decimal text, so index 1 becomes "1".
                // The resulting PropertyData is then stored in the handler under the port's
                // address.
                var newPropData = UpdateProperty(ipgui, modifiedVal.ToString());

                DataHandler.SetLanWanProperty(LanWanRowSelected.ItsElement.ElementAddress, newPropData);

            }
        }

        // Updates the property value and returns the property data
        private PropertyData UpdateProperty(IPropertyGui property, String value)
        {
            // get data to check
            PropertyData data;
            SetTo setTo;
            MethodResult status = MethodResult.OK;
            // setTo and status are discarded, and data is returned whatever the status says. Both
            // trailing arguments are passed as empty strings.
            property.GetEmImPropData(value, out data, out setTo, out status, "", "");
            return data;
        }
        #endregion
    }
    #endregion

    #region Confirm

    public class LanWanWizardConfirmPageViewModel : WizardPropertyBaseConfirmPageViewModel
    {
        #region Private Members

        /// <summary>
        /// Set only by NextPage: true after the Finish step succeeds and false after it fails.
        /// </summary>
        private Boolean success = false;
        private LanWanWizardDataHandler dataHandler = null;

        #endregion

        #region Properties

        public LanWanWizardDataHandler DataHandler
        {
            get
            {
                if (dataHandler == null || dataHandler.WizardData != ItsGuiWizard.WizardData )
                {
                    dataHandler = new LanWanWizardDataHandler(ItsGuiWizard.WizardData as LanWanWizardData );
                }
                return dataHandler;
            }
        }
        

        public ObservableCollection<LanWanPortRowTag> AllElements
        {
            get;
            set;
        }

        #endregion

        /// <summary>
        /// Unlike the properties page, node, card and port rows all share this one dictionary.
        /// FillTables clears it together with AllElements, so each load rebuilds the table from
        /// scratch.
        /// </summary>
        private readonly Dictionary<IElement, LanWanPortRowTag> rowEntriesRowTag = new Dictionary<IElement, LanWanPortRowTag>();
        /// <summary>
        /// False only after a failed Finish step; LoadPage sets it back to true.
        /// </summary>
        private Boolean pageValid = true;

        #region Construktor

        public LanWanWizardConfirmPageViewModel(GuiWizard guiWizard) : base(guiWizard)
        {
            AllElements = new ObservableCollection<LanWanPortRowTag>();
        }
        #endregion

        #region Overrides

        public override String DisplayName
        {
            get { return Translate("LanWanWizardConfirmDisplayName", ModuleType.Wizard); }
        }

        public override Boolean IsValid()
        {
            return pageValid;
        }

        public override Boolean IsSuccess()
        {
            return success;
        }

        public override void NextPage()
        {
            Mouse.OverrideCursor = System.Windows.Input.Cursors.Wait;
            var result = new MethodResult();
            // Finish is sent with the current wizard data, which holds the values modified on the
            // properties page.
            DataHandler.WizardStep = LanWanWizardDataHandler.LanWanWizardStep.Finish;
            var retVal = GUIModel.Statics.ItsIModel.WizardStep(ItsGuiWizard.WizardData, out result);
            if (!result.Success)
            {
                // The wait cursor is cleared before the message box, so the box is not shown under
                // a busy cursor.
                Mouse.OverrideCursor = null;
                // error if request failed
                var title = Translate(ItsGuiWizard.WizardName) + " " + Translate("TitleActionFailed") + " ";
                var errorText = String.Empty;
                foreach (var error in result.ErrorCodes)
                {
                    errorText += Translate(error.ErrorText) + Environment.NewLine;
                }
                DevExpress.Xpf.Core.DXMessageBox.Show(errorText, title, MessageBoxButton.OK, MessageBoxImage.Error);
                // Both flags turn false, so IsValid and IsSuccess report the failure, and the
                // wizard data stays as it was before the call.
                pageValid = false;
                success = false;
                return;
            }
            pageValid = true;
            success = true;
            ItsGuiWizard.WizardData = retVal;
            // Only after a successful step, SummaryImageArray is saved as a JPEG named "LANWAN".
            // It is saved using the local connection's database file and "Views".
            ImageHelpMethods.SaveJpgImage(SummaryImageArray, "LANWAN", DashBoardVM.GetLocalConnectionSettings().DatabaseFile, "Views");
        }

        public override void LoadPage()
        {
            // The table is rebuilt on every load so it shows the current modifications, while
            // base.LoadPage runs only on the first load.
            pageValid = true;
            // Fill tables
            FillTables();
            
            if (!Loaded)
            {
                Loaded = true;

                //Call base class
                base.LoadPage();
            }

            Mouse.OverrideCursor = null;
        }

        #endregion

        #region Methods

        // Fills the confirmation table
        private void FillTables()
        {
            // create all element list
            AllElements.Clear();
            rowEntriesRowTag.Clear();
            // Each modified entry holds a list of property data, and only its first item is shown.
            // Ports unknown to the model are logged and skipped, in the same node, parent and port
            // order as the properties page.
            foreach (var ap in DataHandler.GetModifiedPropertyValues())
            {
                var port = GUIModel.Statics.ItsIModel.ModelGetConfiguredElement<GUIModel.Port>(ap.Key);
                if (port == null)
                {
                    Logging.Write(KnownTracer.GUI, TracingLevel.Error, "FillTables port not found: {0}", ap.Key);
                    continue;
                }

                // First add Swu
                AddElementToTableX(port.GetNode());
                // Then add device
                AddElementToTableX(port.Parent, port.GetNode());

                // Finally add port itself
                AddElementToTableX(port, port.Parent, DataHandler.LinkPorts.Contains(ap.Key), ap.Value[0]);
            }
        }

        /// <summary>
        /// Follows the same row rules as the properties page, except that all rows share
        /// rowEntriesRowTag. Port rows also get no apply command, so nothing on this page can
        /// change a value.
        /// </summary>
        public void AddElementToTableX(IElement element, IElement parentElement = null, bool portInLink = false, PropertyData propertyData = null)
        {

            switch (element.ElementAddress.AddressType)
            {
                case AddressType.CardAddress:
                case AddressType.NodeAddress:
                    if (!rowEntriesRowTag.ContainsKey(element))
                    {
                        LanWanPortData portData = new LanWanPortData();
                        LanWanPortRowTag rowTag = new LanWanPortRowTag(element, parentElement, portData);
                        AllElements.Add(rowTag);
                        rowEntriesRowTag.Add(element, rowTag);
                    }
                    break;
                case AddressType.PortAddress:
                    var ipgui = element.GetProperty(propertyData.TableName, propertyData.RowIndex, propertyData.PropertyName);
                    if (ipgui != null)
                    {
                        var lanWanPortData = new LanWanPortData(
                            ipgui.GuiBaseContent.TranslateEnumValueToIndex((Int32)(propertyData.GetValue())),
                            portInLink,
                            ipgui.GuiBaseContent.VisibleInfoValues,
                            propertyData,
                            null);

                        var rowTag = new LanWanPortRowTag(element, parentElement, lanWanPortData);

                        // Don't add already added ports
                        if (!rowEntriesRowTag.ContainsKey(element))
                        {
                            AllElements.Add(rowTag);
                            rowEntriesRowTag.Add(element, rowTag);
                        }
                    }
                    break;
            }
        }

        
        

        #endregion
    #endregion
    }
    #endregion
}

// LanWanWizardData and LanWanValueDao (BELROBEX.NetworkConfigurator.LanWan): built in the core, in
// 045_BELROBEX/src/NetworkConfigurator/LanWan/LanWanWizardData.cs and LanWanValueDao.cs (the network configurator
// reads them too), which hold them (the wizard data as it stood here).
