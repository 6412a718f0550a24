/*
 * Maps the IDiagramItem tab stop, rotation permission, angle, tag and data context straight onto
 * the control's own properties, so core code reads and writes the same WPF values.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using DevExpress.Diagram.Core;
using DevExpress.Diagram.Core.Native;
using DevExpress.Xpf.Core.Native;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Utils;
namespace DevExpress.Xpf.Diagram {
	partial class DiagramContainer : IDiagramContainer {
		bool IDiagramItem.IsTabStop { get { return IsTabStop; } set { IsTabStop = value; } }
		bool? IDiagramItem.CanRotate { get { return CanRotate; } set { CanRotate = value; } }
		double IDiagramItem.Angle { get { return Angle; } set { Angle = value; } }
		object IDiagramItem.Tag { get { return Tag; } set { Tag = value; } }
		object IDiagramItem.DataContext { get { return DataContext; } set { DataContext = value; } }
	}
}
