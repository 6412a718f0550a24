/*
 * Carries what a move-to-error command needs: the selection view models, the scripts text and the
 * compiler error to jump to. All three are set once in the constructor.
 */
using System.CodeDom.Compiler;
using System.Collections.Generic;
using DevExpress.Xpf.CodeView.Selection;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class MoveToErrorCommandParameter {
        public IEnumerable<ISelectionViewModel> SelectionModels { get; private set; }
        public string ScriptsContent { get; private set; }
        public CompilerError CompilerError { get; private set; }
        public MoveToErrorCommandParameter(IEnumerable<ISelectionViewModel> selectionModels, string scriptsContent, CompilerError compilerError) {
            SelectionModels = selectionModels;
            ScriptsContent = scriptsContent;
            CompilerError = compilerError;
        }
    }
}
