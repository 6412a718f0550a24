/*
 * Exposes a fixed set of bindable commands for a report designer UI and sends each one either to
 * the designer or to the diagram of its active document. The constructor fills a dictionary keyed
 * by diagram command identifiers with DelegateCommand instances whose handlers are methods of this
 * class, and the public command properties read from that dictionary. Attach hooks the designer
 * and its active document, forwarding the CanExecuteChanged of each matching diagram command to
 * the command here. ActiveDocumentChanged moves those hooks from the old document to the new one.
 * Detach unhooks everything, after which only the two commands without a can-execute check stay
 * enabled.
 */
namespace DevExpress.Xpf.Reports.UserDesigner {
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Input;
    using DevExpress.Diagram.Core;
    using System.ComponentModel;
    using DevExpress.Diagram.Core.Native;
    using DevExpress.Mvvm;
    using DevExpress.Utils;
    using DevExpress.Mvvm.Native;
    using DevExpress.Xpf.Reports.UserDesigner.Native;
    using System.Linq.Expressions;

    /// <summary>
    /// Acts as the command source for designer UI bindings and also as an ICommandScopeAnalyzer,
    /// telling callers whether a command acts on the whole designer or on the active diagram.
    /// Nothing runs against a document until Attach has supplied a designer.
    /// </summary>
    public class ReportDesignerCommands : BindableBase, ICommandScopeAnalyzer {
        #region inner classes
        /// <summary>
        /// Key objects for the two designer-level commands that have no entry in
        /// DiagramCommandsBase. Each is a distinct instance, so each gets its own slot in the
        /// commands dictionary.
        /// </summary>
        static class XRDiagramCommands {
            public static readonly DiagramCommand CloseDocumentCommand = new DiagramCommand(null);
            public static readonly DiagramCommand ExitCommand = new DiagramCommand(null);
        }
        /// <summary>
        /// Forwards the CanExecuteChanged event of a diagram command to the matching designer
        /// command, so a bound button re-queries its state when the diagram's own command changes.
        /// Each relay holds a handler on the source until Detach is called.
        /// </summary>
        class CommandEventRelay {
            readonly IDelegateCommand source;
            readonly IDelegateCommand target;
            public CommandEventRelay(IDelegateCommand source, IDelegateCommand target) {
                Guard.ArgumentNotNull(source, "source");
                Guard.ArgumentNotNull(target, "target");
                this.source = source;
                this.target = target;
                // The relay subscribes in its constructor, so creating one is enough to start
                // forwarding; it must be detached or the source keeps calling into it.
                source.CanExecuteChanged += Source_CanExecuteChanged;
            }
            public void Detach() {
                source.CanExecuteChanged -= Source_CanExecuteChanged;
            }
            void Source_CanExecuteChanged(object sender, EventArgs e) {
                target.RaiseCanExecuteChanged();
            }
        }
        #endregion inner classes

        /// <summary>
        /// Maps each diagram command identifier to the single command instance handed out by the
        /// matching property. Subscribe walks its keys to find diagram counterparts, and
        /// IsDesignerScopeCommand uses its values to recognise diagram-scope commands.
        /// </summary>
        readonly Dictionary<DiagramCommandBase, IDelegateCommand> commands;
        /// <summary>
        /// Relays for the document that is active now; Unsubscribe detaches and empties the whole
        /// list, so it never holds relays for more than the document last subscribed.
        /// </summary>
        readonly List<CommandEventRelay> commandEventRelays = new List<CommandEventRelay>();

