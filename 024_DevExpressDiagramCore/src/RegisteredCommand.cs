/*
 * Named command identifiers: the base class stores the name and returns it from ToString, and the
 * generic and non-generic variants add nothing else.
 */
namespace DevExpress.Diagram.Core {
	public abstract class DiagramCommandBase {
		readonly string name;
		/// <summary>
		/// The name may be null, since both subclasses default to null, so ToString can return
		/// null.
		/// </summary>
		public DiagramCommandBase(string name) {
			this.name = name;
		}
		public override string ToString() {
			return name;
		}
	}
	public class DiagramCommand<T> : DiagramCommandBase {
		public DiagramCommand(string name = null)
			: base(name) {
		}
	}
	public class DiagramCommand : DiagramCommandBase {
		public DiagramCommand(string name = null)
			: base(name) {
		}
	}
}
