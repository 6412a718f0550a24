/*
 * Collection editor for recipients that allows extended selection and creates each new entry as a
 * default Recipient.
 */
using System.Drawing.Design;
using DevExpress.Mvvm.UI.Native;
using DevExpress.Xpf.Diagram.Native;
using DevExpress.XtraPrinting;

namespace DevExpress.Xpf.Reports.UserDesigner.Editors {
	public class RecipientCollectionUITypeEditor : ExtendedSelectionCollectionEditor {
		static RecipientCollectionUITypeEditor() {
			DependencyPropertyRegistrator<RecipientCollectionUITypeEditor>.New()
				.OverrideDefaultStyleKey();
		}
		public override object CreateItem() {
			return new Recipient();
		}
	}
}