        public ReportDesignerCommands() {
            this.commands = new Dictionary<DiagramCommandBase, IDelegateCommand>();
            // The false argument turns off CommandManager requerying for these commands, so a
            // bound control's enabled state changes only when RaiseCanExecuteChanged is called.
            // The relays, RefreshCommands and OnDocumentCanSaveChanged are what make those calls.
            commands[DiagramCommandsBase.CancelCommand] = new DelegateCommand(Cancel, CanCancel, false);
            commands[DiagramCommandsBase.DeleteCommand] = new DelegateCommand(Delete, CanDelete, false);
            commands[DiagramCommandsBase.CopyCommand] = new DelegateCommand(Copy, CanCopy, false);
            commands[DiagramCommandsBase.PasteCommand] = new DelegateCommand(Paste, CanPaste, false);
            commands[DiagramCommandsBase.CutCommand] = new DelegateCommand(Cut, CanCut, false);
            commands[DiagramCommandsBase.SelectAllCommand] = new DelegateCommand(SelectAll, CanSelectAll, false);
            commands[DiagramCommandsBase.OpenFileCommand] = new DelegateCommand(OpenDocument, CanOpenDocument, false);
            // Registered without a can-execute function, so it always reports itself executable,
            // even before Attach; NewDocument then throws through AssertAttached if no designer is
            // set.
            commands[DiagramCommandsBase.NewFileCommand] = new DelegateCommand(NewDocument, false);
            commands[DiagramCommandsBase.SaveFileCommand] = new DelegateCommand(SaveDocument, CanSaveDocument, false);
            commands[DiagramCommandsBase.SaveFileAsCommand] = new DelegateCommand(SaveDocumentAs, CanSaveDocumentAs, false);
            commands[XRDiagramCommands.CloseDocumentCommand] = new DelegateCommand(CloseDocument, CanCloseDocument, false);
            // The two alignment commands are generic, so a binding must pass a VerticalAlignment
            // or TextAlignment value as the command parameter.
            commands[DiagramCommandsBase.SetVerticalAlignmentCommand] = new DelegateCommand<VerticalAlignment>(SetVerticalAlignment, CanSetVerticalAlignment, false);
            commands[DiagramCommandsBase.SetHorizontalAlignmentCommand] = new DelegateCommand<TextAlignment>(SetHorizontalAlignment, CanSetHorizontalAlignment, false);
            commands[DiagramCommandsBase.IncreaseFontSizeCommand] = new DelegateCommand(IncreaseFontSize, CanIncreaseFontSize, false);
            commands[DiagramCommandsBase.DecreaseFontSizeCommand] = new DelegateCommand(DecreaseFontSize, CanDecreaseFontSize, false);
            commands[DiagramCommandsBase.ToggleFontBoldCommand] = new DelegateCommand(ToggleFontBold, CanToggleFontBold, false);
            commands[DiagramCommandsBase.ToggleFontUnderlineCommand] = new DelegateCommand(ToggleFontUnderline, CanToggleFontUnderline, false);
            commands[DiagramCommandsBase.ToggleFontItalicCommand] = new DelegateCommand(ToggleFontItalic, CanToggleFontItalic, false);
            commands[DiagramCommandsBase.ToggleFontStrikethroughCommand] = new DelegateCommand(ToggleFontStrikethrough, CanToggleFontStrikethrough, false);
            commands[DiagramCommandsBase.BringToFrontCommand] = new DelegateCommand(BringToFront, CanBringToFront, false);
            commands[DiagramCommandsBase.BringForwardCommand] = new DelegateCommand(BringForward, CanBringForward, false);
            commands[DiagramCommandsBase.SendToBackCommand] = new DelegateCommand(SendToBack, CanSendToBack, false);
            commands[DiagramCommandsBase.SendBackwardCommand] = new DelegateCommand(SendBackward, CanSendBackward, false);
            commands[DiagramCommandsBase.UndoCommand] = new DelegateCommand(Undo, CanUndo, false);
            commands[DiagramCommandsBase.RedoCommand] = new DelegateCommand(Redo, CanRedo, false);
            commands[DiagramCommandsBase.EditCommand] = new DelegateCommand(Edit, CanEdit, false);
            commands[DiagramCommandsBase.FitToPageCommand] = new DelegateCommand(FitToPage, CanFitToPage, false);
            // Both move commands take a Direction parameter and hand it straight to the diagram.
            commands[DiagramCommandsBase.MoveSelectionCommand] = new DelegateCommand<Direction>(MoveSelection, CanMoveSelection, false);
            commands[DiagramCommandsBase.MoveSelectionNoSnapCommand] = new DelegateCommand<Direction>(MoveSelectionNoSnap, CanMoveSelectionNoSnap, false);
            commands[DiagramCommandsBase.SelectPrevItemCommand] = new DelegateCommand(SelectPrevItem, CanSelectPrevItem, false);
            commands[DiagramCommandsBase.SelectNextItemCommand] = new DelegateCommand(SelectNextItem, CanSelectNextItem, false);
            // Like NewFileCommand, Exit has no can-execute check and relies on AssertAttached when
            // run.
            commands[XRDiagramCommands.ExitCommand] = new DelegateCommand(Exit, false);
        }

