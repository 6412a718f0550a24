// Stand-in for DevExpress.Xpf.Reports.UserDesigner.XRDiagram.XRPropertyModel<T> (DevExpress.Xpf.ReportDesigner): one
// property of a report object as an item shows it. Reading gives the current value; writing sets it as an undo
// step of the item's diagram (directly when the item is in no diagram) and tells listeners it changed.
using System;
using System.ComponentModel;
using DevExpress.Utils;

namespace DevExpress.Xpf.Reports.UserDesigner.XRDiagram
{
    public class XRPropertyModel<T> : INotifyPropertyChanged
    {
        readonly object xrObject;
        readonly Func<PropertyDescriptor> getProperty;
        readonly Func<T> getValue;
        readonly Action<T> setValue;
        readonly Func<XRDiagramControl> getDiagram;

        public XRPropertyModel(object xrObject, Func<PropertyDescriptor> getProperty, string name, Func<T> getValue, Action<T> setValue, Func<XRDiagramControl> getDiagram, TypeConverter typeConverter)
        {
            this.xrObject = xrObject;
            this.getProperty = getProperty;
            Name = name;
            this.getValue = getValue;
            this.setValue = setValue;
            this.getDiagram = getDiagram;
            TypeConverter = typeConverter;
        }

        public string Name { get; private set; }
        public TypeConverter TypeConverter { get; private set; }
        public PropertyDescriptor Property { get { return getProperty(); } }
        public event EventHandler ValueChanged;
        public event PropertyChangedEventHandler PropertyChanged;

        public T Value
        {
            get { return getValue(); }
            set
            {
                if (Equals(getValue(), value))
                    return;
                XRDiagramControl diagram = getDiagram();
                if (diagram == null)
                    Set(value);
                else
                    diagram.UndoManager.Execute(transaction => transaction.Execute(new object[] { value }, redo => Swap(redo), undo => Swap(undo)));
            }
        }

        object[] Swap(object[] state)
        {
            T old = getValue();
            Set((T)state[0]);
            return new object[] { old };
        }

        void Set(T value)
        {
            setValue(value);
            ValueChanged?.Invoke(this, EventArgs.Empty);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Value)));
        }
    }
}
