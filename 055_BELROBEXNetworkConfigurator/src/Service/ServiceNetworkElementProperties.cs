/*
 * Holds the properties that one service keeps for one network element. The service builds the
 * property set in the constructor through CreatePropertiesForNetworkElement, and each returned
 * property is re-parented to this container. Shared-property lookup falls back to the same-named
 * property held by other services connected to the element.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class ServiceNetworkElementProperties : NCPropertyContainer, IServiceNetworkElementProperties
    {
        readonly IService service;
        readonly IElementNc element;

        public ServiceNetworkElementProperties(IService service, IElementNc networkElement)
            : base(ConfigDbAccess.PropertyHandlerType.LTNetworkElementServicePropertyHandler)
        {
            this.service = service;
            element = networkElement;
            InsertProperties();
        }

        void InsertProperties()
        {
            // This runs only after both fields are set, because the call passes NetworkElement and
            // the service reads back from this container. A null list adds nothing.
            var properties = Service.CreatePropertiesForNetworkElement(this, NetworkElement);

            if (properties != null)
            {
                foreach (INCProperty addedProperty in properties)
                {
                    addedProperty.SetParent(this);
                    AddProperty(addedProperty);
                }
            }
        }

        public override GenericNCProperty<T> FindSharedProperty<T>(string propertyName, NCPropertyImplementation<T> propertyImplementation)
        {
            GenericNCProperty<T> result = base.FindSharedProperty<T>(propertyName, propertyImplementation);

            // Each non-null match from another service ends the search. If other services are
            // connected but none holds a matching GenericNCProperty<T>, the last failed cast
            // leaves null. The base result therefore survives only when no other service is
            // connected, for example one other service without the property yields null.
            foreach (ServiceNC service in NetworkElement.GetConnectedServices<IService>(Service.ServiceTypeHandler))
            {
                if (service != Service)
                {
                    result = service.FindNetworkElementProperties(NetworkElement).GetProperty(propertyName) as GenericNCProperty<T>;

                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        public IElementNc NetworkElement
        {
            get { return element; }
        }

        public IService Service
        {
            get { return service; }
        }

        public override string ToString()
        {
            return string.Format("Properties for {0} in service {1}", element, service);
        }
    }
}