        /// <summary>
        /// These three flags hold the same value: true only when a designer is attached and has an
        /// active document. RefreshCommands raises PropertyChanged for them, since they have no
        /// backing field that would notify on its own.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanSetTextProperties { get { return Designer != null && Designer.ActiveDocument != null; } }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanSetForegroundColor { get { return Designer != null && Designer.ActiveDocument != null; } }
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
        public bool CanSetBackgroundColor { get { return Designer != null && Designer.ActiveDocument != null; } }

        /// <summary>
        /// Set only by Attach and cleared by Detach; null means detached, which every can-execute
        /// handler treats as false.
        /// </summary>
        public ReportDesigner Designer { get; private set; }
        /// <summary>
        /// Each command property returns the instance stored by the constructor, so repeated reads
        /// give the same object and IsDesignerScopeCommand can compare by reference.
        /// </summary>
        public ICommand CancelCommand { get { return commands[DiagramCommandsBase.CancelCommand]; } }
        public ICommand DeleteCommand { get { return commands[DiagramCommandsBase.DeleteCommand]; } }
        public ICommand CopyCommand { get { return commands[DiagramCommandsBase.CopyCommand]; } }
        public ICommand PasteCommand { get { return commands[DiagramCommandsBase.PasteCommand]; } }
        public ICommand CutCommand { get { return commands[DiagramCommandsBase.CutCommand]; } }
        public ICommand SelectAllCommand { get { return commands[DiagramCommandsBase.SelectAllCommand]; } }
        public ICommand OpenDocumentCommand { get { return commands[DiagramCommandsBase.OpenFileCommand]; } }
        public ICommand NewDocumentCommand { get { return commands[DiagramCommandsBase.NewFileCommand]; } }
        public ICommand SaveDocumentCommand { get { return commands[DiagramCommandsBase.SaveFileCommand]; } }
        public ICommand SaveDocumentAsCommand { get { return commands[DiagramCommandsBase.SaveFileAsCommand]; } }
        public ICommand CloseDocumentCommand { get { return commands[XRDiagramCommands.CloseDocumentCommand]; } }
        public ICommand SetVerticalAlignmentCommand { get { return commands[DiagramCommandsBase.SetVerticalAlignmentCommand]; } }
        public ICommand SetHorizontalAlignmentCommand { get { return commands[DiagramCommandsBase.SetHorizontalAlignmentCommand]; } }
        public ICommand IncreaseFontSizeCommand { get { return commands[DiagramCommandsBase.IncreaseFontSizeCommand]; } }
        public ICommand DecreaseFontSizeCommand { get { return commands[DiagramCommandsBase.DecreaseFontSizeCommand]; } }
        public ICommand ToggleFontBoldCommand { get { return commands[DiagramCommandsBase.ToggleFontBoldCommand]; } }
        public ICommand ToggleFontUnderlineCommand { get { return commands[DiagramCommandsBase.ToggleFontUnderlineCommand]; } }
        public ICommand ToggleFontItalicCommand { get { return commands[DiagramCommandsBase.ToggleFontItalicCommand]; } }
        public ICommand ToggleFontStrikethroughCommand { get { return commands[DiagramCommandsBase.ToggleFontStrikethroughCommand]; } }
        public ICommand BringToFrontCommand { get { return commands[DiagramCommandsBase.BringToFrontCommand]; } }
        public ICommand BringForwardCommand { get { return commands[DiagramCommandsBase.BringForwardCommand]; } }
        public ICommand SendToBackCommand { get { return commands[DiagramCommandsBase.SendToBackCommand]; } }
        public ICommand SendBackwardCommand { get { return commands[DiagramCommandsBase.SendBackwardCommand]; } }
        public ICommand UndoCommand { get { return commands[DiagramCommandsBase.UndoCommand]; } }
        public ICommand RedoCommand { get { return commands[DiagramCommandsBase.RedoCommand]; } }
        public ICommand EditCommand { get { return commands[DiagramCommandsBase.EditCommand]; } }
        public ICommand FitToPageCommand { get { return commands[DiagramCommandsBase.FitToPageCommand]; } }
        public ICommand MoveSelectionCommand { get { return commands[DiagramCommandsBase.MoveSelectionCommand]; } }
        public ICommand MoveSelectionNoSnapCommand { get { return commands[DiagramCommandsBase.MoveSelectionNoSnapCommand]; } }
        public ICommand SelectPrevItemCommand { get { return commands[DiagramCommandsBase.SelectPrevItemCommand]; } }
        public ICommand SelectNextItemCommand { get { return commands[DiagramCommandsBase.SelectNextItemCommand]; } }
        public ICommand ExitCommand { get { return commands[XRDiagramCommands.ExitCommand]; } }

