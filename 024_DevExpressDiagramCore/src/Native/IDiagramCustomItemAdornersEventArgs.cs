/*
 * Event data where handlers may read or replace an item's adorner sequence.
 */
using System.Collections.Generic;

namespace DevExpress.Diagram.Core.Native {
    public interface IDiagramCustomItemAdornersEventArgs {
        IDiagramItem Item { get; }
        IEnumerable<IAdorner> Adorners { get; set; }
    }
}
