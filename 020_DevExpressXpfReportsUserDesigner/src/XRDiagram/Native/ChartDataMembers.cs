/*
 * Holds the data member names that a chart series binds to: argument, value, color and
 * ToolTipHind, with ChartDataMembers adding the series data member. The parameterless constructors
 * set every name to an empty string. All fields are readonly, so the names are fixed once
 * constructed.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram.Native {
	public class SeriesDataMembers : ISeriesDataMembers {
		readonly string argumentDataMember, valueDataMember, colorDataMember, toolTipHindDataMember;
		public SeriesDataMembers()
			: this(string.Empty, string.Empty, string.Empty, string.Empty) {
		}
		public SeriesDataMembers(string argumentDataMember, string valueDataMember, string colorDataMember, string toolTipHindDataMember) {
			this.argumentDataMember = argumentDataMember;
			this.valueDataMember = valueDataMember;
			this.colorDataMember = colorDataMember;
			this.toolTipHindDataMember = toolTipHindDataMember;
		}
		public string ArgumentDataMember { get { return argumentDataMember; } }
		public string ValueDataMember { get { return valueDataMember; } }
		public string ColorDataMember { get { return colorDataMember; } }
		public string ToolTipHindDataMember { get { return toolTipHindDataMember; } }
	}
	public class ChartDataMembers : SeriesDataMembers, IChartDataMembers {
		readonly string seriesDataMember;
		public ChartDataMembers()
			: base(string.Empty, string.Empty, string.Empty, string.Empty) {
			// This is assigned in the body because the base constructor takes only the four series
			// members.
			seriesDataMember = string.Empty;
		}
		public ChartDataMembers(string seriesDataMember, string argumentDataMember, string valueDataMember, string colorDataMember, string toolTipHindDataMember)
			: base(argumentDataMember, valueDataMember, colorDataMember, toolTipHindDataMember) {
			this.seriesDataMember = seriesDataMember;
		}
		public string SeriesDataMember { get { return seriesDataMember; } }
	}
}
