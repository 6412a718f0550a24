/*
 * Backs a tool that sends CLI commands to XTran nodes and their CLI-capable cards and shows the
 * replies. It keeps a table of XTran-family element rows. The table is built from the model at
 * construction and on model load, and kept current through model callbacks that are moved onto the
 * dispatcher thread. Picking a row sets the element, which selects a command file (cli.xml for
 * configured nodes, the card's own file for CLI-capable switch cards), rebuilds the category,
 * command and history combo boxes and derives an output file path. Executing a command copies the
 * parameter inputs into it, composes the line, records it in the history and sends it through the
 * element manager's WCF client. The reply goes to the output and, when saving is on, is appended
 * to the file.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Input;
using GalaSoft.MvvmLight.Command;
using BELROBEX.Common;
using BELROBEX.GuiRD;
using BELROBEX.GUIModel;
using System.Windows;
using System.Threading;
using System.Windows.Threading;

namespace BELROBEX.EvveLia {

    /// <summary>
    /// The constructor subscribes to the model and attaches handlers to the static ModelLoaded and
    /// ServersStopped events. OnDispose detaches those two handlers before the base disposal runs.
    /// </summary>
    public class CLINodeInfoToolViewModel : AdvancedToolViewModel, IViewModelUpdate {

        #region Helper Methods and Attributes

        #region -------------- Element Management

        /// <summary>
        /// Maps each listed element to its row, so an element is added at most once and its row can
        /// be found again for renaming or removal. TableAddElement and TableRemoveElement keep it
        /// in step with AllElements.
        /// </summary>
        private readonly Dictionary<IElement, OverviewNodeRowTag> equipmentRowTag = new Dictionary<IElement, OverviewNodeRowTag>();

        /// <summary>
        /// Rows shown in the element table, one per XTran-family element held in equipmentRowTag.
        /// </summary>
        public ObservableCollection<OverviewNodeRowTag> AllElements {
            get; private set;
        }

        /// <summary>
        /// Cleared together with AllElements when the servers stop; nothing in this class adds to
        /// it.
        /// </summary>
        public ObservableCollection<OverviewNodeRowTag> AllElementsSelection {
            get; set;
        }

        private OverviewNodeRowTag nodeFollowMe;
        /// <summary>
        /// Selecting a row forwards its element to ItsElement, which loads the matching command
        /// file and output path; a null row sets ItsElement to null.
        /// </summary>
        public OverviewNodeRowTag NodeFollowMe {
            get {
                return this.nodeFollowMe;
            }
            set {
                this.nodeFollowMe = value;
                if (this.nodeFollowMe != null) {
                    ItsElement = nodeFollowMe.ItsElement;
                } else {
                    ItsElement = null;
                }
            }
        }

        /// <summary>
        /// True only while the chosen command has at least one parameter. It is reset to false each
        /// time a command is picked, and changes are announced through explicit OnPropertyChanged
        /// calls because the auto-property does not notify.
        /// </summary>
        public bool ParamEnabled { get; private set; }

        /// <summary>
        /// Untranslated category name, taken from the command file by combo index. It stays empty
        /// until a category is chosen, which keeps CanExecCmd false.
        /// </summary>
        private string selectedCategory = string.Empty;

        /// <summary>
        /// Description of the chosen command. It is cleared when the category changes, so a command
        /// from the previous category cannot be executed.
        /// </summary>
        private string selectedCommand = string.Empty;

        /// <summary>
        /// Path used for appended output, set through ItsElement; while it is empty the file
        /// writers return without writing.
        /// </summary>
        private string saveFile = string.Empty;

        /// <summary>
        /// Maps the history label "category: command" to the composed command line. When the same
        /// pair runs again, the first stored line is kept. The map is emptied when the command file
        /// is switched or the servers stop.
        /// </summary>
        private readonly Dictionary<string, string> historyDict = new Dictionary<string, string>();

        public override string Name {
            get {
                return GuiTranslation.Translate("AVNodeInfoToolName", ModuleType.MainApp);
            }
        }

        public override string Description {
            get {
                return GuiTranslation.Translate("AVNodeInfoDescription", ModuleType.MainApp);
            }
        }

        #endregion -------------- Element Management

        #region -------------- Variables for binding

        /// <summary>
        /// Command file used for configured nodes, and at construction before any element has been
        /// chosen.
        /// </summary>
        private const string CLIFILE = "cli.xml";

        /// <summary>
        /// receive update events depending on element deserialization
        /// </summary>
        /// <param name="element">the UI element which has received an update</param>
        public void ElementUpdated(IElement element) {
            // Model callbacks can arrive on other threads while the rows are bound to the UI, so
            // the update is queued asynchronously to the dispatcher. The element's parent is
            // passed as the first argument.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread) {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (UpdateElementDelegate)UpdateElement, element.Parent, element);
            } else {
                UpdateElement(element.Parent, element);
            }
        }

        /// <summary>
        /// The two-argument overload does the work; this one-argument form is marshalled to the UI
        /// thread the same way as ElementUpdated.
        /// </summary>
        public void ElementNameChanged(IElement element) {
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread) {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (ElementNameChangedDelegate)ElementNameChanged, element.Parent, element);
            } else {
                ElementNameChanged(element.Parent, element);
            }
        }

        /// <summary>
        /// Parsed command file. Null means it is not loaded yet or failed to parse, and CmdFile
        /// tries again on its next access.
        /// </summary>
        private BELROBEX.Common.CliCommandFile cmdFile;
        /// <summary>
        /// File name that CmdFile parses. SwitchCommandFile chooses it from the selected element
        /// and keeps the previous name when the element is neither a node nor a CLI-capable switch
        /// card.
        /// </summary>
        private string currentCliCmdFile = string.Empty;

        public BELROBEX.Common.CliCommandFile CmdFile {
            get {
                // Loads lazily. A parse error is reported to the output and leaves cmdFile null,
                // so the caller receives null and the next read parses again.
                if (cmdFile == null) {
                    try {
                        cmdFile = BELROBEX.Common.CliCommandFile.DeserializeFromXml(currentCliCmdFile);
                    }
                    catch (Exception exc) {
                        AddOutputMessage("Error in parsing CLI file:" + Environment.NewLine + exc.Message);
                    }
                }
                return cmdFile;
            }
        }

        public string CLI_CategoriesLabel {
            get {
                return GuiTranslation.Translate("CLI_CategoriesLabel");
            }
        }
        public string CLI_RepeatCommandLabel {
            get {
                return GuiTranslation.Translate("CLI_RepeatCommandLabel");
            }
        }

        /// <summary>
        /// get the TranslationString CLSaveToFileLabel used for the GUI
        /// </summary>
        public string CLISaveToFileLabel {
            // Returns the same translation key as CLI_SaveToFileLabel.
            get {
                return GuiTranslation.Translate("CLI_SaveToFileLabel");
            }
        }

        public string CLI_SaveToFileLabel {
            get {
                return GuiTranslation.Translate("CLI_SaveToFileLabel");
            }
        }

        public string CLI_ExecuteContentLabel {
            get {
                return GuiTranslation.Translate("CLI_ExecuteContentLabel");
            }
        }
        public string CLI_CommandsLabel {
            get {
                return GuiTranslation.Translate("CLI_CommandsLabel");
            }
        }
        public string CLI_paramsLabel {
            get {
                return GuiTranslation.Translate("CLI_paramsLabel");
            }
        }
        public string CLI_HistoryLabel {
            get {
                return GuiTranslation.Translate("CLI_HistoryLabel");
            }
        }
        public ComboBoxControlViewModel CLI_Categories {
            get; private set;
        }

        public ComboBoxControlViewModel CLI_History {
            get; set;
        }

        public ComboBoxControlViewModel CLI_Commands {
            get; private set;
        }

        /// <summary>
        /// Holds one input per parameter of the chosen command. It is rebuilt on each category or
        /// command choice and read by ExecCmd and CanExecCmd.
        /// </summary>
        public ContentExpanderControlViewModel CliParams { get; }

        private bool saveToFile;

        /// <summary>
        /// get or set the commands output to file
        /// </summary>
        public bool SaveToFile {
            get { return this.saveToFile; }
            set {
                // Setting the current value again produces no output message.
                if (this.SaveToFile == value) {
                    return;
                }
                this.saveToFile = value;
                if (this.SaveToFile) {
                    this.AddOutputMessage(GuiTranslation.Translate("CLI_savetofileEnabledLabel") + " " + SaveFile);
                } else {
                    this.AddOutputMessage(GuiTranslation.Translate("CLI_savetofileDisabledLabel"));
                }
            }
        }

        public string SaveFile {
            get { return this.saveFile; }
            // Reports the save state every time the path changes, naming the path when saving is
            // on.
            private set {
                this.saveFile = value;
                if (this.SaveToFile) {
                    this.AddOutputMessage(GuiTranslation.Translate("CLI_savetofileEnabledLabel") + " " + this.saveFile);
                } else {
                    this.AddOutputMessage(GuiTranslation.Translate("CLI_savetofileDisabledLabel"));
                }
            }
        }

        private IElement element;
        public IElement ItsElement {
            get { return this.element; }
            private set {
                this.element = value;

                // Setting null only clears the field; the previous save path, command file, combo
                // boxes and history stay as they were.
                if (ItsElement != null) {
                    // Setting SelectedElement switches the command file first; the save path is
                    // derived afterwards, and its setter reports the new path.
                    SelectedElement = element.ElementAddress.ToString();
                    // The path is relative to the process working directory. The folder is created
                    // if missing, because creating a file in a missing directory throws.
                    var outputPath = @"..\Logging\System Logging\Node Info\";
                    if (!System.IO.Directory.Exists(outputPath)) {
                        System.IO.Directory.CreateDirectory(outputPath);
                    }
                    Address element_addr = element.ElementAddress;
                    // The file name is built from node id and element name. For example, node id
                    // 12 and name Card3 give ..\Logging\System Logging\Node Info\CLI_12-Card3.txt.
                    SaveFile = outputPath + @"CLI_" +
                element_addr.NodeAddress.Id.ToString() + "-" +
                element_addr.Name + @".txt";
                }
            }
        }

        private string selectedElement;
        public string SelectedElement {
            get {
                return this.selectedElement;
            }
            set {
                this.selectedElement = value;
                // The message names the command file that will be used: cli.xml for nodes, or the
                // card's CliFile for CLI-capable switch cards. Other elements get no message.
                if (ItsElement is ConfiguredNode) {
                    AddOutputMessage(GuiTranslation.Translate("AVSelectedDeviceOutput", ModuleType.MainApp) + " " + selectedElement + ", using cli.xml as input");
                } else if (ItsElement is ISwitchCard && (ItsElement as ISwitchCard).HasCliInterface) {
                    AddOutputMessage(GuiTranslation.Translate("AVSelectedDeviceOutput", ModuleType.MainApp) + " " + selectedElement + ", using " + (ItsElement as ISwitchCard).CliFile + " as input");
                }
                // Reloads the command file and rebuilds the combo boxes before the view is
                // notified of the new selection.
                SwitchCommandFile();
                OnPropertyChanged("SelectedElement");
            }
        }

        #endregion -------------- Variables for binding

        /// <summary>
        /// constructor of the CLINodeInfoToolViewModel
        /// </summary>

        public CLINodeInfoToolViewModel() {

            CliParams = new ContentExpanderControlViewModel(true);

            AllElements = new ObservableCollection<OverviewNodeRowTag>();
            AllElementsSelection = new ObservableCollection<OverviewNodeRowTag>();

            // Rows are filled before the command file name is set; FillTables does not use the
            // command file.
            FillTables();
            currentCliCmdFile = CLIFILE;
            // Reading CmdFile parses cli.xml here. If that fails, the three combo box view models
            // stay null until SwitchCommandFile loads a file.
            if (this.CmdFile != null) {
                // Category labels are translation keys with spaces removed, so "Port Status" is
                // looked up as "PortStatus". The list keeps the file's order, so a combo index
                // maps back into cmdFile.Categories.
                List<string> cliCats = cmdFile.Categories.Select(x => GuiTranslation.Translate(x.Replace(" ", ""))).ToList();
                this.CLI_Categories = new ComboBoxControlViewModel(-1, cliCats, true);

                this.CLI_Categories.BaseRequestChange += this.CLIcategories_BaseRequestChange;

                this.CLI_Commands = new ComboBoxControlViewModel(false);
                this.CLI_Commands.BaseRequestChange += this.CLIcommands_BaseRequestChange;

                this.CLI_History = new ComboBoxControlViewModel(true);
                this.CLI_History.BaseRequestChange += this.CLI_History_BaseRequestChange;
            }

            // Registers for model add, delete, rename and update callbacks. It does nothing while
            // no model is loaded, so OnModelLoaded repeats it.
            Subscribe();
            Statics.ModelLoaded += OnModelLoaded;
            Statics.ServersStopped += OnServersStopped;
        }

        protected override void OnDispose() {
            Statics.ModelLoaded -= OnModelLoaded;
            Statics.ServersStopped -= OnServersStopped;
            base.OnDispose();
        }

        /// <summary>
        /// A newly loaded model can bring new elements. TableAddElement skips elements already
        /// listed, so running FillTables again does not duplicate rows.
        /// </summary>
        private void OnModelLoaded(object sender, EventArgs e) {
            FillTables();
            Subscribe();
            OnPropertyChanged("IsEnabled");
        }

        /// <summary>
        /// Drops all rows, history and the selection; setting NodeFollowMe to null also sets
        /// ItsElement to null.
        /// </summary>
        private void OnServersStopped(object sender, EventArgs e) {
            historyDict.Clear();
            NodeFollowMe = null;
            AllElementsSelection.Clear();
            AllElements.Clear();
            equipmentRowTag.Clear();
            OnPropertyChanged("IsEnabled");
        }

        private void CLIcategories_BaseRequestChange(object sender, EventArgs e) {
            // The combo shows translated names, so the raw category is taken from
            // cmdFile.Categories at the same index.
            selectedCategory = cmdFile.Categories[this.CLI_Categories.SelectedComboItem];
            // Clears the inputs of the previous command, so CanExecCmd and ExecCmd only see
            // parameters of a command chosen afterwards.
            this.CliParams.ContentList.Clear();
            var comms = this.CmdFile.GetCommands(selectedCategory);
            List<string> CLI_commandsList = new List<string>();
            foreach (CliCommand comm in comms) {
                CLI_commandsList.Add(comm.Description);
            }
            // The index is reset and the new items are loaded with no selection. selectedCommand
            // is emptied, so execution stays disabled until a command is picked.
            this.CLI_Commands.SelectedComboItem = -1;
            selectedCommand = string.Empty;
            this.CLI_Commands.NewComboItems(CLI_commandsList, -1);
            this.CLI_Commands.ContentIsEnabled = true;
        }

        private void CLI_History_BaseRequestChange(object sender, EventArgs e) {
            // Picking a history entry runs its stored line at once; RepeatCmd performs the same
            // lookup again on demand.
            if (historyDict.ContainsKey(this.CLI_History.ComboBoxItems[this.CLI_History.SelectedComboItem])) {
                string cmd = historyDict[this.CLI_History.ComboBoxItems[this.CLI_History.SelectedComboItem]];
                if (cmd != string.Empty) {
                    WcfExecuteCommand(cmd);
                }
            }
        }

        private void CLIcommands_BaseRequestChange(object sender, EventArgs e) {
            // Commands are matched by description, so the combo text identifies the command within
            // the selected category.
            selectedCommand = this.CLI_Commands.ComboBoxItems[this.CLI_Commands.SelectedComboItem];
            this.CliParams.ContentList.Clear();
            var comms = this.CmdFile.GetCommands(selectedCategory);
            this.ParamEnabled = false;
            this.OnPropertyChanged("ParamEnabled");

            // Builds one input per parameter of the first matching command. Parameters with
            // allowed values get a combo box, parameters with a min/max range get a validated
            // numeric box, and all others get a free text box. Each input is labelled with the
            // parameter name, which ExecCmd uses to map values back.
            foreach (CliCommand comm in comms) {
                if (comm.Description == selectedCommand) {
                    if (comm.Parameters.Count == 0) {
                        ParamEnabled = false;
                        this.OnPropertyChanged("ParamEnabled");
                    } else {
                        ParamEnabled = true;
                        this.OnPropertyChanged("ParamEnabled");
                        foreach (CliCommandParameter cliParam in comm.Parameters) {
                            ContentControlViewModel paramContent;
                            if (cliParam.HasAllowedValues) {
                                paramContent = new ContentControlViewModel(cliParam.ParameterName, string.Empty, IPropertyImplementationGUI.EGuiType.ComboBox);
                                ComboBoxControlViewModel cb_model = paramContent.ItsContent as ComboBoxControlViewModel;
                                if (cb_model != null) {
                                    cb_model.NewComboItems(cliParam.AllowedValues, -1);
                                    // Starts with no item selected, so CanExecCmd stays false
                                    // until the user chooses a value.
                                    cb_model.NoSelection();
                                }
                            } else if (cliParam.HasMinMaxValue) {
                                paramContent = new ContentControlViewModel(cliParam.ParameterName, string.Empty, IPropertyImplementationGUI.EGuiType.NumericTextbox);
                                NumericTextBoxControlViewModel t_model = paramContent.ItsContent as NumericTextBoxControlViewModel;
                                if (t_model != null) {
                                    t_model.MinValue = cliParam.MinValue;
                                    t_model.MaxValue = cliParam.MaxValue;
                                    // Range validation feeds ValidationRef, which CanExecCmd
                                    // checks before enabling execution.
                                    t_model.DoValidation = true;
                                }
                            } else {
                                paramContent = new ContentControlViewModel(cliParam.ParameterName, string.Empty, IPropertyImplementationGUI.EGuiType.TextBox);
                            }
                            this.CliParams.AddContent(paramContent);
                        }
                        // Stops at the first matching command that has parameters; a matching
                        // command without parameters lets the loop continue.
                        break;
                    }
                }
            }
        }

        private ICommand executeCommand;

        public ICommand ExecuteCommand {
            get {
                // The RelayCommand is created on first access, and its CanExecute reads CanExecCmd
                // each time it is queried.
                return this.executeCommand ??
                       (this.executeCommand = new RelayCommand(
                                                             this.ExecCmd,
                   () => { return this.CanExecCmd; }));
            }
        }

        private ICommand infoCommand;

        public ICommand InfoCommand {
            get {
                return this.infoCommand ??
                       (this.infoCommand = new RelayCommand(
                                                             this.InfoCmd,
                    () => { return this.CanInfoCmd; }));
            }
        }

        private ICommand repeatCommand;

        public ICommand RepeatCommand {
            get {
                return this.repeatCommand ??
                       (this.repeatCommand = new RelayCommand(
                                                             this.RepeatCmd,
                   () => { return this.CanRepeatCmd; }));
            }
        }

        private void InfoCmd() {
            // Looks up extra information by the selected element's type. An empty result shows a
            // fallback message on screen, while the file receives the raw text.
            var txt = CmdFile.GetExtraInformation(element.ElementType);
            AddOutputMessage(txt == string.Empty ? string.Format("No info found for node type: {0}", element.ElementType) : string.Join("\n", new[] { txt }));
            if (SaveToFile) {
                WriteLineToFile(saveFile, txt);
            }
        }

        private void ExecCmd() {
            // A wait cursor is shown while the blocking WCF call runs.
            using (new OverrideCursor(System.Windows.Input.Cursors.Wait)) {
                List<CliCommand> comms = this.CmdFile.GetCommands(this.selectedCategory);
                string cliCmd = string.Empty;
                foreach (CliCommand comm in comms) {
                    if (comm.Description == this.selectedCommand) {
                        // Each parameter takes its value from the input whose label equals the
                        // parameter name. Combo boxes supply the selected item text, other inputs
                        // their string value. The values are written into the CliCommand objects
                        // returned by GetCommands.
                        foreach (CliCommandParameter cliParam in comm.Parameters) {
                            foreach (BaseXContentControl content in this.CliParams.ContentList) {
                                ContentControlViewModel cr = content as ContentControlViewModel;
                                if (cr != null) {
                                    if (cr.GuiLabel == cliParam.ParameterName) {
                                        ComboBoxControlViewModel cb_model = cr.ItsContent as ComboBoxControlViewModel;
                                        cliParam.ParameterValue = cb_model != null ? cb_model.ComboBoxItems[cb_model.SelectedComboItem] : cr.ItsContent.StringValue;
                                        break;
                                    }
                                }
                            }
                        }
                        // Builds the command line from the parameter values just assigned.
                        cliCmd = comm.ComposeCliCommand();

                        // store executed command in command history
                        string key = this.selectedCategory + ": " + this.selectedCommand;
                        // A label already in the history keeps its stored line. Only a new label
                        // rebuilds the history combo, which comes back with no selection.
                        if (!historyDict.ContainsKey(key)) {
                            historyDict.Add(key, cliCmd);
                            List<string> hist = new List<string>(historyDict.Keys);
                            this.CLI_History.NewComboItems(hist, -1);
                        }
                    }
                }
                // Nothing is sent when no command in the category matched the chosen description.
                if (cliCmd != string.Empty) {
                    WcfExecuteCommand(cliCmd);
                }
            }
        }

        private void WcfExecuteCommand(string cmd) {
            // Only elements with a stack are queried; for any other element nothing is sent and no
            // output is shown.
            if (element is IElementWithStack) {
                MethodResult result;
                // Asks the element manager that owns the element, passing its address, the command
                // and the user cookie; the result reports success or error codes.
                var output = Statics.ItsIModel.GetElementManagerWCF(element.ElementManagerId).GetCliOutput(element.ElementAddress, cmd, true, Statics.UserCookie, out result);
                if (result.Success) {
                    AddOutputMessage(string.Join("\n", output.ToArray()));
                    if (SaveToFile) {
                        WriteLinesToFile(saveFile, output.ToArray());
                    }
                } else {
                    // On failure, the text of the first error code is shown and, when saving,
                    // written to the file.
                    AddOutputMessage(result.ErrorCodes[0].ErrorText);
                    if (SaveToFile) {
                        WriteLinesToFile(saveFile, new string[] { result.ErrorCodes[0].ErrorText });
                    }
                }
            }
        }

        /// <summary>
        /// Requires a selected element and a loaded command file. It reads the field, so querying
        /// it never triggers a parse.
        /// </summary>
        private bool CanInfoCmd {
            get {
                if (element == null) {
                    return false;
                }
                if (cmdFile == null) {
                    return false;
                }
                return true;
            }
        }

        private bool CanExecCmd {
            get {
                if (!CanInfoCmd) {
                    return false;
                }
                if (selectedCategory == string.Empty) {
                    return false;
                }
                if (selectedCommand == string.Empty) {
                    return false;
                }

                // Every parameter input must be filled. Validated inputs need no validation error
                // and non-empty text, combo boxes need a selection, and other inputs need
                // non-empty text. With no parameters the loop is skipped and the command may run.
                foreach (BaseXContentControl content in this.CliParams.ContentList) {
                    ContentControlViewModel content_model = content as ContentControlViewModel;
                    if (content_model?.ItsContent.ValidationRef != null) {
                        if (content_model.ItsContent.ValidationRef.ValidateResult == null && content_model.ItsContent.StringValue != string.Empty) {
                            continue;
                        }
                        return false;
                    }
                    ComboBoxControlViewModel combobox_model = content_model?.ItsContent as ComboBoxControlViewModel;
                    if (combobox_model != null) {
                        if (combobox_model.SelectedComboItem != -1) {
                            continue;
                        }
                        return false;
                    }
                    if (content_model?.ItsContent.StringValue == string.Empty) {
                        return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// write a single line string to a file
        /// </summary>
        /// <param name="filePath">the file to write</param>
        /// <param name="line">the line to write</param>
        private static void WriteLineToFile(string filePath, string line) {
            WriteLinesToFile(filePath, new[] { line });
        }

        /// <summary>
        /// write lines to a file
        /// </summary>
        /// <param name="filePath">the file to write</param>
        /// <param name="lines">the lines to write</param>
        private static void WriteLinesToFile(string filePath, string[] lines) {
            // An empty path or no lines means there is nothing to write, so no file is created.
            if (string.IsNullOrEmpty(filePath)) {
                return;
            }
            if ((lines == null) || (lines.Length == 0)) {
                return;
            }
            System.IO.StreamWriter w = null;
            try {
                // Appends to an existing file or creates a new one. The writer is closed in the
                // finally block even if writing throws.
                w = System.IO.File.Exists(filePath) ? System.IO.File.AppendText(filePath) : System.IO.File.CreateText(filePath);
                foreach (string line in lines)
                    w.WriteLine(line);
            }
            finally {
                if (w != null) {
                    w.Close();
                }
            }
        }

        private void RepeatCmd() {
            using (new OverrideCursor(System.Windows.Input.Cursors.Wait)) {
                // Runs the stored line of the selected history entry again; CanRepeatCmd ensures
                // an entry is selected first.
                if (historyDict.ContainsKey(this.CLI_History.ComboBoxItems[this.CLI_History.SelectedComboItem])) {
                    string cmd = historyDict[this.CLI_History.ComboBoxItems[this.CLI_History.SelectedComboItem]];
                    if (cmd != string.Empty) {
                        WcfExecuteCommand(cmd);
                    }
                }
            }
        }

        private bool CanRepeatCmd {
            get {
                if (element == null) {
                    return false;
                }
                if (cmdFile == null) {
                    return false;
                }
                // The history combo is null when the command file failed to load at construction.
                if (this.CLI_History != null) {
                    if (this.CLI_History.SelectedComboItem == -1) {
                        return false;
                    }
                    if (this.CLI_History.ComboBoxItems[this.CLI_History.SelectedComboItem] != string.Empty) {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// add elements of the iModel to the table
        /// </summary>
        private void FillTables() {

            // With no model loaded there is nothing to list; OnModelLoaded fills the rows later.
            if (Statics.ItsIModelIsNull) {
                return;
            }

            // Each configured XTran node is added under its own parent, then its L3 cards are
            // added under the node.
            foreach (IElement xtranNode in Statics.ItsIModel.GetConfiguredXtranNodes()) {
                TableAddElement(xtranNode, xtranNode.Parent);

                // history is fed by l3cards, hence we need to add them
                foreach (IElement card in xtranNode.GetL3Cards()) {
                    TableAddElement(card, xtranNode);
                }
            }
        }

        /// <summary>
        /// add an element to the table
        /// </summary>
        /// <param name="element">the element</param>
        /// <param name="parent">the parent element</param>
        private void TableAddElement(IElement element, IElement parent) {
            // Duplicates and non-XTran elements are ignored, so callers can offer any element.
            if (equipmentRowTag.ContainsKey(element)) {
                return;
            }
            if (element.ElementFamilyType != ElementFamilyType.XTran) {
                return;
            }
            OverviewNodeRowTag rowTag = new OverviewNodeRowTag(element, parent);
            AllElements.Add(rowTag);
            equipmentRowTag.Add(element, rowTag);
        }

        /// <summary>
        /// remove an element from the table
        /// </summary>
        /// <param name="element">the element</param>
        private void TableRemoveElement(IElement element) {
            // Elements without a row are ignored, so deleting unlisted children has no effect.
            if (!equipmentRowTag.ContainsKey(element)) {
                return;
            }

            AllElements.Remove(equipmentRowTag[element]);
            equipmentRowTag.Remove(element);
        }


        /// <summary>
        /// trigger AddElements method in GUI thread
        /// </summary>
        /// <param name="parent">the parent</param>
        /// <param name="childs">the list of changed elements</param>
        private delegate void AddElementsDelegate(IElement parent, IList<IElement> childs);

        /// <summary>
        /// trigger DeleteElements method in GUI thread
        /// </summary>
        /// <param name="parent">the parent</param>
        /// <param name="childs">the list of changed elements</param>
        private delegate void DeleteElementsDelegate(IElement parent, IList<IElement> childs);

        /// <summary>
        /// trigger ElementNameChanged method in GUI thread
        /// </summary>
        /// <param name="parent">the parent</param>
        /// <param name="child">the changed element</param>
        private delegate void ElementNameChangedDelegate(IElement parent, IElement child);

        /// <summary>
        /// trigger UpdateElement method in GUI thread
        /// </summary>
        /// <param name="parent">the parent</param>
        /// <param name="child">the changed element</param>
        private delegate void UpdateElementDelegate(IElement parent, IElement child);


        /// <summary>
        /// event called by iModel when new elements are added
        /// </summary>
        /// <param name="parentElement">the parent element to which the new elements are added</param>
        /// <param name="childElements">the list of elements which are added</param>
        public void ElementsAdded(IElement parentElement, IList<IElement> childElements) {
            // List changes touch the UI-bound collection, so they run on the dispatcher thread.
            // BeginInvoke returns before the change is applied.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread) {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (AddElementsDelegate)AddElements, parentElement, childElements);
            } else {
                AddElements(parentElement, childElements);
            }
        }

        /// <summary>
        /// event called by iModel when elements are deleted
        /// </summary>
        /// <param name="parentElement">the parent element from which the elements where deleted</param>
        /// <param name="childElements">the list of elements which where deleted</param>
        public void ElementsDeleted(IElement parentElement, IList<IElement> childElements) {
            // Uses the same dispatcher hand-off as ElementsAdded.
            if (Application.Current.Dispatcher.Thread != Thread.CurrentThread) {
                Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Normal, (DeleteElementsDelegate)DeleteElements, parentElement, childElements);
            } else {
                DeleteElements(parentElement, childElements);
            }
        }

        /// <summary>
        /// subscribe to iModel events
        /// </summary>
        public void Subscribe() {
            if (Statics.ItsIModelIsNull) {
                return;
            }
            // Subscribes to configured and measured model changes and to state changes;
            // TableAddElement absorbs any repeated additions.
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.SubscribeViewModel(SubscriptionProfile.MeasuredModel, this);
            Statics.ItsIModel.SubscribeStateChanges(this);
        }

        /// <summary>
        /// unsubscribe to iModel events
        /// </summary>
        public void UnSubscribe() {
            if (Statics.ItsIModelIsNull) {
                return;
            }
            // Mirrors Subscribe with the same three registrations.
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.ConfiguredModel, this);
            Statics.ItsIModel.UnsubscribeViewModel(SubscriptionProfile.MeasuredModel, this);
            Statics.ItsIModel.UnsubscribeStateChanges(this);
        }

        /// <summary>
        /// event triggered when element state values change
        /// </summary>
        /// <param name="time">current date as string</param>
        /// <param name="user">current user</param>
        /// <param name="address">current address as string</param>
        /// <param name="text">text of the state changed message</param>
        public void AddLogLine(string time, string user, string address, string text) {
        }

        /// <summary>
        /// update the display name of a card in the table
        /// </summary>
        /// <param name="parentElement">the parent element</param>
        /// <param name="childElement">the updated element</param>
        public void UpdateElement(IElement parentElement, IElement childElement) {

            // Rows exist only for elements in equipmentRowTag; a switch card with a CLI interface
            // that has none yet is added.
            if (childElement.ElementAddress.AddressType == AddressType.CardAddress) {
                // A listed card only needs its display name refreshed; the row object stays the
                // same.
                if (equipmentRowTag.ContainsKey(childElement)) {
                    equipmentRowTag[childElement].UpdateElementDisplayName();
                } else {
                    // Looks the card up in the configured model; TableAddElement still requires
                    // the XTran family.
                    var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(childElement.ElementAddress);
                    if ((card != null) && (card is ISwitchCard) && ((card as ISwitchCard).HasCliInterface)) {
                        TableAddElement(childElement, parentElement);
                    }
                }
            }
        }

        /// <summary>
        /// update the display name of a renamed card in the table
        /// </summary>
        /// <param name="parentElement">the parent element</param>
        /// <param name="childElement">the renamed element</param>
        public void ElementNameChanged(IElement parentElement, IElement childElement) {

            // Handled like UpdateElement: renaming a listed card refreshes its row, and an
            // unlisted CLI-capable switch card gets a new row.
            if (childElement.ElementAddress.AddressType == AddressType.CardAddress) {
                if (equipmentRowTag.ContainsKey(childElement)) {
                    equipmentRowTag[childElement].UpdateElementDisplayName();
                } else {
                    var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(childElement.ElementAddress);
                    if ((card != null) && (card is ISwitchCard) && ((card as ISwitchCard).HasCliInterface)) {
                        TableAddElement(childElement, parentElement);
                    }
                }
            }

        }

        private void AddElements(IElement parentElement, IList<IElement> childElements) {

            foreach (IElement childElement in childElements) {
                // Card children are offered directly, and TableAddElement keeps only XTran-family
                // ones. Other children are added only if the configured model holds a CLI-capable
                // switch card at their address.
                if (childElement.ElementAddress.AddressType == AddressType.CardAddress) {
                    TableAddElement(childElement, parentElement);
                } else {
                    var card = Statics.ItsIModel.ModelGetConfiguredElement<ConfiguredCard>(childElement.ElementAddress);
                    if ((card != null) && (card is ISwitchCard) && ((card as ISwitchCard).HasCliInterface)) {
                        TableAddElement(childElement, parentElement);
                    }
                }
            }
        }

        private void DeleteElements(IElement parentElement, IList<IElement> childElements) {
            foreach (IElement childElement in childElements) {
                // Removes each child's row; children without a row are skipped.
                TableRemoveElement(childElement);
            }
        }

        private void SwitchCommandFile() {
            // Nodes use cli.xml and CLI-capable switch cards use their own file; any other element
            // keeps the previous file name.
            if (element is ConfiguredNode) {
                currentCliCmdFile = CLIFILE;
            } else if (element is ISwitchCard && (element as ISwitchCard).HasCliInterface) {
                currentCliCmdFile = (element as ISwitchCard).CliFile;
            }
            // Dropping the parsed file makes CmdFile parse the chosen name again.
            cmdFile = null;
            // If parsing fails, nothing below runs, so the old combo boxes and history stay bound.
            if (!string.IsNullOrEmpty(currentCliCmdFile) && (CmdFile != null)) {
                List<string> cliCats = cmdFile.Categories.Select(x => GuiTranslation.Translate(x.Replace(" ", ""))).ToList();

                // New combo models replace the old ones, and each replacement is announced so the
                // view rebinds to it.
                this.CLI_Categories = new ComboBoxControlViewModel(-1, cliCats, true);
                this.CLI_Categories.BaseRequestChange += this.CLIcategories_BaseRequestChange;
                OnPropertyChanged("CLI_Categories");

                this.CLI_Commands = new ComboBoxControlViewModel(false);
                this.CLI_Commands.BaseRequestChange += this.CLIcommands_BaseRequestChange;
                OnPropertyChanged("CLI_Commands");

                // The history belongs to one command file, so it is emptied together with the new
                // history combo.
                this.historyDict.Clear();
                this.CLI_History = new ComboBoxControlViewModel(true);
                this.CLI_History.BaseRequestChange += this.CLI_History_BaseRequestChange;
                OnPropertyChanged("CLI_History");
            }

        }

        #endregion Helper Methods and Attributes
    }
}
