/*
 * A WPF control that exposes a caption, a collection of join conditions and a validity flag as
 * dependency properties, so that a template can bind to one relation's data and display it.
 */
namespace DevExpress.Xpf.Reports.UserDesigner.Editors.Native {
    using System.Windows;
    using System.Windows.Controls;
    using DevExpress.Mvvm.POCO;
    using DevExpress.Mvvm.UI.Native;
    using DevExpress.Xpf.DataAccess.DataSourceWizard;
    using DevExpress.Mvvm.Native;
    public class RelationControl : Control {
        public static readonly DependencyProperty CaptionProperty;
        public static readonly DependencyProperty ConditionsProperty;
        public static readonly DependencyProperty IsValidProperty;
        static RelationControl() {
            // Conditions defaults to null rather than an empty collection, and IsValid defaults to
            // false. A template must therefore handle a missing collection until a caller assigns
            // one.
            DependencyPropertyRegistrator<RelationControl>.New()
                .Register(d => d.Caption, out CaptionProperty, default(string))
                .Register(d => d.Conditions, out ConditionsProperty, default(System.Collections.ObjectModel.ObservableCollection<JoinEditorItem>))
                .Register(d => d.IsValid, out IsValidProperty, false)
                .OverrideDefaultStyleKey();
        }
        public string Caption {
            get { return (string)GetValue(CaptionProperty); }
            set { SetValue(CaptionProperty, value); }
        }
        public System.Collections.ObjectModel.ObservableCollection<JoinEditorItem> Conditions {
            get { return (System.Collections.ObjectModel.ObservableCollection<JoinEditorItem>)GetValue(ConditionsProperty); }
            set { SetValue(ConditionsProperty, value); }
        }
        public bool IsValid {
            get { return (bool)GetValue(IsValidProperty); }
            set { SetValue(IsValidProperty, value); }
        }
    }
}
