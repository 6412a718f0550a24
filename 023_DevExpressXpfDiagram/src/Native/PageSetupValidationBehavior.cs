/*
 * Exposes a tab control's validation-error state as a public HasValidationError property that
 * other markup can bind to. On attach it binds the private HasError property, one way, to
 * ValidationService.HasValidationError on the tab control. HasError's change callback copies each
 * new value into HasValidationError. Detaching clears that binding.
 */
using System.Windows;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.Xpf.Core;
using System.Windows.Data;
using DevExpress.Xpf.Editors;
using System.Diagnostics.CodeAnalysis;
using DevExpress.Mvvm.UI.Interactivity.Internal;
namespace DevExpress.Xpf.Diagram.Native {
    public class PageSetupValidationBehavior : Behavior<DXTabControl> {
        public PageSetupValidationBehavior() {
            // Runs the behavior in the designer as well as at run time.
            InteractionHelper.SetBehaviorInDesignMode(this, InteractionBehaviorInDesignMode.AsWellAsNotInDesignMode);
        }
        public static readonly DependencyProperty HasValidationErrorProperty =
            DependencyProperty.Register("HasValidationError", typeof(bool), typeof(PageSetupValidationBehavior), new PropertyMetadata(false));
        /// <summary>
        /// Private and without a wrapper, so only the binding can drive it; its callback is the
        /// only path that updates HasValidationError.
        /// </summary>
        static readonly DependencyProperty HasErrorProperty =
            DependencyProperty.Register("HasError", typeof(bool), typeof(PageSetupValidationBehavior), new PropertyMetadata(false,
                (d, e) => ((PageSetupValidationBehavior)d).PropertyChanged((bool)e.NewValue)));
        public bool HasValidationError {
            get { return (bool)GetValue(HasValidationErrorProperty); }
            set { SetValue(HasValidationErrorProperty, value); }
        }
        protected override void OnAttached() {
            base.OnAttached();
            BindingOperations.SetBinding(this, HasErrorProperty, new Binding {
                Path = new PropertyPath(ValidationService.HasValidationErrorProperty),
                Source = AssociatedObject,
                Mode = BindingMode.OneWay,
                UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
            });
        }
        void PropertyChanged(bool NewValue) { HasValidationError = NewValue; }
        protected override void OnDetaching() {
            // Cleared before base detaching so the callback stops copying values for a control
            // that is no longer attached.
            BindingOperations.ClearBinding(this, HasErrorProperty);
            base.OnDetaching();
        }
    }
}
