/*
 * Turns an array of connection point positions into indexed view models and publishes them through
 * a read-only dependency property, so a template can bind to each point's position and ordinal.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using DevExpress.Diagram.Core;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Mvvm.UI;
using System.Linq;
using DevExpress.Utils;
using DevExpress.Xpf.Diagram.Themes;

namespace DevExpress.Xpf.Diagram {
	public class ConnectionPointViewModel : ImmutableObject {
		public ConnectionPointViewModel(Point position, int index) {
			Index = index;
			Position = position;
		}
		public int Index { get; private set; }
		public Point Position { get; private set; }
	}
	public class ConnectionPointsAdorner : Control<ConnectionPointsAdorner>, IConnectionPointsAdorner {
		public static readonly DependencyProperty PointsProperty;

		static ConnectionPointsAdorner() {
			var registrator = DependencyPropertyRegistrator<ConnectionPointsAdorner>.New();
			// Registration yields both the public property and the private key, and only the key
			// can write, so Points changes only through Update.
			registrator.RegisterReadOnly(d => d.Points, out PointsPropertyKey, out PointsProperty, null);
		}
		static readonly DependencyPropertyKey PointsPropertyKey;
		void IConnectionPointsAdorner.Update(Point[] points) {
			// Each point keeps its array position as Index; for example, input [(0,0),(10,5)]
			// gives indices 0 and 1. A null array throws inside Select.
			Points = points.Select((x, i) => new ConnectionPointViewModel(x, i)).ToArray();
		}
		public ConnectionPointViewModel[] Points {
			get { return (ConnectionPointViewModel[])GetValue(PointsProperty); }
			private set { SetValue(PointsPropertyKey, value); }
		}
	}
}
