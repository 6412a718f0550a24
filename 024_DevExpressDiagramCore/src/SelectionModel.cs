/*
 * Acts as a component whose properties are whatever the supplied provider exposes. GetProperties
 * hands back the provider's collection. The get and set helpers turn a property expression into a
 * name, look up that descriptor, and read or write it with this model as the component. Change
 * notifications go through an explicitly stored delegate.
 */
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq.Expressions;
using DevExpress.Diagram.Core.Native;
using DevExpress.Internal;
using DevExpress.Utils;
namespace DevExpress.Diagram.Core {
    [DebuggerDisplay("{GetType()}")]
    public sealed class SelectionModel<T> : CustomTypeDescriptorBase, INotifyPropertyChanged, IRaisePropertyChangedMultiModel, IMultiModel {
        readonly IPropertiesProvider propertiesProvider;
        public SelectionModel(IPropertiesProvider multiproperties) {
            this.propertiesProvider = multiproperties;
        }
        event PropertyChangedEventHandler propertyChanged;
        public event PropertyChangedEventHandler PropertyChanged {
            add { propertyChanged += value; }
            remove { propertyChanged -= value; }
        }
        /// <summary>
        /// Static so other code can raise the event through a handler it holds. By
        /// INotifyPropertyChanged convention, an empty name signals that all properties may have
        /// changed.
        /// </summary>
        internal static void RaisePropertyChanged(object sender, PropertyChangedEventHandler handler, string propertyName = "") {
            if(handler != null)
                handler(sender, new PropertyChangedEventArgs(propertyName));
        }
        public void RaisePropertyChanged(string propertyName = "") {
            RaisePropertyChanged(this, propertyChanged, propertyName);
        }
        public override PropertyDescriptorCollection GetProperties(Attribute[] attributes) {
            // The attribute filter is ignored, and every call returns the provider's full
            // collection.
            return propertiesProvider.Properties;
        }
        IPropertiesProvider IMultiModel.PropertiesProvider {
            get { return propertiesProvider; }
        }
        void IRaisePropertyChangedMultiModel.RaisePropertyChanged(string propertyName) {
            this.RaisePropertyChanged(propertyName);
        }
        public override string ToString() {
            return propertiesProvider.ToString();
        }
        public object GetPropertyValueCore<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> property) {
            // Only the member name from the expression is used; TOwner only serves to type the
            // lambda.
            return propertiesProvider.Properties[ExpressionHelper.GetPropertyName(property)].GetValue(this);
        }
        public void SetPropertyValueCore<TOwner, TProperty>(Expression<Func<TOwner, TProperty>> property, object value) {
            propertiesProvider.Properties[ExpressionHelper.GetPropertyName(property)].SetValue(this, value);
        }
    }
}
