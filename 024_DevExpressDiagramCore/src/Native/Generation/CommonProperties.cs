/*
 * Describes diagram item types and the diagram control as PropertiesInfo descriptors used for
 * generation. The control's descriptor is rebuilt on each call by joining its ordinary and layout
 * property lists and adding a fixed set of read-only properties, several of which raise change
 * notifications in a diagram category.
 */
using System;
using System.Linq;

namespace DevExpress.Diagram.Core.Native.Generation {
	public static partial class CommonProperties {
		/// <summary>
		/// As static readonly fields, these descriptors can be assigned only by a field initializer
		/// or a static constructor of this partial class.
		/// </summary>
		public static readonly PropertiesInfo DiagramItem;
		public static readonly PropertiesInfo DiagramRoot;
		public static readonly PropertiesInfo DiagramItem_Win;
		public static readonly PropertiesInfo DiagramShape;
		public static readonly PropertiesInfo DiagramConnector;
		public static readonly PropertiesInfo DiagramContainerBase;
		public static readonly PropertiesInfo DiagramContainer;
		public static readonly PropertiesInfo DiagramList;
		public static readonly PropertiesInfo DiagramStack;
		public static readonly PropertiesInfo CollapsableContainer;
		public static readonly PropertiesInfo DiagramImage;
		/// <summary>
		/// Returns a new descriptor and new arrays on every call. The optional callback defaults to
		/// null and is passed unchanged to the layout list builder.
		/// </summary>
		public static PropertiesInfo GetDiagramControlPropertiesInfo(Func<string, OptionCategory, string> updateLayoutPropertiesName = null) {
			// ToArray runs the lazy Concat once, so the descriptor holds a fixed array with the
			// ordinary properties ahead of the layout ones. In the read-only entries, type names,
			// defaults and the change handler are given as expression strings.
			return new PropertiesInfo("DiagramControl", CreateDiagramControlPropertyInfos().Concat(CreateDiagramControlLayoutPropertyInfos(updateLayoutPropertiesName)).ToArray(), new[] {
				ReadOnlyProperty("RootToolsModel", "SelectionToolsModel<IDiagramItem>"),
				ReadOnlyProperty("SelectionModel", "SelectionModel<IDiagramItem>"),
				ReadOnlyProperty("SelectionToolsModel", "SelectionToolsModel<IDiagramItem>"),
				ReadOnlyProperty("PrimarySelection", "DiagramItem"),
				ReadOnlyProperty("IsTextEditMode", "bool", emitChanged: true, diagramCategory: DiagramCategory.DiagramItems),
				ReadOnlyProperty("CanUndo", "bool", emitChanged: true, diagramCategory: DiagramCategory.DiagramPropertyChanged),
				ReadOnlyProperty("CanRedo", "bool", emitChanged: true, diagramCategory: DiagramCategory.DiagramPropertyChanged),
				ReadOnlyProperty("HasChanges", "bool", Modifier.Protected, emitChanged: true, diagramCategory: DiagramCategory.DiagramPropertyChanged, onChanged: "Controller.OnHasChangesChanged()"),
				ReadOnlyProperty("Title", "string", defaultValue: "DiagramController.DefaultFileName", emitChanged: true, diagramCategory: DiagramCategory.DiagramPropertyChanged),
				ReadOnlyProperty("LastShapeStyles", "ReadOnlyCollection<DiagramItemStyleId>", defaultValue: "DiagramShapeStyleId.Styles"),
				ReadOnlyProperty("IsContainerToolsVisible", "bool"),
				ReadOnlyProperty("IsImageToolsVisible", "bool")
			});
		}
	}
}
