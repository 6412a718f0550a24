// Stand-in for DevExpress.Mvvm.UI.Native.ViewGenerator.Model: the design-time model of XAML objects
// (items, their properties and collections, edit scopes) that a designer host implements.
using System;
using System.Collections.Generic;

namespace DevExpress.Mvvm.UI.Native.ViewGenerator.Model
{
    public interface IModelItem
    {
        IModelPropertyCollection Properties { get; }
        IEditingContext Context { get; }
        object GetCurrentValue();
        IModelEditingScope BeginEdit(string description);
    }

    public interface IModelProperty
    {
        IModelItem Value { get; }
        IModelItemCollection Collection { get; }
        IModelItem SetValue(object value);
        void ClearValue();
    }

    public interface IModelPropertyCollection
    {
        IModelProperty this[string propertyName] { get; }
        IModelProperty Find(string propertyName);
    }

    public interface IModelItemCollection : IEnumerable<IModelItem>
    {
        IModelItem Add(object value);
        void Clear();
    }

    public interface IEditingContext
    {
        IModelItem CreateItem(Type type);
    }

    // Changes made inside the scope are kept by Complete and undone by Revert.
    public interface IModelEditingScope : IDisposable
    {
        void Update();
        void Complete();
        void Revert();
    }
}

namespace DevExpress.Mvvm.GridSupport
{
    // ProtocolsMonitor imports this namespace; nothing of it is used yet.
    internal static class NamespaceMarker
    {
    }
}
