// Stand-in for DevExpress.Xpf.Core.DependencyPropertyManager: registers dependency properties (as
// DependencyProperty does).
using System;
using System.Windows;

namespace DevExpress.Xpf.Core
{
    public static class DependencyPropertyManager
    {
        public static DependencyProperty Register(string name, Type propertyType, Type ownerType, PropertyMetadata metadata)
        {
            return DependencyProperty.Register(name, propertyType, ownerType, metadata);
        }
    }
}
