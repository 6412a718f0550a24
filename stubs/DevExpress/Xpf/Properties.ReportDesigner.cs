// Stand-in assembly attribute: the DevExpress WPF libraries let the report designer (DevExpress.Xpf.ReportDesigner)
// see their internal members, so its wizard pages override the pages' protected internal setters.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DevExpress.Xpf.ReportDesigner")]
