/*
 * A Decorator subclass that declares no members, so it behaves as a plain Decorator.
 */
using System.Windows.Controls;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
	public class SizeOptimizer : Decorator {
	}
}
