/*
 * Attaches to a BaseEdit and checks its value as a format string each time the editor raises
 * Validate. When AllowNull is true, a null value skips the check. Otherwise the value goes to the
 * format-string validator. An ArgumentNullException or FormatException marks the input invalid and
 * uses the exception message as the error text. No other exception type is caught here.
 */
using System;
using DevExpress.Mvvm.UI.Interactivity;
using DevExpress.XtraPrinting.Native;
using System.Windows;
using DevExpress.Xpf.Editors;
using DevExpress.Xpf.Editors.Validation;

namespace DevExpress.Xpf.Reports.UserDesigner.Native {
    public class FormatStringValidationBehavior : Behavior<BaseEdit> {
        public static readonly DependencyProperty AllowNullProperty = DependencyProperty.Register("AllowNull", typeof(bool), typeof(FormatStringValidationBehavior), new PropertyMetadata(false));
        public bool AllowNull {
            get { return (bool)GetValue(AllowNullProperty); }
            set { SetValue(AllowNullProperty, value); }
        }
        protected override void OnAttached() {
            base.OnAttached();
            // Paired with the removal in OnDetaching, so a detached behavior stops validating that
            // editor.
            AssociatedObject.Validate += OnValidate;
        }
        protected override void OnDetaching() {
            AssociatedObject.Validate -= OnValidate;
            base.OnDetaching();
        }
        internal void OnValidate(object sender, ValidationEventArgs e) {
            if (e.Value == null && AllowNull)
                return;
            try {
                // A non-string value becomes null through "as". AllowNull skips only a value that
                // is truly null, so a non-string value is still checked, as null.
                StringHelper.ValidateFormatString(e.Value as string);
            }
            catch (ArgumentNullException exception) {
                FailValidation(e, exception);
            }
            catch (FormatException exception) {
                FailValidation(e, exception);
            }
        }
        void FailValidation(ValidationEventArgs e, Exception exception) {
            e.IsValid = false;
            e.ErrorContent = exception.Message;
        }
    }
}
