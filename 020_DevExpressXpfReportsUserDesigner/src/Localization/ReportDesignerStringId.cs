/*
 * Declares one enumeration of named identifiers whose names read as captions, hints and titles for
 * ribbon pages and commands, side panels, context menus, control properties, editor dialogs, the
 * chart and pivot designers, parameters, bands and common words. No member is given an explicit
 * value, so C# numbers them 0, 1, 2 and onward in the order written. Any code that stores or
 * compares the numbers rather than the names depends on that order staying as it is.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Localization {
    /// <summary>
    /// The underlying type is int and there is no Flags attribute, so each member is one value and
    /// not a bit mask; default(ReportDesignerStringId) and any zero-filled field of this type equal
    /// RibbonPage_Designer.
    /// </summary>
    public enum ReportDesignerStringId {
        /// <summary>
        /// First member, value 0; the seven RibbonPage_ and RibbonGroup_ members take 0 through 6,
        /// so RibbonGroup_Editors is 6.
        /// </summary>
        RibbonPage_Designer,
        RibbonPage_Preview,
        RibbonGroup_Report,
        RibbonGroup_Edit,
        RibbonGroup_Font,
        RibbonGroup_Arrange,
        RibbonGroup_Editors,

        /// <summary>
        /// Numbering runs on across the blank line: Ribbon_DesignerPage is 7, Ribbon_PreviewPage 8,
        /// Ribbon_ReportGroup 9 and NewReport_Caption 10. These are separate members with their own
        /// values, apart from RibbonPage_Designer and RibbonGroup_Report above, though the names
        /// cover the same ribbon parts.
        /// </summary>
        Ribbon_DesignerPage,
        Ribbon_PreviewPage,
        Ribbon_ReportGroup,
        /// <summary>
        /// Commands are mostly a _Caption and _Hint pair, but not all: Delete_Caption,
        /// BringForward_Caption and SentBackward_Caption have no matching _Hint, and the font and
        /// alignment entries below have only a _Hint.
        /// </summary>
        NewReport_Caption,
        NewReport_Hint,
        OpenReport_Caption,
        OpenReport_Hint,
        SaveReport_Caption,
        SaveReport_Hint,
        SaveReportAs_Caption,
        SaveReportAs_Hint,
        Ribbon_EditGroup,
        Delete_Caption,
        Cut_Caption,
        Cut_Hint,
        Copy_Caption,
        Copy_Hint,
        Paste_Caption,
        Paste_Hint,
        Undo_Caption,
        Undo_Hint,
        Redo_Caption,
        Redo_Hint,
        Ribbon_FontGroup,
        FontName_Hint,
        FontSize_Hint,
        Foreground_Hint,
        BackGround_Hint,
        FontBold_Hint,
        FontItalic_Hint,
        FontUnderline_Hint,
        FontStrikeOut_Hint,
        /// <summary>
        /// Four horizontal alignment hints (Left, Center, Right, Justify) are followed by three
        /// vertical ones (Top, Center, Bottom); inserting a member between them shifts the value of
        /// every later member by one.
        /// </summary>
        TextHorizontalAlignment_Left_Hint,
        TextHorizontalAlignment_Center_Hint,
        TextHorizontalAlignment_Right_Hint,
        TextHorizontalAlignment_Justify_Hint,
        TextVerticalAlignment_Top_Hint,
        TextVerticalAlignment_Center_Hint,
        TextVerticalAlignment_Bottom_Hint,

        Ribbon_ArrangeGroup,
        /// <summary>
        /// The member names use the spelling SentToBack and SentBackward as written, so any lookup
        /// by name must match it exactly.
        /// </summary>
        BringToFront_Caption,
        BringToFront_Hint,
        BringForward_Caption,
        SentToBack_Caption,
        SentToBack_Hint,
        SentBackward_Caption,
        Ribbon_EditorsGroup,
        Watermark_Caption,
        Watermark_Hint,
        Scripts_Caption,
        Scripts_Hint,
        PageSetup_Caption,
        PageSetup_Hint,
        /// <summary>
        /// Three margin entries, one for each unit named in the member: hundredths of an inch,
        /// tenths of a millimeter and pixels.
        /// </summary>
        PageSetup_MarginsInHundredthsOfAnInch,
        PageSetup_MarginsInTenthsOfAMillimeter,
        PageSetup_MarginsInPixels,

        /// <summary>
        /// Side panel entries: the report explorer and its three sub-nodes, the field list, then
        /// group-and-sort with its add-group, add-sort, show-header and show-footer entries.
        /// </summary>
        ReportExplorer,
        ReportExplorer_Components,
        ReportExplorer_FormattingRules,
        ReportExplorer_Styles,
        FieldList,
        GroupAndSort,
        GroupAndSort_AddGroup,
        GroupAndSort_AddSort,
        GroupAndSort_ShowHeader,
        GroupAndSort_ShowFooter,

        /// <summary>
        /// Context menu entries for bands, tables, charts, pivots, subreports, styles, formatting
        /// rules, data sources, calculated fields and parameters follow, up to EditWatermark.
        /// </summary>
        ContextMenu_Edit,
        InsertBand,
        InsertDetailReport,
        Unbound,
        Clear,
        LoadFile,
        Table_ConvertToLabels,
        Insert,
        RowAbove,
        RowBelow,
        ColumnToLeft,
        ColumnToRight,
        Cell,
        Row,
        Column,
        Chart_Series,
        Pivot_FieldArea,
        Pivot_AddNewField,
        Pivot_RunDesigner,
        SubReport_EditParameterBindings,
        AddStyle,
        EditStyles,
        DeleteUnusedStyles,
        RemoveAllStyles,
        RemoveAllParameters,
        CloneStyle,
        SelectControlsWithStyle,
        AddFormattingRule,

        /// <summary>
        /// Formatting-rule and style actions appear in more than one wording, such as
        /// DeleteUnusedFormattingRules here and RemoveUnusedFormattingRules below; each is a
        /// distinct member with its own value.
        /// </summary>
        DeleteUnusedFormattingRules,
        RemoveAllFormattingRules,
        CloneFormattingRule,
        SelectControlsWithFormattingRule,
        DataSource_ManageQueries,
        DataSource_ManageRelations,
        DataSource_RebuildSchema,
        DataSource_RebuildDatabaseSchema,
        DataSource_UpdateSchema,
        AddCalculatedField,
        EditCalculatedFields,
        RemoveCalculatedFields,
        AddParameter,
        EditParameters,
        EditLevels,
        EditBindings,
        EditWatermark,

        ToC_LevelsEditor_Title,

        /// <summary>
        /// Properties_ members are grouped by blank lines per kind of control: text, bookmarks,
        /// sizing, image, line, anchoring, shape, barcode, subreport, page info, gauge, data
        /// binding, band, multi-column layout, report and summary settings.
        /// </summary>
        Properties_Text,
        Properties_DataBinding,
        Properties_Summary,
        Properties_Angle,

        Properties_Bookmark,
        Properties_ParentBookmark,

        Properties_AutoWidth,
        Properties_CanGrow,
        Properties_CanShrink,
        Properties_Multiline,
        Properties_WordWrap,

        Properties_Image,
        Properties_ImageURL,
        Properties_Sizing,
        Properties_ImageAlignment,

        Properties_LineDirection,
        Properties_LineStyle,
        Properties_LineWidth,

        Properties_AnchorVertically,
        Properties_Stretch,

        Properties_FillColor,
        Properties_Shape,

        Properties_Symbology,
        Properties_Module,
        Properties_AutoModule,
        Properties_Orientation,
        Properties_ShowText,

        Properties_SegmentWidth,

        Properties_ReportSourceUrl,

        Properties_PageInformation,
        Properties_StartPageNumber,
        Properties_Format,

        Properties_RunningBand,

        Properties_ViewType,
        Properties_ViewStyle,
        Properties_ViewTheme,
        Properties_ActualValue,
        Properties_TargetValue,
        Properties_Minimum,
        Properties_Maximum,

        Properties_DataSource,
        Properties_DataMember,
        Properties_ValueMember,

        Properties_PageBreak,
        Properties_PrintOn,
        Properties_GroupUnion,
        Properties_Level,
        Properties_SortingSummary,
        Properties_KeepTogether,
        Properties_RepeatEveryPage,

        Properties_MultiColumnMode,
        Properties_MultiColumnLayout,
        Properties_ColumnCount,
        Properties_ColumnWidth,
        Properties_ColumnSpacing,

        Properties_FilterString,
        Properties_DetailCountAtDesignTime,
        Properties_MeasureUnits,
        Properties_PrintAtBottom,

        Properties_Field,
        Properties_SummaryFunction,
        Properties_SortOrder,
        Properties_Enabled,
        Properties_IgnoreNullValues,
        /// <summary>
        /// Properties_SummaryRunning is followed by its three scope members, Group, Report and
        /// Page.
        /// </summary>
        Properties_SummaryRunning,
        Properties_SummaryRunning_Group,
        Properties_SummaryRunning_Report,
        Properties_SummaryRunning_Page,
        RemoveFormattingRule,
        ClearFormattingRules,
        RemoveUnusedFormattingRules,
        /// <summary>
        /// Editor titles end in _Title and the commands that open them start with Edit; for
        /// example, EditFormattingRuleSheet pairs by name with FormattingRuleSheetEditor_Title.
        /// </summary>
        FormattingRuleSheetEditor_Title,
        FormattingRulesEditor_Title,
        EditFormattingRuleSheet,
        EditFormattingRules,
        RemoveStyle,
        ClearStyles,
        RemoveUnusedStyles,
        StyleSheetEditor_Title,
        StyleSheetEditor_LoadFromFile,
        StyleSheetEditor_SaveToFile,
        EditStyleSheet,
        ContextMenu_EditFields,
        ContextMenu_EditExpression,
        CalculatedFields_Editor_Title,
        EditGroupFields,
        GroupFieldsEditor_Title,
        EditSortFields,
        SortFieldsEditor_Title,
        /// <summary>
        /// Chart editor titles and their in-dialog texts, such as the And/Or filter words and the
        /// palette Add/Load/Save entries, come before the chart designer members.
        /// </summary>
        Chart_AnnotationsEditor_Title,
        Chart_TitlesEditor_Title,
        Chart_ConstantLinesEditor_Title,
        Chart_CustomLabelsEditor_Title,
        Chart_DataFiltersEditor_Title,
        Chart_DataFiltersEditor_And,
        Chart_DataFiltersEditor_Or,
        Chart_EditPalettes,
        Chart_PalettesEditor_Title,
        Chart_PalettesEditor_Add,
        Chart_PalettesEditor_Load,
        Chart_PalettesEditor_Save,
        Chart_ScaleBreaksEditor_Title,
        Chart_SecondaryAxesXEditor_Title,
        Chart_SecondaryAxesYEditor_Title,
        Chart_SeriesEditor_Title,
        Chart_SeriesEditor_PointsTab,
        Chart_SeriesEditor_PropertiesTab,
        Chart_SeriesEditor_ArgumentColumn,
        Chart_SeriesEditor_ValueColumn,
        Chart_SeriesEditor_ColorColumn,
        Chart_StripsEditor_Title,
        Chart_DiagramPanesEditor_Title,
        Chart_SummaryFunctionEditor_CreateCustomFunctionHint,
        Chart_SummaryFunctionEditor_ChooseSummaryFunction_Caption,
        ChartDesigner_Dialog_Title,

        ChartDesigner_OptionsTab_Header,
        ChartDesigner_PropertiesTab_Header,
        ChartDesigner_DataTab_Header,

        ChartDesigner_RunDesignerSettings,

        ChartDesigner_DataTab_SeriesDropTargetControlText,
        ChartDesigner_DataTab_ArgumentDropTargetControlText,
        ChartDesigner_DataTab_ValueDropTargetControlText,
        ChartDesigner_DataTab_ColorDropTargetControlText,
        ChartDesigner_DataTab_NoDataTargetControlText,
        ChartDesigner_DataTab_ToolTipHintDropTargetControlText,
        ChartDesigner_DataTab_ChooseDataSource_Caption,
        ChartDesigner_DataTab_NoDataToDisplay_Caption,

        /// <summary>
        /// One gallery group per series family, with 3D variants listed right after bar, line and
        /// area.
        /// </summary>
        ChartDesigner_AddSeriesGallery_BarSeriesGroup,
        ChartDesigner_AddSeriesGallery_BarSeries3DGroup,
        ChartDesigner_AddSeriesGallery_PointAndBubbleSeriesGroup,
        ChartDesigner_AddSeriesGallery_LineSeriesGroup,
        ChartDesigner_AddSeriesGallery_LineSeries3DGroup,
        ChartDesigner_AddSeriesGallery_AreaSeriesGroup,
        ChartDesigner_AddSeriesGallery_AreaSeries3DGroup,
        ChartDesigner_AddSeriesGallery_RangeSeriesGroup,
        ChartDesigner_AddSeriesGallery_PieAndDoughnutSeriesGroup,
        ChartDesigner_AddSeriesGallery_FunnelSeriesGroup,
        ChartDesigner_AddSeriesGallery_RadarSeriesGroup,
        ChartDesigner_AddSeriesGallery_PolarSeriesGroup,
        ChartDesigner_AddSeriesGallery_FinancialSeriesGroup,
        ChartDesigner_AddSeriesGallery_GanttSeriesGroup,
        ChartDesigner_AddChartElement_Hint,
        ChartDesigner_Undo_Hint,
        ChartDesigner_Redo_Hint,
        ChartDesigner_ChangeChartType_Hint,

        ChartDesigner_ChartElements_Caption,
        ChartDesigner_ChartElements_AddSeries_Caption,
        ChartDesigner_ChartElements_AddLegend_Caption,
        ChartDesigner_ChartElements_AddPane_Caption,
        ChartDesigner_ChartElements_AddAxisX_Caption,
        ChartDesigner_ChartElements_AddAxisY_Caption,
        ChartDesigner_ChartElements_AddChartTitle_Caption,
        ChartDesigner_ChartElements_AddAnnotation_Caption,

        ChartDesigner_SeriesElements_Caption,
        ChartDesigner_SeriesElements_AddIndicator_Caption,
        ChartDesigner_SeriesElements_AddSeriesTitle_Caption,

        ChartDesigner_AxisElements_Caption,
        ChartDesigner_AxisElements_AddConstantLine_Caption,
        ChartDesigner_AxisElements_AddStrip_Caption,
        ChartDesigner_AxisElements_AddScaleBreak_Caption,

        ChartDesigner_DragDataMembersToCorrespondingCell_Hint,

        /// <summary>
        /// Tree node names for the chart designer: diagram kinds first, then legend, the element
        /// collections and single elements.
        /// </summary>
        ChartDesigner_Tree_Chart,
        ChartDesigner_Tree_SimpleDiagram3D,
        ChartDesigner_Tree_FunnelDiagram3D,
        ChartDesigner_Tree_XYDiagram3D,
        ChartDesigner_Tree_XYDiagram,
        ChartDesigner_Tree_GanttDiagram,
        ChartDesigner_Tree_RadarDiagram,
        ChartDesigner_Tree_PolarDiagram,
        ChartDesigner_Tree_SimpleDiagram,
        ChartDesigner_Tree_SwiftPlotDiagram,
        ChartDesigner_Tree_Legend,
        ChartDesigner_Tree_ChartTitleCollection,
        ChartDesigner_Tree_SeriesTitleCollection,
        ChartDesigner_Tree_AdditionalLegendCollection,
        ChartDesigner_Tree_SeriesCollection,
        ChartDesigner_Tree_IndicatorCollection,
        ChartDesigner_Tree_SwiftPlotSecondaryAxisXCollection,
        ChartDesigner_Tree_SwiftPlotSecondaryAxisYCollection,
        ChartDesigner_Tree_XYDiagramSecondaryAxisXCollection,
        ChartDesigner_Tree_XYDiagramSecondaryAxisYCollection,
        ChartDesigner_Tree_AdditionalPaneCollection,
        ChartDesigner_Tree_StripCollection,
        ChartDesigner_Tree_ConstantLineCollection,
        ChartDesigner_Tree_ScaleBreakCollection,
        ChartDesigner_Tree_AnnotationCollection,
        ChartDesigner_Tree_SeriesPointCollection,
        ChartDesigner_Tree_SeriesTitle,
        ChartDesigner_Tree_ChartTitle,
        ChartDesigner_Tree_SeriesLabel,
        ChartDesigner_Tree_AutoCreatedSeries,

        /// <summary>
        /// The 3D rotation, scrolling, zoom-in and zoom-out entries each come as an ActionName and
        /// ToolTip pair, followed by single entries for moving annotations, 2D scrolling and pie
        /// exploding.
        /// </summary>
        ChartDesigner_Msg3DRotationActionName,
        ChartDesigner_Msg3DRotationToolTip,
        ChartDesigner_Msg3DScrollingActionName,
        ChartDesigner_Msg3DScrollingToolTip,
        ChartDesigner_Msg3DZoomInActionName,
        ChartDesigner_Msg3DZoomInToolTip,
        ChartDesigner_Msg3DZoomOutActionName,
        ChartDesigner_Msg3DZoomOutToolTip,
        ChartDesigner_AnnotationMove,
        ChartDesigner_Msg2DScrollingToolTip,
        ChartDesigner_Msg2DPieExplodingToolTip,

        PivotGrid_FieldSortConditionsEditor_Title,
        PivotGrid_FieldCustomTotalsEditor_Title,
        PivotGrid_FieldsEditor_Title,
        PivotGrid_OLAPConStringEditor_Title,

        RecipientsEditor_Title,

        Parameters,
        Parameters_Add,
        Parameters_EditParameters,
        Parameters_NewParameterEditor_Title,
        ParameterBindingsEditor_Title,
        ParameterBindingsEditor_Sync,
        ParametersEditor_Title,

        DataSource_QueriesEditor_Title,
        DataSource_RelationsEditor_Title,

        ExpressionEditor_Title,

        FilterStringEditor_Title,

        FormatStringEditor_Title,
        FormatStringEditor_Category,
        FormatStringEditor_StandardFormats,
        FormatStringEditor_CustomFormats,
        FormatStringEditor_Sample,

        DataSource_ConfigureConnection,

        SortingSummaryEditor_Title,

        CollectionItems,
        Fields,
        Field,
        SortOrder,

        Properties,
        /// <summary>
        /// The six band names are listed in layout order, from report header down to report footer.
        /// </summary>
        ReportHeader,
        PageHeader,
        GroupHeader,
        GroupFooter,
        PageFooter,
        ReportFooter,

        /// <summary>
        /// General words shared across dialogs and menus, such as message kinds and list-editing
        /// actions.
        /// </summary>
        Error,
        Warning,
        InvalidValue,
        Add,
        Cut,
        Paste,
        Copy,
        Remove,
        Delete,
        MoveUp,
        MoveDown,
        All,
        None,
        DesignInReportWizard,

        /// <summary>
        /// Last member, so it holds the highest value, one less than the member count. Appending
        /// after it is the only change that leaves every existing value unchanged, and a new member
        /// below would need a comma added here. Casting a larger int to this type still compiles
        /// and runs, but Enum.IsDefined returns false for it and ToString returns the digits.
        /// </summary>
        RtlException
    }
}
