// Stand-in for the assembly attributes of DevExpress.Diagram.Core: the WPF diagram (023) uses the
// core's internal members, as the shipped library lets it.
using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("DevExpress.Xpf.Diagram")]
