/*
 * Gives diagram containers a single Child that is backed by the base container's item list, so
 * content nested in XAML becomes that child.
 */
using System.Linq;
using DevExpress.Diagram.Core;
using System.Windows.Markup;
using DevExpress.Mvvm.Native;

namespace DevExpress.Xpf.Diagram {
    [ContentProperty("Child")]
    public abstract class DiagramDecoratorBase : BaseDiagramContainer {
       
        protected DiagramDecoratorBase()
            : base() {
        }

        public DiagramItem Child {
            // The getter returns null when the list is empty. The setter clears the list first, so
            // it never holds more than one item through this property, and null just empties it.
            get {return InternalItems.FirstOrDefault();} set {
                InternalItems.Clear();
                if (value != null)
                    InternalItems.Add(value);
            }
        }
    }
}