        /// <summary>
        /// Hooks a designer: listens for active document changes, relays the commands of the
        /// current document if there is one, then refreshes every command so bound controls pick up
        /// the new state. This method does not unhook a designer set by an earlier Attach, so each
        /// Attach is paired with Detach before attaching again.
        /// </summary>
        public void Attach(ReportDesigner designer) {
            Guard.ArgumentNotNull(designer, "designer");
            this.Designer = designer;
            this.Designer.ActiveDocumentChanged += OnActiveDocumentChanged;
            if(this.Designer.ActiveDocument != null)
                Subscribe(this.Designer.ActiveDocument);
            RefreshCommands();
        }
        /// <summary>
        /// Calling Detach when nothing is attached returns at once, so it can be called more than
        /// once.
        /// </summary>
        public void Detach() {
            if(this.Designer == null)
                return;
            this.Designer.ActiveDocumentChanged -= OnActiveDocumentChanged;
            if(this.Designer.ActiveDocument != null)
                Unsubscribe(this.Designer.ActiveDocument);
            // Designer is cleared before RefreshCommands, so the refresh reports every command
            // with a can-execute function as disabled.
            this.Designer = null;
            RefreshCommands();
        }
        /// <summary>
        /// Throws InvalidOperationException when Designer is null. Every execute
        /// handler starts with this check; can-execute handlers return false instead when detached.
        /// </summary>
        protected void AssertAttached() {
            if(Designer == null)
                throw new InvalidOperationException();
        }
        /// <summary>
        /// Runs when the designer's active document changes, with e.OldValue the document that was
        /// active and e.NewValue the one now active. It unhooks the old one first, so the relay
        /// list is empty before relays for the new document are added, then refreshes everything.
        /// Example: switching from document A to B detaches A's relays, builds B's relays and
        /// raises CanExecuteChanged on every command once.
        /// </summary>
        void OnActiveDocumentChanged(object sender, DependencyPropertyChangedEventArgs e) {
            ReportDesignerDocument newDocument = (ReportDesignerDocument)e.OldValue;
            if(newDocument != null)
                Unsubscribe(newDocument);
            ReportDesignerDocument activeDocument = (ReportDesignerDocument)e.NewValue;
            if(activeDocument != null)
                Subscribe(activeDocument);
            RefreshCommands();
        }
        /// <summary>
        /// For each key in the commands dictionary, asks the document's diagram for its own command
        /// with that identifier and relays its CanExecuteChanged to the command here. Keys the
        /// diagram does not find get no relay, so their state refreshes only through
        /// RefreshCommands or the CanSaveChanged handler.
        /// </summary>
        protected virtual void Subscribe(ReportDesignerDocument document) {
            document.CanSaveChanged += OnDocumentCanSaveChanged;
            foreach(var diagramCommand in commands.Keys) {
                IDelegateCommand command = document.Diagram.Commands.FindCommand(diagramCommand);
                if(command != null)
                    commandEventRelays.Add(new CommandEventRelay(command, commands[diagramCommand]));
            }
        }
        /// <summary>
        /// Detaches every relay in the list, not only those built for the given document. This
        /// matches the one-document-at-a-time pairing of Subscribe and Unsubscribe. Clearing the
        /// list afterwards keeps a later Subscribe from adding to stale entries.
        /// </summary>
        protected virtual void Unsubscribe(ReportDesignerDocument document) {
            document.CanSaveChanged -= OnDocumentCanSaveChanged;
            commandEventRelays.ForEach(x => {
                x.Detach();
            });
            commandEventRelays.Clear();
        }
        /// <summary>
        /// Raises CanExecuteChanged on every command, then property change notifications for the
        /// three text-property flags. Attach, Detach and each active-document change call it, and
        /// overrides that add state should call the base to keep bound controls in step.
        /// </summary>
        protected virtual void RefreshCommands() {
            foreach(var command in commands.Values)
                command.RaiseCanExecuteChanged();
            RaisePropertyChanged(() => CanSetTextProperties);
            RaisePropertyChanged(() => CanSetForegroundColor);
            RaisePropertyChanged(() => CanSetBackgroundColor);
        }
        /// <summary>
        /// Save depends on the document's CanSave flag, which no relayed diagram command reports,
        /// so this handler alone keeps the Save command's state current between document switches.
        /// </summary>
        protected virtual void OnDocumentCanSaveChanged(object sender, EventArgs e) {
            commands[DiagramCommandsBase.SaveFileCommand].RaiseCanExecuteChanged();
        }
        void Diagram_Delete_CanExecuteChanged(object sender, EventArgs e) {
            commands[DiagramCommandsBase.DeleteCommand].RaiseCanExecuteChanged();
        }
        /// <summary>
        /// Expects an active document; execute handlers call it after AssertAttached, which checks
        /// only Designer, so a null ActiveDocument here ends in a NullReferenceException.
        /// </summary>
        protected void ExecuteDiagramCommand(DiagramCommand command) {
            Designer.ActiveDocument.Diagram.Commands.Execute(command, null);
        }

