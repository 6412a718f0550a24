/*
 * Builds a list describing the diagram control's properties: for each, its type and an optional
 * default, change callback, coercion callback and attribute text, all given as C# code fragments
 * in strings. Each entry comes from a Property helper, usually given a selector lambda on
 * IDiagramControl, and is tagged with an option category (Default, Behavior, Export, View or
 * Connector), with a data category on some connector entries. The fragments are plain strings, so
 * nothing in them runs or is compiled here, and whatever reads the PropertyInfo entries has to
 * turn them into code. Several tool properties share the same coercion fragment, and the three
 * line-jump entries all trigger connector updates. CreateDiagramControlPropertyInfos allocates a
 * new array on every call, so callers never share one instance.
 */
using System.ComponentModel;
using System.Drawing.Printing;
using System.Windows;
namespace DevExpress.Diagram.Core.Native.Generation {
	public static partial class CommonProperties {
		/// <summary>
		/// Being static with no access modifier, this method is private to CommonProperties. For
		/// entries built from a lambda such as x =&gt; x.ShowGrid, the compiler checks that the
		/// member exists on IDiagramControl and converts to the stated type, so renaming a property
		/// breaks the build rather than the output. The SelectedStencils entry instead names its
		/// property and its type, StencilCollection, as strings, so no such check applies to it.
		/// The ExportDPI and ZoomFactor entries pass some arguments by position with null fillers,
		/// so their meaning depends on the Property parameter order. The callback and coercion
		/// strings get no compile-time check anywhere in this method.
		/// </summary>
		static PropertyInfo[] CreateDiagramControlPropertyInfos() { return new PropertyInfo[] {
			Property<IDiagramControl,object>(x => x.DocumentSource, onValueChanged: "Controller.OnDocumentSourceChanged({0})", hideFromDesigner: false, optionCategory: OptionCategory.Default),
			Property<IDiagramControl,bool>(x => x.EnableProportionalResizing, onValueChanged: "Controller.OnEnableProportionalResizingChanged({0})", optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,double>(x => x.ExportDPI, null, "Controller.OnExportDPIChanged()", "Controller.CoerceExportDPI", null, null, null, "TypeConverter(typeof(ExportDPITypeConverter))", optionCategory: OptionCategory.Export),
			Property<IDiagramControl,double>(x => x.ExportScale, onValueChanged: "Controller.OnExportScaleChanged()", coerce: "Controller.CoerceExportScale", optionCategory: OptionCategory.Export),
			Property<IDiagramControl,string>(x => x.FileDialogFilter, defaultValue: "DiagramController.FileDialogFilter", optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,double>(x => x.MinDragDistance, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,DiagramTool>(x => x.ActiveTool, defaultValue: "DiagramController.DefaultTool", onValueChanged: "Controller.OnActiveToolChanged()", coerce: "Controller.CoerceTool", hideFromDesigner: false, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,DiagramTool>(x => x.ConnectorTool, defaultValue: "DiagramController.ConnectorTool", coerce: "Controller.CoerceTool", hideFromDesigner: false, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,DiagramTool>(x => x.RectangleTool, defaultValue: "DiagramController.RectangleTool", coerce: "Controller.CoerceTool", hideFromDesigner: false, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,DiagramTool>(x => x.EllipseTool, defaultValue: "DiagramController.EllipseTool", coerce: "Controller.CoerceTool", hideFromDesigner: false, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,DiagramTool>(x => x.RightTriangleTool, defaultValue: "DiagramController.RightTriangleTool", coerce: "Controller.CoerceTool", hideFromDesigner: false, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,DiagramTool>(x => x.HexagonTool, defaultValue: "DiagramController.HexagonTool", coerce: "Controller.CoerceTool", hideFromDesigner: false, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,Size>(x => x.PageSize, onValueChanged: "Controller.OnPageSizeChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,bool>(x => x.Landscape, onValueChanged: "Controller.OnLandscapeChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl, PaperKind>(x => x.PaperKind, onValueChanged: "Controller.OnPaperKindChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,ThicknessInfo>(x => x.PageMargin, onValueChanged: "Controller.OnPageMarginChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,ThicknessInfo>(x => x.ScrollMargin, onValueChanged: "Controller.OnScrollMarginChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,ThicknessInfo>(x => x.FitToDrawingMargin, onValueChanged: "Controller.OnFitToDrawingMarginChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,double>(x => x.BringIntoViewMargin, optionCategory: OptionCategory.View),
			Property<IDiagramControl,double>(x => x.ZoomFactor, null, "Controller.OnZoomFactorChanged()", "CoerceZoom", null, null, null, null, null, null, "DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)", optionCategory: OptionCategory.View),
			Property<IDiagramControl,Size?>(x => x.GridSize, onValueChanged: "OnGridSizeChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,ResizingMode>(x => x.ResizingMode, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,bool>(x => x.SnapToGrid, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,bool>(x => x.SnapToItems, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,double>(x => x.SnapToItemsDistance, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,double>(x => x.GlueToConnectionPointDistance, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,double>(x => x.GlueToItemDistance, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,MeasureUnit>(x => x.MeasureUnit, defaultValue: "MeasureUnits.Pixels", optionCategory: OptionCategory.View),
			Property<IDiagramControl,bool>(x => x.AllowEmptySelection, onValueChanged: "Selection().ValidateSelection()", optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,DiagramTheme>(x => x.Theme, defaultValue: "DiagramThemes.Office", onValueChanged: "OnThemeChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,CanvasSizeMode>(x => x.CanvasSizeMode, onValueChanged: "Controller.OnCanvasSizeModeChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,PropertiesPanelVisibility>(x => x.PropertiesPanelVisibility, onValueChanged: "PropertiesPanelVisibilityInternal()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,ToolboxVisibility>(x => x.ToolboxVisibility, onValueChanged: "ToolboxVisibilityChangedInternal()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,bool>(x => x.AllowPropertiesPanel, optionCategory: OptionCategory.Behavior),
			Property("SelectedStencils", "StencilCollection", "null", onValueChanged: "UpdateToolbox()", coerce: "Controller.CoerceSelectedStencils", optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,DiagramStencilCollection>(x => x.Stencils, defaultValue: "null",onValueChanged: "UpdateToolbox()",hideFromDesigner:false, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,bool>(x => x.ShowQuickShapes, onValueChanged: "UpdateToolbox()", optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,bool>(x => x.ShowGrid, optionCategory: OptionCategory.View),
			Property<IDiagramControl,bool>(x => x.ShowRulers, onValueChanged: "OnShowRulersChanged()", optionCategory: OptionCategory.View),
			Property<IDiagramControl,bool>(x => x.ShowPageBreaks, optionCategory: OptionCategory.View),
			Property<IDiagramControl,LineJumpDescription>(x => x.LineJumpStyle,defaultValue: "LineJumpDescriptions.Bow",onValueChanged:"Controller.InvalidateConnectors()", optionCategory: OptionCategory.Connector,dataCategory: DiagramCategory.Layout),
			Property<IDiagramControl,Size>(x => x.LineJumpSize, onValueChanged: "Controller.InvalidateConnectors()", dataCategory: DiagramCategory.Layout, optionCategory: OptionCategory.Connector),
			Property<IDiagramControl,LineJumpPlacement>(x => x.LineJumpPlacement, onValueChanged: "Controller.OnLineJumpPlacementChanged()", dataCategory: DiagramCategory.Layout, optionCategory: OptionCategory.Connector),
			Property<IDiagramControl,bool>(x => x.ShowSelectionRectangle, optionCategory: OptionCategory.Behavior),
			Property<IDiagramControl,bool>(x => x.SelectPartiallyCoveredItems, optionCategory: OptionCategory.Behavior),
		}; }
	}
}
