// Stand-in for the DevExpress WPF report designer's chart data helpers (DevExpress.Xpf.ReportDesigner): the
// accessors of a series point's values by index, numeric or date-time (ChartDesigner.Native), and the data member
// sets of a series and a chart (XRDiagram.Native). Small working replacements.
using System;
using DevExpress.XtraCharts;

namespace DevExpress.Xpf.Reports.UserDesigner.ChartDesigner.Native
{
    /// <summary>The values of a series point, by index.</summary>
    public interface IPointValuesAccessor
    {
        object this[int index] { get; set; }
    }

    public class NumericPointValuesAccessor : IPointValuesAccessor
    {
        readonly SeriesPoint point;

        public NumericPointValuesAccessor(SeriesPoint point) { this.point = point; }

        public object this[int index]
        {
            get { return point.Values[index]; }
            set
            {
                var values = (double[])point.Values.Clone();
                values[index] = Convert.ToDouble(value);
                point.Values = values;
                point.IsEmpty = false;
            }
        }
    }

    public class DateTimePointValuesAccessor : IPointValuesAccessor
    {
        readonly SeriesPoint point;

        public DateTimePointValuesAccessor(SeriesPoint point) { this.point = point; }

        public object this[int index]
        {
            get { return point.DateTimeValues[index]; }
            set
            {
                var values = (DateTime[])point.DateTimeValues.Clone();
                values[index] = Convert.ToDateTime(value);
                point.DateTimeValues = values;
                point.IsEmpty = false;
            }
        }
    }
}

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native
{
    /// <summary>The members of a data source a series takes its arguments, values, colours and tool tips from.</summary>
    public interface ISeriesDataMembers
    {
        string ArgumentDataMember { get; }
        string ValueDataMember { get; }
        string ColorDataMember { get; }
        string ToolTipHindDataMember { get; }
    }

    /// <summary>A chart's data members: those of its series template and the member its series are made from.</summary>
    public interface IChartDataMembers : ISeriesDataMembers
    {
        string SeriesDataMember { get; }
    }
}
