// Stand-in for the report commands of the DevExpress WPF report designer (DevExpress.Xpf.ReportDesigner,
// DevExpress.Xpf.Reports.UserDesigner.XRDiagram): the commands that act on the report of a diagram (inserting a
// detail report for a relation), and the layout properties interface of an item. Plain.
using System.Windows.Input;
using DevExpress.Mvvm;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    public abstract class BaseXRCommands
    {
        protected BaseXRCommands(XtraReportDiagramItem report) { Report = report; }

        public XtraReportDiagramItem Report { get; private set; }
        /// <summary>Inserts a detail report band for the relation named by the parameter.</summary>
        public abstract ICommand InsertDetailReport { get; }
    }

    public class XRCommands : BaseXRCommands
    {
        public XRCommands(XtraReportDiagramItem report) : base(report)
        {
            InsertDetailReport = new DelegateCommand<string>(relation => { });
        }

        public override ICommand InsertDetailReport { get; }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Layout
{
    /// <summary>The layout values of an item, kept in the report's units, which follow its resolution.</summary>
    public interface ILayoutProperties
    {
        void UpdateDpi(float oldDpi, float newDpi);
    }
}
