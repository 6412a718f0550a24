/*
 * Lets callers raise DataBindingsInvalidated on the invalidator that a shared WrappersManager maps
 * to an XRControl, using a factory that creates new invalidators.
 */
using System;
using DevExpress.XtraReports.UI;

namespace DevExpress.Xpf.Reports.UserDesigner.Native.ReportExtensions {
	public class XRControlInvalidator {
		/// <summary>
		/// A public field rather than an event, so any holder can assign it or raise it directly.
		/// </summary>
		public EventHandler DataBindingsInvalidated;
		public void InvalidateDataBindings() {
			if(DataBindingsInvalidated != null)
				DataBindingsInvalidated(this, EventArgs.Empty);
		}
		static readonly WrappersManager<XRControl, XRControlInvalidator> invalidators = new WrappersManager<XRControl, XRControlInvalidator>();
		public static void GetInvalidator(XRControl xrControl, out XRControlInvalidator invalidator) {
			invalidator = invalidators.Wrap(xrControl, _ => new XRControlInvalidator());
		}
	}
}
