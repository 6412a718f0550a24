/*
 * Editing of several objects at once: a model exposes a provider whose property descriptors and
 * values describe the edited objects. The provider runs actions inside a transaction and refreshes
 * its properties on request.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils.Serializing;

namespace DevExpress.Diagram.Core.Native
{
    public interface IMultiModel {
        IPropertiesProvider PropertiesProvider { get; }
    }
    public interface IPropertiesProvider
    {
        PropertyDescriptorCollection Properties { get; }
        System.Collections.Generic.IEnumerable<Object> Values { get; }
        void ExecuteTransactionAction(Action<DevExpress.Utils.ITransaction> action);
        void UpdateProperties();
    }
}
