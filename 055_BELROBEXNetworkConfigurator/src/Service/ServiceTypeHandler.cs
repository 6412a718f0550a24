/*
 * Represents one named service type inside a network element container. It answers container
 * queries by aggregating over the owner's services whose ServiceType equals this handler's name.
 * Nodes to load, child addresses, user management components and node relations all come from that
 * filtered list, which is reread from the owner on each call. The FixMismatches hooks return a
 * successful Scenario and do nothing else, so subclasses can override them. Serialize inserts the
 * service type row once and calls the base class only while the result still reports success.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Service
{
    public class ServiceTypeHandler : ElementNc, IServiceTypeHandler
    {
        #region Constructor

        /// <summary>
        /// ServiceTypeName becomes both ElementName and part of Address, and its setter is private,
        /// so it stays as given here.
        /// </summary>
        public ServiceTypeHandler(INetworkElementContainer owner, string serviceTypeName)
            : base(ConfigDbAccess.PropertyHandlerType.ServiceTypePropertyHandler, false)
        {
            Owner = owner;
            ServiceTypeName = serviceTypeName;
        }
        #endregion


        #region Public methods and properties


        /// <summary>
        /// Gathers the nodes to load from each service of this type through AddIfNotInList; the
        /// list is empty when no service has this type.
        /// </summary>
        public override List<INode> GetInvolvedNodesToLoad()
        {
            var nodes = new List<INode>();
            foreach (var currentService in GetOwnServices())
            {
                foreach (var currentNode in currentService.GetInvolvedNodesToLoad())
                {
                    nodes.AddIfNotInList(currentNode);
                }
            }
            return nodes;
        }
        public override Address Address { get { return Address.CreateServiceTypeAddress(DatabaseId, ServiceTypeName); } }
        public override string ElementName { get { return ServiceTypeName; } }

        /// <summary>
        /// Returns only service addresses, and only when ServiceAddress is requested; addresses
        /// that are not a T are skipped because as yields null.
        /// </summary>
        public override List<T> GetChildren<T>(IEnumerable<AddressType> addressTypes)
        {
            var children = new List<T>();
            if (addressTypes.Contains(AddressType.ServiceAddress))
            {
                foreach (var currentService in GetOwnServices())
                {
                    var currentChild = currentService.Address as T;
                    if (currentChild != null)
                        children.Add(currentChild);
                }
            }
            return children;
        }

        public override List<Address> GetUserManagementComponents()
        {
            var userManagementComponents = new List<Address>();
            foreach (var currentService in GetOwnServices())
            {
                foreach (var currentComponent in currentService.GetUserManagementComponents())
                {
                    userManagementComponents.AddIfNotInList(currentComponent);
                }
            }
            return userManagementComponents;
        }

        /// <summary>
        /// Returns true as soon as one service of this type relates to the node, and false when
        /// there are no such services.
        /// </summary>
        public override bool IsRelatedToNode(Address nodeAddress)
        {
            bool isRelated = false;
            foreach (var currentService in GetOwnServices())
            {
                if (currentService.IsRelatedToNode(nodeAddress))
                {
                    isRelated = true;
                    break;
                }
            }
            return isRelated;
        }

        /// <summary>
        /// Reuses the measured model's handler at the element's address if one exists. Otherwise it
        /// builds one through the owner's service factory, copies this element into it and
        /// registers it, so a later call finds that copy.
        /// </summary>
        public override IElementNc GetMeasuredCopy(IElementNc element, IMeasuredModel neContainer)
        {
            IElementNc measuredServiceType = neContainer.FindNetworkElement<IServiceTypeHandler>(element.Address);
            if (measuredServiceType == null)
            {
                // Owner must be an INetworkConfigurator here; any other owner makes the as-cast
                // null, and this line then throws NullReferenceException.
                measuredServiceType = (Owner as INetworkConfigurator).ServiceFactory.CreateServiceTypeHandler(ServiceTypeName, neContainer);
                CopyToMeasuredElement(measuredServiceType, element, neContainer);
                neContainer.AddMeasuredElement(measuredServiceType);
            }
            return measuredServiceType;
        }
        public string ServiceTypeName { get; private set; }
        public INetworkElementContainer Owner { get; private set; }
        /// <summary>
        /// Returns every owner element of type T, whatever its service type; GetOwnServices narrows
        /// this by name.
        /// </summary>
        public List<T> GetAllServices<T>() where T : class, IService
        {
            return Owner.GetElements<T>();
        }

        /// <summary>
        /// The owner's services of this handler's own service type.
        /// </summary>
        private IEnumerable<IService> GetOwnServices()
        {
            return GetAllServices<IService>().Where(s => s.ServiceType == ServiceTypeName);
        }

        /// <summary>
        /// Each FixMismatches hook below returns a Scenario for the element's address with true and
        /// leaves result unchanged, so subclasses override only the stages they need.
        /// </summary>
        public virtual Scenario FixMismatchesBeforeServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }
        public virtual Scenario FixMismatchesAfterServiceUnLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }
        public virtual Scenario FixMismatchesBeforeServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }
        public virtual Scenario FixMismatchesAfterServiceLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }
        public virtual Scenario FixMismatchesAfterProtocolLoad(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }
        public virtual Scenario FixMismatchesBeforeProtocolUnload(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }
        public virtual Scenario FixMismatchesBeforeServiceModify(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }
        public virtual Scenario FixMismatchesAfterServiceModify(IElementNc element, IMeasuredModel measuredModel, ref MethodResult result)
        {
            return new Scenario(element.Address, true);
        }
        public virtual bool IsL3ServiceTypeHandler { get { return false; } }

        public override string ToString()
        {
            return Address.ToString();
        }

        public override void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo)
        {
            // A DatabaseId of -1 means the handler is not stored yet. A row is then inserted with
            // the name as description, plus the Guid as timestamp when the first serialization
            // argument is a Guid. The returned id replaces -1, so later calls skip the insert.
            if (DatabaseId == -1)
            {
                var serviceType = new Belrobex_Service_Type();
                serviceType.Service_Type_Description = ServiceTypeName;
                if (serializationInfo.Length > 0 && serializationInfo[0] is Guid)
                {
                    serviceType.Service_TimeStamp = ((Guid)serializationInfo[0]).ToString();
                }

                DatabaseId = database.InsertServiceType(transactionId, serviceType, ref result);
            }
            // Base serialization runs only if the insert, and any earlier step recorded in result,
            // succeeded.
            if (result.Success)
            {
                base.Serialize(database, transactionId, ref result, serializationInfo);
            }
        }
        #endregion
    }
}
