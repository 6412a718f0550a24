// Stand-in assembly attribute: DevExpress.Xpf.Diagram lets the report designer (DevExpress.Xpf.ReportDesigner)
// use its internal members and override its protected internal ones, as the shipped library does.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DevExpress.Xpf.ReportDesigner")]
