/*
 * Declares one enumeration whose members name item styles for auto-size modes, container header
 * and body paddings, image scales, page orientations and page sizes. Every option appears twice,
 * as an ItemStyle name directly followed by its ItemStyleBase counterpart. That gives 72 members,
 * numbered 0 through 71 in declaration order. No member sets an explicit value, so each number
 * comes only from its position.
 */
using System.Windows;
using System.Windows.Controls;
namespace DevExpress.Xpf.Diagram.Themes {
    /// <summary>
    /// Values are implicit, so inserting or reordering a member renumbers every member after it,
    /// and any stored or serialized number would then map to a different name.
    /// </summary>
    public enum DesignerControlSourceItemsThemeKeys {
        AutoSize_AutoSizeItemStyle,
        AutoSize_AutoSizeItemStyleBase,
        AutoSize_FillItemStyle,
        AutoSize_FillItemStyleBase,
        AutoSize_NoneItemStyle,
        AutoSize_NoneItemStyleBase,
        /// <summary>
        /// Padding names run P0, P12, P16, P24, P32, P4, P8, which is textual rather than numeric
        /// order. This member is 6, coming after the six AutoSize members numbered 0 through 5.
        /// </summary>
        ContainerHeaderPadding_P0ItemStyle,
        ContainerHeaderPadding_P0ItemStyleBase,
        ContainerHeaderPadding_P12ItemStyle,
        ContainerHeaderPadding_P12ItemStyleBase,
        ContainerHeaderPadding_P16ItemStyle,
        ContainerHeaderPadding_P16ItemStyleBase,
        ContainerHeaderPadding_P24ItemStyle,
        ContainerHeaderPadding_P24ItemStyleBase,
        ContainerHeaderPadding_P32ItemStyle,
        ContainerHeaderPadding_P32ItemStyleBase,
        ContainerHeaderPadding_P4ItemStyle,
        ContainerHeaderPadding_P4ItemStyleBase,
        ContainerHeaderPadding_P8ItemStyle,
        ContainerHeaderPadding_P8ItemStyleBase,
        ContainerPadding_P0ItemStyle,
        ContainerPadding_P0ItemStyleBase,
        ContainerPadding_P12ItemStyle,
        ContainerPadding_P12ItemStyleBase,
        ContainerPadding_P16ItemStyle,
        ContainerPadding_P16ItemStyleBase,
        ContainerPadding_P24ItemStyle,
        ContainerPadding_P24ItemStyleBase,
        ContainerPadding_P32ItemStyle,
        ContainerPadding_P32ItemStyleBase,
        ContainerPadding_P4ItemStyle,
        ContainerPadding_P4ItemStyleBase,
        ContainerPadding_P8ItemStyle,
        ContainerPadding_P8ItemStyleBase,
        /// <summary>
        /// The image scale members start at 34 and keep the listed order, with 1_5 before 1, so
        /// they are not sorted by size.
        /// </summary>
        ImageToolsSetImageScale_0_25ItemStyle,
        ImageToolsSetImageScale_0_25ItemStyleBase,
        ImageToolsSetImageScale_0_5ItemStyle,
        ImageToolsSetImageScale_0_5ItemStyleBase,
        ImageToolsSetImageScale_0_75ItemStyle,
        ImageToolsSetImageScale_0_75ItemStyleBase,
        ImageToolsSetImageScale_1_5ItemStyle,
        ImageToolsSetImageScale_1_5ItemStyleBase,
        ImageToolsSetImageScale_1ItemStyle,
        ImageToolsSetImageScale_1ItemStyleBase,
        ImageToolsSetImageScale_2ItemStyle,
        ImageToolsSetImageScale_2ItemStyleBase,
        ImageToolsSetImageScale_4ItemStyle,
        ImageToolsSetImageScale_4ItemStyleBase,
        PageOrientation_HorizontalItemStyle,
        PageOrientation_HorizontalItemStyleBase,
        PageOrientation_VerticalItemStyle,
        PageOrientation_VerticalItemStyleBase,
        /// <summary>
        /// The PageSize members begin at 52 here and end with PageSize_TabloidItemStyleBase at 71.
        /// </summary>
        PageSize_A3ItemStyle,
        PageSize_A3ItemStyleBase,
        PageSize_A4ItemStyle,
        PageSize_A4ItemStyleBase,
        PageSize_A5ItemStyle,
        PageSize_A5ItemStyleBase,
        PageSize_B4ItemStyle,
        PageSize_B4ItemStyleBase,
        PageSize_B5ItemStyle,
        PageSize_B5ItemStyleBase,
        PageSize_ExecutiveItemStyle,
        PageSize_ExecutiveItemStyleBase,
        PageSize_LegalItemStyle,
        PageSize_LegalItemStyleBase,
        PageSize_LetterItemStyle,
        PageSize_LetterItemStyleBase,
        PageSize_StatementItemStyle,
        PageSize_StatementItemStyleBase,
        PageSize_TabloidItemStyle,
        PageSize_TabloidItemStyleBase,
    }
}
