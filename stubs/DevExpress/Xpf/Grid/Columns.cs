// Stand-in for DevExpress.Xpf.Grid columns and bands (BaseColumn, BandBase, ColumnBase, GridColumn, TreeListColumn and
// their collections): a column shows the field named by FieldName, with its header, width, template, editing and
// sorting switches; a band heads a group of columns.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using DevExpress.Utils;
using DevExpress.Xpf.Editors.Settings;

namespace DevExpress.Xpf.Grid
{
    /// <summary>What columns and bands share: the header and its tool tip.</summary>
    public abstract class BaseColumn : FrameworkContentElement
    {
        public static readonly DependencyProperty HeaderProperty = DependencyProperty.Register(nameof(Header), typeof(object), typeof(BaseColumn));
        public static readonly DependencyProperty HeaderToolTipProperty = DependencyProperty.Register(nameof(HeaderToolTip), typeof(object), typeof(BaseColumn));

        public object Header { get => GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public object HeaderToolTip { get => GetValue(HeaderToolTipProperty); set => SetValue(HeaderToolTipProperty, value); }
    }

    /// <summary>A band: a header over a group of columns.</summary>
    public abstract class BandBase : BaseColumn
    {
    }

    public abstract class ColumnBase : BaseColumn
    {
        public static readonly DependencyProperty FieldNameProperty = DependencyProperty.Register(nameof(FieldName), typeof(string), typeof(ColumnBase));
        public static readonly DependencyProperty HorizontalHeaderContentAlignmentProperty = DependencyProperty.Register(nameof(HorizontalHeaderContentAlignment), typeof(HorizontalAlignment), typeof(ColumnBase));
        public static readonly DependencyProperty AllowEditingProperty = DependencyProperty.Register(nameof(AllowEditing), typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));
        public static readonly DependencyProperty AllowSortingProperty = DependencyProperty.Register(nameof(AllowSorting), typeof(DefaultBoolean), typeof(ColumnBase), new PropertyMetadata(DefaultBoolean.Default));
        public static readonly DependencyProperty CellStyleProperty = DependencyProperty.Register(nameof(CellStyle), typeof(Style), typeof(ColumnBase));
        public static readonly DependencyProperty CellTemplateProperty = DependencyProperty.Register(nameof(CellTemplate), typeof(DataTemplate), typeof(ColumnBase));
        public static readonly DependencyProperty EditSettingsProperty = DependencyProperty.Register(nameof(EditSettings), typeof(BaseEditSettings), typeof(ColumnBase));
        public static readonly DependencyProperty VisibleIndexProperty = DependencyProperty.Register(nameof(VisibleIndex), typeof(int), typeof(ColumnBase), new PropertyMetadata(-1));
        public static readonly DependencyProperty WidthProperty = DependencyProperty.Register(nameof(Width), typeof(double), typeof(ColumnBase), new PropertyMetadata(double.NaN));
        public static readonly DependencyProperty MaxWidthProperty = DependencyProperty.Register(nameof(MaxWidth), typeof(double), typeof(ColumnBase), new PropertyMetadata(double.PositiveInfinity));
        public static readonly DependencyProperty MarginProperty = DependencyProperty.Register(nameof(Margin), typeof(Thickness), typeof(ColumnBase));

        public string FieldName { get => (string)GetValue(FieldNameProperty); set => SetValue(FieldNameProperty, value); }
        /// <summary>The type of values an unbound column holds; Bound for a column that shows a field of the rows.</summary>
        public UnboundColumnType UnboundType { get; set; }
        public bool IsUnbound => UnboundType != UnboundColumnType.Bound;
        public HorizontalAlignment HorizontalHeaderContentAlignment { get => (HorizontalAlignment)GetValue(HorizontalHeaderContentAlignmentProperty); set => SetValue(HorizontalHeaderContentAlignmentProperty, value); }
        public DefaultBoolean AllowEditing { get => (DefaultBoolean)GetValue(AllowEditingProperty); set => SetValue(AllowEditingProperty, value); }
        public DefaultBoolean AllowSorting { get => (DefaultBoolean)GetValue(AllowSortingProperty); set => SetValue(AllowSortingProperty, value); }
        public Style CellStyle { get => (Style)GetValue(CellStyleProperty); set => SetValue(CellStyleProperty, value); }
        public DataTemplate CellTemplate { get => (DataTemplate)GetValue(CellTemplateProperty); set => SetValue(CellTemplateProperty, value); }
        public BaseEditSettings EditSettings { get => (BaseEditSettings)GetValue(EditSettingsProperty); set => SetValue(EditSettingsProperty, value); }
        public int VisibleIndex { get => (int)GetValue(VisibleIndexProperty); set => SetValue(VisibleIndexProperty, value); }

        /// <summary>The width in pixels; "Auto" (NaN) fits the content.</summary>
        [TypeConverter(typeof(LengthConverter))]
        public double Width { get => (double)GetValue(WidthProperty); set => SetValue(WidthProperty, value); }

        public double MaxWidth { get => (double)GetValue(MaxWidthProperty); set => SetValue(MaxWidthProperty, value); }
        public Thickness Margin { get => (Thickness)GetValue(MarginProperty); set => SetValue(MarginProperty, value); }

        /// <summary>The data control whose Columns hold this column.</summary>
        internal DataControlBase OwnerControl { get; set; }

        /// <summary>The type of the field the column shows, read from the rows of its data control.</summary>
        public Type FieldType
        {
            get
            {
                var row = OwnerControl?.GetRow(0);
                return row == null || FieldName == null ? typeof(object) : row.GetType().GetProperty(FieldName)?.PropertyType ?? typeof(object);
            }
        }
    }

    public class GridColumn : ColumnBase
    {
    }

    public class TreeListColumn : ColumnBase
    {
    }

    /// <summary>The columns of a data control; a column added knows its control.</summary>
    public class ColumnCollection<TColumn> : ObservableCollection<TColumn> where TColumn : ColumnBase
    {
        readonly DataControlBase owner;

        internal ColumnCollection(DataControlBase owner)
        {
            this.owner = owner;
        }

        public TColumn this[string fieldName] => this.FirstOrDefault(c => c.FieldName == fieldName);

        protected override void InsertItem(int index, TColumn item)
        {
            item.OwnerControl = owner;
            base.InsertItem(index, item);
        }
    }

}
