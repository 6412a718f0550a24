// Stand-in for DevExpress.Mvvm.POCO.ViewModelExtensions: whether code runs in a designer.
using System.ComponentModel;
using System.Windows;

namespace DevExpress.Mvvm.POCO
{
    public static class ViewModelExtensions
    {
        /// <summary>For an element its own design-mode flag, otherwise whether the process runs in a designer.</summary>
        public static bool IsInDesignMode(this object viewModel)
        {
            var element = viewModel as DependencyObject;
            return DesignerProperties.GetIsInDesignMode(element ?? new DependencyObject());
        }
    }
}