        /// <summary>
        /// Assumes Designer is set, since every caller checks for null first; it returns false when
        /// there is no active document and otherwise defers to the diagram's command set.
        /// </summary>
        protected bool CanExecuteDiagramCommand(DiagramCommand command) {
            return Designer.ActiveDocument != null && Designer.ActiveDocument.Diagram.Commands.CanExecute(command);
        }

        /// <summary>
        /// Cancel, MoveSelection and MoveSelectionNoSnap call the diagram's named command
        /// properties directly instead of going through ExecuteDiagramCommand with an identifier.
        /// </summary>
        protected virtual void Cancel() {
            AssertAttached();
            Designer.ActiveDocument.Diagram.Commands.Cancel.Execute(null);
        }
        protected virtual bool CanCancel() {
            if(Designer == null)
                return false;
            return Designer.ActiveDocument != null && Designer.ActiveDocument.Diagram.Commands.Cancel.CanExecute(null);
        }
        /// <summary>
        /// Each execute and can-execute pair below follows one pattern: the execute side asserts a
        /// designer is attached and runs the diagram command with the same identifier, and the
        /// can-execute side returns false when detached and otherwise asks the diagram whether that
        /// command can run now.
        /// </summary>
        protected virtual void Delete() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.DeleteCommand);
        }
        protected virtual bool CanDelete() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.DeleteCommand);
        }
        protected virtual void Copy() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.CopyCommand);
        }
        protected virtual bool CanCopy() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.CopyCommand);
        }
        protected virtual void Paste() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.PasteCommand);
        }
        protected virtual bool CanPaste() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.PasteCommand);
        }
        protected virtual void Cut() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.CutCommand);
        }
        protected virtual bool CanCut() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.CutCommand);
        }
        protected virtual void SelectAll() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.SelectAllCommand);
        }
        protected virtual bool CanSelectAll() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.SelectAllCommand);
        }
        /// <summary>
        /// Exit goes to the designer itself, not to a document, so it works with no active document
        /// as long as a designer is attached.
        /// </summary>
        protected virtual void Exit() {
            AssertAttached();
            Designer.Exit();
        }
        protected virtual void Edit() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.EditCommand);
        }
        protected virtual bool CanEdit() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.EditCommand);
        }
        protected virtual void FitToPage() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.FitToPageCommand);
        }
        protected virtual bool CanFitToPage() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.FitToPageCommand);
        }
        protected virtual void Undo() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.UndoCommand);
        }
        protected virtual bool CanUndo() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.UndoCommand);
        }
        protected virtual void Redo() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.RedoCommand);
        }
        protected virtual bool CanRedo() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.RedoCommand);
        }
        protected virtual void MoveSelection(Direction param) {
            AssertAttached();
            Designer.ActiveDocument.Diagram.Commands.MoveSelection.Execute(param);
        }
        protected virtual bool CanMoveSelection(Direction param) {
            if(Designer == null)
                return false;
            return Designer.ActiveDocument != null && Designer.ActiveDocument.Diagram.Commands.MoveSelection.CanExecute(param);
        }
        protected virtual void MoveSelectionNoSnap(Direction param) {
            AssertAttached();
            Designer.ActiveDocument.Diagram.Commands.MoveSelectionNoSnap.Execute(param);
        }
        protected virtual bool CanMoveSelectionNoSnap(Direction param) {
            if(Designer == null)
                return false;
            return Designer.ActiveDocument != null && Designer.ActiveDocument.Diagram.Commands.MoveSelectionNoSnap.CanExecute(param);
        }
        /// <summary>
        /// Opening a document needs only an attached designer, so the command is enabled even when
        /// no document is open.
        /// </summary>
        protected virtual void OpenDocument() {
            AssertAttached();
            Designer.OpenDocument(null);
        }
        protected virtual bool CanOpenDocument() {
            if(Designer == null)
                return false;
            return true;
        }
        /// <summary>
        /// Close acts on the active document; CanCloseDocument keeps it disabled when there is
        /// none.
        /// </summary>
        protected virtual void CloseDocument() {
            AssertAttached();
            Designer.ActiveDocument.Close(false);
        }
        protected virtual bool CanCloseDocument() {
            if(Designer == null)
                return false;
            return Designer.ActiveDocument != null;
        }
        /// <summary>
        /// Writes the value into the selection tools model under the property name taken from the
        /// VerticalContentAlignment expression, so the key string follows that property's name at
        /// compile time.
        /// </summary>
        protected virtual void SetVerticalAlignment(VerticalAlignment param) {
            AssertAttached();
            Designer.ActiveDocument.Diagram.SelectionToolsModel[ExpressionHelper.GetPropertyName((IDiagramItem item) => item.VerticalContentAlignment)] = param;
        }
        /// <summary>
        /// The parameter is ignored; any alignment value is allowed once there is an active
        /// document with a selection tools model.
        /// </summary>
        protected virtual bool CanSetVerticalAlignment(VerticalAlignment param) {
            if(Designer == null)
                return false;
            return Designer.ActiveDocument != null && Designer.ActiveDocument.Diagram.SelectionToolsModel != null;
        }
        /// <summary>
        /// Unlike the vertical case, the key here is a fixed string, so it is not tied to a
        /// property by the compiler.
        /// </summary>
        protected virtual void SetHorizontalAlignment(TextAlignment param) {
            AssertAttached();
            Designer.ActiveDocument.Diagram.SelectionToolsModel["TextHorizontalAlignment"] = param;
        }
        protected virtual bool CanSetHorizontalAlignment(TextAlignment param) {
            if(Designer == null)
                return false;
            return Designer.ActiveDocument != null && Designer.ActiveDocument.Diagram.SelectionToolsModel != null;
        }
        protected virtual void IncreaseFontSize() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.IncreaseFontSizeCommand);
        }
        protected virtual bool CanIncreaseFontSize() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.IncreaseFontSizeCommand);
        }
        protected virtual void DecreaseFontSize() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.DecreaseFontSizeCommand);
        }
        protected virtual bool CanDecreaseFontSize() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.DecreaseFontSizeCommand);
        }
        protected virtual void ToggleFontBold() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.ToggleFontBoldCommand);
        }
        protected virtual bool CanToggleFontBold() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.ToggleFontBoldCommand);
        }
        protected virtual void ToggleFontUnderline() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.ToggleFontUnderlineCommand);
        }
        protected virtual bool CanToggleFontUnderline() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.ToggleFontUnderlineCommand);
        }
        protected virtual void ToggleFontItalic() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.ToggleFontItalicCommand);
        }
        protected virtual bool CanToggleFontItalic() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.ToggleFontItalicCommand);
        }
        protected virtual void ToggleFontStrikethrough() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.ToggleFontStrikethroughCommand);
        }
        protected virtual bool CanToggleFontStrikethrough() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.ToggleFontStrikethroughCommand);
        }
        protected virtual void BringToFront() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.BringToFrontCommand);
        }
        protected virtual bool CanBringToFront() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.BringToFrontCommand);
        }
        protected virtual void BringForward() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.BringForwardCommand);
        }
        protected virtual bool CanBringForward() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.BringForwardCommand);
        }
        protected virtual void SendToBack() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.SendToBackCommand);
        }
        protected virtual bool CanSendToBack() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.SendToBackCommand);
        }
        protected virtual void SendBackward() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.SendBackwardCommand);
        }
        protected virtual bool CanSendBackward() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.SendBackwardCommand);
        }
        protected virtual void SelectPrevItem() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.SelectPrevItemCommand);
        }
        protected virtual bool CanSelectPrevItem() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.SelectPrevItemCommand);
        }
        protected virtual void SelectNextItem() {
            AssertAttached();
            ExecuteDiagramCommand(DiagramCommandsBase.SelectNextItemCommand);
        }
        protected virtual bool CanSelectNextItem() {
            if(Designer == null)
                return false;
            return CanExecuteDiagramCommand(DiagramCommandsBase.SelectNextItemCommand);
        }
        /// <summary>
        /// Casts the designer to INativeReportDesignerUI to run a wizard dialog; a designer that
        /// does not implement it makes the cast throw. The wizard view model is built from the
        /// designer's custom SQL flag, services registry and report storage. A new document is
        /// created from the wizard's report only when the dialog returns OK; any other result
        /// leaves the designer as it was.
        /// </summary>
        protected virtual void NewDocument() {
            AssertAttached();
            ((INativeReportDesignerUI)Designer).DoWithWizardDialogService(dialog => {
                var viewModel = new ReportWizardViewModel(Designer.EnableCustomSql, Designer.ServicesRegistry, Designer.ReportStorage);
                if(dialog.ShowDialog(MessageButton.OKCancel, "Report Wizard", viewModel) == MessageResult.OK)
                    Designer.NewDocument(viewModel.Report, null);
            });
        }
        /// <summary>
        /// Runs only when CanSaveDocument allows it, which requires the document's CanSave flag as
        /// well as an active document.
        /// </summary>
        protected virtual void SaveDocument() {
            AssertAttached();
            Designer.ActiveDocument.Save();
        }
        protected virtual bool CanSaveDocument() {
            if(Designer == null)
                return false;
            return Designer.ActiveDocument != null && Designer.ActiveDocument.CanSave;
        }
        /// <summary>
        /// Save As needs only an active document, unlike Save, which also waits for CanSave.
        /// </summary>
        protected virtual void SaveDocumentAs() {
            AssertAttached();
            Designer.ActiveDocument.SaveAs();
        }
        protected virtual bool CanSaveDocumentAs() {
            if(Designer == null)
                return false;
            return Designer.ActiveDocument != null;
        }
        /// <summary>
        /// Returns true for the six file and exit commands, and also for any command that is not
        /// one of this class's own instances, including null or a command that is not an
        /// IDelegateCommand, because the cast then gives null and the dictionary holds no null
        /// values. Example: CopyCommand matches a stored value and so is not designer scope, while
        /// an unrelated ICommand is.
        /// </summary>
        bool IsDesignerScopeCommand(ICommand command) {
            if(command == OpenDocumentCommand || command == NewDocumentCommand || command == SaveDocumentCommand || command == SaveDocumentAsCommand || command == CloseDocumentCommand || command == ExitCommand)
                return true;
            IDelegateCommand dc = command as IDelegateCommand;
            return !commands.ContainsValue(dc);
        }
        #region ICommandScopeAnalyzer Members
        /// <summary>
        /// Maps the check above onto the two scopes: the six file and exit commands plus any
        /// outside command get Designer, and every other command registered here gets Diagram.
        /// </summary>
        CommandScope ICommandScopeAnalyzer.GetCommandScope(ICommand command) {
            return IsDesignerScopeCommand(command) ? CommandScope.Designer : CommandScope.Diagram;
        }
        #endregion
    }
}
