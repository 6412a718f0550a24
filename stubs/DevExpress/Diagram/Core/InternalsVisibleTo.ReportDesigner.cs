// Stand-in assembly attribute: DevExpress.Diagram.Core lets the report designer (DevExpress.Xpf.ReportDesigner)
// use its internal members, as the shipped library does.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DevExpress.Xpf.ReportDesigner")]
