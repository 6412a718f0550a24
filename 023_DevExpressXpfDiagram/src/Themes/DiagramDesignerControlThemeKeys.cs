/*
 * Declares one enumeration of 58 style, template and size names for tool buttons, font editors,
 * canvas, image, layout, view and panel bar items, numbered 0 through 57 by position. The //
 * headings inside it only group members for readers and have no effect on the values.
 */
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Diagram.Themes {
    public enum DiagramDesignerControlThemeKeys {
        PointerToolStyle,
        ConnectorToolStyle,
        RectangleToolStyle,
        EllipseToolStyle,
        RightTriangleToolStyle,
        HexagonToolStyle,
        LiveResizingButtonStyle,
        SnapToGridButtonStyle,
        SnapToItemsButtonStyle,
        EmptySelectionButtonStyle,
        SnapDistanceEditorStyle,
        FontFamilySelectorStyle,
        FontSizeSelectorStyle,
        FontBoldButtonStyle,
        FontItalicButtonStyle,
        FontUnderlineButtonStyle,
        FontStrikethroughButtonStyle,
        FontBackgroundSplitButtonStyle,
        FontForegroundSplitButtonStyle,
        FontFamilyEditorWidth,
        FontSizeEditorWidth,

        /// <summary>
        /// This member has value 21, after the 21 members above it. Blank lines and headings do not
        /// skip numbers, so PageSizeBarItemStyle is 22.
        /// </summary>
        ThemeSelectorGalleryItemStyle,

        //Canvas
        PageSizeBarItemStyle,
        GridSizeBarItemStyle,
        CanvasAutoSizeBarItemStyle,
        PaperOrientationBarItemStyle,

        //Shape Attributes
        ShapeBackgroundColorSplitButtonStyle,
        ShapeForegroundColorSplitButtonStyle,
        ShapeStrokeColorSplitButtonStyle,

        //Image
        ImageToolsStretchModeStyle,

        //Containers        
        InsertContainerButtonStyle,

        //Image Tools
        ImageToolsResetToOriginalSizeStyle,
        ImageToolsSetImageScaleItemStyle,

        //LayoutSettings
        ReLayoutStyle,

        //ReLayout Elements
        ReLayoutTreeStyle,
        ReLayoutTipOverTreeHeaderStyle,
        ReLayoutSugiyamaStyle,
        ReLayoutCircularHeaderStyle,

        /// <summary>
        /// Value 38. The members from here on have no heading comment, yet they continue the same
        /// numbering without a gap.
        /// </summary>
        SetPageSizeButtonStyle,
        FitToPage,
        FitToWidth,
        FitToDrawingButtonStyle,

        ShowGridItemStyle,
        ShowRulerItemStyle,
        ShowPageBreaksItemStyle,
        MenuSeparatorStyle,
        FontRibbonGroupSeparatorStyle,
        ExportAsStyle,
        PrintMenuStyle,

        ContainerPaddingBarItemStyle, 
        ContainerHeaderPaddingBarItemStyle,
        ShowContainerHeaderStyle,
        ImageToolsBringToFrontContainerStyle,
        ImageToolsSendToBackContainerStyle,
        ImageToolsRotateStyle,

        PanesStyle,
        ShapesPanelStyle,
        /// <summary>
        /// Last member, value 57. It has no trailing comma, so appending a member requires adding
        /// one here.
        /// </summary>
        PropertiesPanelStyle
    }
}
