/*
 * Lets StringIdConverter resolve diagram string identifiers through
 * DiagramControlLocalizer.Active, which is read on each property access.
 */
using System.Windows.Controls;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.Xpf.Core;
using DevExpress.Utils.Localization;
using DevExpress.Diagram.Core.Localization;

namespace DevExpress.Xpf.Diagram {
    public class DiagramStringIdConverter : StringIdConverter<DiagramControlStringId> {
        protected override XtraLocalizer<DiagramControlStringId> Localizer { get { return DiagramControlLocalizer.Active; } }
    }
}
