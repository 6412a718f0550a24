// Stand-in for the command scopes of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner): whether a
// command acts on the whole designer or on the diagram of the active document, and who tells.
using System.Windows.Input;

namespace DevExpress.Xpf.Reports.UserDesigner
{
    public enum CommandScope
    {
        Designer,
        Diagram
    }

    public interface ICommandScopeAnalyzer
    {
        CommandScope GetCommandScope(ICommand command);
    }
}
