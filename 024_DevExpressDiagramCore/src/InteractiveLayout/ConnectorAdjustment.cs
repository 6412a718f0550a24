/*
 * Describes a pending change to a connector's route points and its begin and end points, and
 * writes that change into a transaction. HasChanges compares the stored values with the
 * connector's current ones, and Items reports only the connector. Apply always writes the point
 * list. For each end given a value, it then writes that point and clears the end's item finder,
 * which frees that end from any item.
 */
using System.Collections.Generic;
using System.Linq;
using DevExpress.Diagram.Core.Native;
using DevExpress.Utils;

namespace DevExpress.Diagram.Core.InteractiveLayout {
	sealed class ConnectorAdjustment : IAdjustment {
		readonly IDiagramConnector connector;
		/// <summary>
		/// A null end point leaves that end untouched, both in HasChanges and in Apply.
		/// </summary>
		readonly System.Windows.Point? beginPoint, endPoint;
		readonly DiagramPointCollection points;

		public ConnectorAdjustment(IDiagramConnector connector, System.Windows.Point? beginPoint, System.Windows.Point? endPoint, DiagramPointCollection points) {
			this.connector = connector;
			this.beginPoint = beginPoint;
			this.endPoint = endPoint;
			this.points = points;
		}
		bool IAdjustment.HasChanges {
			// Any difference in the points, including their count, is a change. A free
			// end also counts as changed when the connector is still attached to an item at that
			// end.
			get { return connector.Points.Count() != points.Count() || connector.Points.Zip(points, (x, y) => x != y).Any(x => x) || (beginPoint != null && (beginPoint != connector.BeginPoint || connector.Controller().BeginItemFinder != null)) || (endPoint != null && (endPoint != connector.EndPoint || connector.Controller().EndItemFinder != null)); }
		}
		IEnumerable<IDiagramItem> IAdjustment.Items {
			get {
				yield return connector;
			}
		}
		void IAdjustment.Apply(ITransaction transaction) {
			// The point list is written first; each end value is then written only when present,
			// begin before end.
			DiagramPropertyActions.SetItemProperty(transaction, connector, points, DiagramConnectorActions.PointsProperty);
			var setPhatoPoint = new System.Action<ConnectorPointType, System.Windows.Point?>((pointType, point) => {
				if(point.HasValue) {
					DiagramPropertyActions.SetItemProperty(transaction, connector, point.Value, DiagramConnectorItemExtensions.GetPointProperty(pointType));
					// Setting the finder to null is what makes a given end free, which is why
					// HasChanges counts an attached end as changed.
					DiagramPropertyActions.SetItemProperty(transaction, connector, null, DiagramConnectorItemExtensions.GetItemFinderProperty(pointType));
				}
			});
			setPhatoPoint(ConnectorPointType.Begin, beginPoint);
			setPhatoPoint(ConnectorPointType.End, endPoint);
		}
	}
}
