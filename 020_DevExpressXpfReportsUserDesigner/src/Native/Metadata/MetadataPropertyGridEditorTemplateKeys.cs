/*
 * Builds the string keys under which property grid editor templates are looked up. Each key is a
 * shared prefix, then a middle part that tells it apart, then a shared suffix. Every member is a
 * compile-time string constant, so the joining happens at compile time and the finished text is
 * copied into every assembly that references it. Changing a value therefore only takes effect in
 * callers once they are rebuilt. The class holds no state and has no methods, so there is no call
 * order to keep.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Native.Metadata {
	/// <summary>
	/// Every middle part in this class differs from every other, so no two keys are equal. A new
	/// key needs a middle part not already used here. Because the keys are constants, callers can
	/// use them where only constants compile, such as attribute arguments or switch cases.
	/// </summary>
	public static class MetadataPropertyGridEditorTemplateKeys {
		/// <summary>
		/// A member with no access modifier is private, so outside code sees only the finished
		/// keys. Editing this text changes every key below at once, and any stored copy of the old
		/// full strings would stop matching.
		/// </summary>
		const string Prefix = "DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_";
		/// <summary>
		/// Appended last to every key. Like the prefix, it is shared by all keys, so changing it
		/// changes all keys together.
		/// </summary>
		const string Postfix = "_PropertyGridEditor";
		/// <summary>
		/// Worked example: this joins to
		/// DevExpress_Xpf_Reports_UserDesigner_PropertyGrid_PropertyDefinitions_UseTypeConverterToStringConversion_PropertyGridEditor.
		/// The middle part drops the For that starts the member name, so the member name cannot be
		/// used to rebuild the key.
		/// </summary>
		public const string ForUseTypeConverterToStringConversion = Prefix + "UseTypeConverterToStringConversion" + Postfix;
		public const string PrinterName = Prefix + "PrinterName" + Postfix;
		public const string BookmarkParent = Prefix + "BookmarkParent" + Postfix;
		public const string BorderWidth = Prefix + "BorderWidth" + Postfix;
		public const string XRWatermark = Prefix + "XRWatermark" + Postfix;
		public const string PageRange = Prefix + "PageRange" + Postfix;
		/// <summary>
		/// The middle part here is TextTransparency, not the member name. The value is therefore
		/// the prefix, then TextTransparency, then the suffix, and code matching on the string must
		/// use that text.
		/// </summary>
		public const string Transparency = Prefix + "TextTransparency" + Postfix;
		public const string DataSource = Prefix + "DataSource" + Postfix;
		public const string DataMember = Prefix + "DataMember" + Postfix;
		public const string ReportFilterString = Prefix + "ReportFilterString" + Postfix;
		public const string ParameterFilterString = Prefix + "ParameterFilterString" + Postfix;
		public const string NeverEmbeddedFonts = Prefix + "NeverEmbeddedFonts" + Postfix;
		/// <summary>
		/// PaletteName, ChartDesignerPaletteName and IndicatorsPaletteName are three separate keys
		/// with distinct middle parts. They never compare equal, even though all three name
		/// palettes.
		/// </summary>
		public const string PaletteName = Prefix + "PaletteName" + Postfix;
		public const string FormatString = Prefix + "FormatString" + Postfix;
		public const string Scripts = Prefix + "Scripts" + Postfix;
		public const string Image = Prefix + "Image" + Postfix;
		public const string ChartDesignerBarWidth = Prefix + "ChartDesignerBarWidth" + Postfix;
		/// <summary>
		/// This is a separate key from Transparency above: its middle part is
		/// ChartElementTransparency, so the two values differ.
		/// </summary>
		public const string ChartElementTransparency = Prefix + "ChartElementTransparency" + Postfix;
		public const string Percent = Prefix + "Percent" + Postfix;
		public const string ChartDesignerBorderThickness = Prefix + "ChartDesignerBorderThickness" + Postfix;
		public const string PageBorderWidth = Prefix + "PageBorderWidth" + Postfix;
		public const string BindingSettings = Prefix + "BindingSettings" + Postfix;
		public const string BorderSide = Prefix + "BorderSide" + Postfix;
		public const string Encoding = Prefix + "Encoding" + Postfix;
		public const string Font = Prefix + "Font" + Postfix;
		public const string PdfPasswordSecurityOptions = Prefix + "PdfPasswordSecurityOptions" + Postfix;
		public const string FormattingRuleSheet = Prefix + "FormattingRuleSheet" + Postfix;
		public const string FormattingRuleCollection = Prefix + "FormattingRuleCollection" + Postfix;
		public const string BindingData = Prefix + "BindingData" + Postfix;
		/// <summary>
		/// This is a separate key from BindingData: its middle part has the extra WithoutParameters
		/// text, so the two values differ.
		/// </summary>
		public const string BindingDataWithoutParameters = Prefix + "BindingDataWithoutParameters" + Postfix;
		public const string XRControlStyleSheet = Prefix + "XRControlStyleSheet" + Postfix;
		public const string SeriesCollection = Prefix + "SeriesCollection" + Postfix;
		public const string CalculatedFieldCollection = Prefix + "CalculatedFieldCollection" + Postfix;
		public const string ParameterCollection = Prefix + "ParameterCollection" + Postfix;
		public const string ParameterBindingCollection = Prefix + "ParameterBindingCollection" + Postfix;
		public const string XRPivotGridCustomTotalCollection = Prefix + "XRPivotGridCustomTotalCollection" + Postfix;
		public const string XRPivotGridFieldCollection = Prefix + "XRPivotGridFieldCollection" + Postfix;
		public const string ViewType = Prefix + "ViewType" + Postfix;
		/// <summary>
		/// This is kept apart from PaletteName by its ChartDesigner middle part. Swapping one
		/// member for the other yields a different string.
		/// </summary>
		public const string ChartDesignerPaletteName = Prefix + "ChartDesignerPaletteName" + Postfix;
		public const string ChartDesignerLabelsVisibility = Prefix + "ChartDesignerLabelsVisibility" + Postfix;
		public const string ChartSeriesSize = Prefix + "ChartSeriesSize" + Postfix;
		public const string DataFilterCollection = Prefix + "DataFilterCollection" + Postfix;
		public const string ChartTitleCollection = Prefix + "ChartTitleCollection" + Postfix;
		public const string AnnotationCollection = Prefix + "AnnotationCollection" + Postfix;
		public const string RecipientCollection = Prefix + "RecipientCollection" + Postfix;
		public const string XRTableOfContentsLevelCollection = Prefix + "XRTableOfContentsLevelCollection" + Postfix;
		public const string GroupFieldCollection = Prefix + "GroupFieldCollection" + Postfix;
		public const string SubBandCollection = Prefix + "SubBandCollection" + Postfix;
		public const string OLAPConnectionString = Prefix + "OLAPConnectionString" + Postfix;
		public const string Styles = Prefix + "Styles" + Postfix;
		public const string Color = Prefix + "Color" + Postfix;
		public const string CalculatedFieldExpression = Prefix + "CalculatedFieldExpression" + Postfix;
		public const string FormattingRuleCondition = Prefix + "FormattingRuleCondition" + Postfix;
		public const string LookUpValues = Prefix + "LookUpValues" + Postfix;
		public const string LookUpSettings = Prefix + "LookUpSettings" + Postfix;
		public const string Summary = Prefix + "Summary" + Postfix;
		public const string SummaryFunction = Prefix + "SummaryFunction" + Postfix;
		public const string ReportSourceUrl = Prefix + "ReportSourceUrl" + Postfix;
		public const string Shape = Prefix + "Shape" + Postfix;
		public const string ShapeData = Prefix + "ShapeData" + Postfix;
		public const string XYDiagramPaneCollection = Prefix + "XYDiagramPaneCollection" + Postfix;
		public const string SecondaryAxisXCollection = Prefix + "SecondaryAxisXCollection" + Postfix;
		public const string SecondaryAxisYCollection = Prefix + "SecondaryAxisYCollection" + Postfix;
		public const string PivotGridFieldSortConditionCollection = Prefix + "PivotGridFieldSortConditionCollection" + Postfix;
		public const string ScaleBreakCollection = Prefix + "ScaleBreakCollection" + Postfix;
		public const string StripCollection = Prefix + "StripCollection" + Postfix;
		public const string ConstantLineCollection = Prefix + "ConstantLineCollection" + Postfix;
		public const string CustomAxisLabelCollection = Prefix + "CustomAxisLabelCollection" + Postfix;
		public const string MasterDetailInfoCollection = Prefix + "MasterDetailInfoCollection" + Postfix;
		public const string SqlQueryCollection = Prefix + "SqlQueryCollection" + Postfix;
		public const string Symbology = Prefix + "Symbology" + Postfix;
		public const string PivotGridFieldSortConditionFields = Prefix + "PivotGridFieldSortConditionFields" + Postfix;
		public const string PivotGridFieldSortBySummaryInfo = Prefix + "PivotGridFieldSortBySummaryInfo" + Postfix;
		public const string Description = Prefix + "Description" + Postfix;
		public const string ParameterValue = Prefix + "ParameterValue" + Postfix;
		public const string RunningBand = Prefix + "RunningBand" + Postfix;
		public const string SortingSummary = Prefix + "SortingSummary" + Postfix;
		public const string IndicatorsPaletteName = Prefix + "IndicatorsPaletteName" + Postfix;
		public const string LegendCollection = Prefix + "LegendCollection" + Postfix;
		public const string Formatting = Prefix + "Formatting" + Postfix;
		public const string Legend = Prefix + "Legend" + Postfix;
		public const string ParameterType = Prefix + "ParameterType" + Postfix;
		public const string CustomLegendItemCollection = Prefix + "CustomLegendItemCollection" + Postfix;
		public const string IndicatorCollection = Prefix + "IndicatorCollection" + Postfix;
		/// <summary>
		/// The SwiftPlotDiagram middle part makes these values differ from SecondaryAxisXCollection
		/// and SecondaryAxisYCollection above.
		/// </summary>
		public const string SwiftPlotDiagramSecondaryAxisXCollection = Prefix + "SwiftPlotDiagramSecondaryAxisXCollection" + Postfix;
		public const string SwiftPlotDiagramSecondaryAxisYCollection = Prefix + "SwiftPlotDiagramSecondaryAxisYCollection" + Postfix;
		public const string SeriesTitleCollection = Prefix + "SeriesTitleCollection" + Postfix;
		public const string Pane = Prefix + "Pane" + Postfix;
		public const string AxisX = Prefix + "AxisX" + Postfix;
		public const string AxisY = Prefix + "AxisY" + Postfix;
		public const string VisibilityInPanes = Prefix + "VisibilityInPanes" + Postfix;
		public const string AnchorPoint = Prefix + "AnchorPoint" + Postfix;
		public const string ShapePosition = Prefix + "ShapePosition" + Postfix;
		public const string EditOptions = Prefix + "EditOptions" + Postfix;
		public const string LineLength = Prefix + "LineLength" + Postfix;
		public const string TextEditOptionsEditorName = Prefix + "TextEditOptionsEditorName" + Postfix;
		public const string PerspectiveAngle = Prefix + "PerspectiveAngle" + Postfix;
		public const string Angle = Prefix + "Angle" + Postfix;
		public const string SparklineView = Prefix + "SparklineView" + Postfix;
		/// <summary>
		/// The Editable keys here and below are separate strings from SparklineView and Colorizer,
		/// each with its own middle part.
		/// </summary>
		public const string EditableSparklineView = Prefix + "EditableSparklineView" + Postfix;
		public const string Colorizer = Prefix + "Colorizer" + Postfix;
		public const string EditableColorizer = Prefix + "EditableColorizer" + Postfix;
	}
}
