/*
 * Makes a XAML markup extension that, when WPF evaluates it, returns the localized diagram string
 * for the identifier given to its constructor.
 */
using System;
using System.Windows.Markup;
using DevExpress.Diagram.Core.Localization;

namespace DevExpress.Xpf.Diagram {
    public class DiagramControlLocalizedStringExtension : MarkupExtension {
        DiagramControlStringId stringID;
        /// <summary>
        /// The identifier is stored and read again on each ProvideValue call.
        /// </summary>
        public DiagramControlLocalizedStringExtension(DiagramControlStringId stringID) {
            this.stringID = stringID;
        }
        public override object ProvideValue(IServiceProvider serviceProvider) {
            // The service provider is ignored, so the result depends only on the stored identifier
            // and the active localizer.
            return DiagramControlLocalizer.GetString(stringID);
        }
    }
}
