// Stand-in for DevExpress.Xpf.Docking MVVMHelper: the attached TargetName that names the layout group a view model's
// document goes to.
using System.Windows;

namespace DevExpress.Xpf.Docking
{
    public static class MVVMHelper
    {
        static readonly DependencyProperty TargetNameProperty = DependencyProperty.RegisterAttached("TargetName", typeof(string), typeof(MVVMHelper));

        public static void SetTargetName(DependencyObject d, string value) => d.SetValue(TargetNameProperty, value);
        public static string GetTargetName(DependencyObject d) => (string)d.GetValue(TargetNameProperty);
    }
}
