/*
 * Builds network elements from NetworkElementData by reflection. The data's Type string selects a
 * class from LoadedTypes, and that class's constructor taking the configurator, the data and the
 * parent is invoked. Creation then recurses through data.Children, linking each new element to its
 * parent and, when asked, running post-creation actions. Every step shares one MethodResult passed
 * by ref, so once it reports failure the later steps are skipped and an error code is added.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.NetworkConfigurator.Interface;
using System;
using System.Reflection;

namespace BELROBEX.NetworkConfigurator
{
    public class NCNetworkElementFactory : NetworkElementFactory, INCNetworkElementFactory, IRegisteredTypeCollection
    {
        /// <summary>
        /// Passed as the first constructor argument to every element this factory builds.
        /// </summary>
        private readonly Interface.INetworkConfigurator networkConfigurator;

        public NCNetworkElementFactory(Interface.INetworkConfigurator networkConfigurator)
        {
            this.networkConfigurator = networkConfigurator;
        }

        /// <summary>
        /// Always runs creation actions and discards the returned element.
        /// </summary>
        public override void CreateNetworkElement(NetworkElementData data, INetworkElement parent, ref MethodResult result)
        {
            CreateNetworkElement(data, parent, ref result, true);
        }

        /// <summary>
        /// Returns null unless the result is still successful at the end. If the result has already
        /// failed on entry, the element is constructed, but it is neither set up nor attached, and
        /// createNetworkElementFailed is added. Creation actions run before the element is attached
        /// to its parent, and children are built only after that link exists.
        /// </summary>
        public INetworkElement CreateNetworkElement(NetworkElementData data, INetworkElement parent, ref MethodResult result, bool doCreationActions)
        {
            try
            {
                if (LoadedTypes.ContainsKey(data.Type))
                {
                    INetworkElement newElement = ConstructElement<INetworkElement>(data, parent);
                    
                    if (newElement != null)
                    {
                        if (result.Success && doCreationActions)
                        {
                            DoCreationActions(newElement, ref result);
                        }

                        if (result.Success && parent != null)
                        {
                            parent.AddToChildren(newElement, ref result);
                        }

                        if (result.Success)
                        {
                            foreach (NetworkElementData childData in data.Children)
                            {
                                CreateNetworkElement(childData, newElement, ref result, doCreationActions);

                                // Stops at the first failing child. Children created before it
                                // stay attached.
                                if (!result.Success)
                                    break;
                            }
                        }
                    }

                    if (result.Success && newElement != null)
                    {
                        return newElement;
                    }                    
                }
                else
                {
                    // There is no return on this path, so an unknown type also receives
                    // createNetworkElementFailed at the end.
                    result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownElementType, data.Type));
                }
            }
            catch (Exception e)
            {
                // Exceptions are logged and swallowed, and the caller sees only the error code
                // added below.
                Logging.Write(KnownTracer.NetworkConfigurator, TracingLevel.Error, "CreateNetworkElement failed " + e);
            }           

            // Reached on every failure path, including when ConstructElement returns null.
            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.createNetworkElementFailed, data.Type));
            return null;
        }

        /// <summary>
        /// Returns null when the registered type is null, has no matching constructor, or builds an
        /// object that is not a T. The key must exist in LoadedTypes; CreateNetworkElement checks
        /// this before calling.
        /// </summary>
        public T ConstructElement<T>(NetworkElementData networkElementData, INetworkElement parent) where T : class, INetworkElement 
        {
            T networkElement = null;

            Type type = LoadedTypes[networkElementData.Type];

            if (type != null)
            {
                // GetConstructor(Type[]) finds only a public instance constructor with exactly
                // these three parameter types, in this order.
                ConstructorInfo constructor = type.GetConstructor(new Type[] { typeof(Interface.INetworkConfigurator), typeof(NetworkElementData), typeof(INetworkElement) });

                if (constructor != null)
                {
                    networkElement = constructor.Invoke(new object[] { networkConfigurator, networkElementData, parent }) as T;
                }
            }

            return networkElement;
        }

        private void DoCreationActions(INetworkElement element, ref MethodResult result)
        {
            if (result.Success && element != null)
            {
                // Elements that are not NetworkElementNC get no post-creation actions.
                var ncNetworkElement = element as NetworkElementNC;
                if (ncNetworkElement != null)
                {
                    ncNetworkElement.DoPostCreationActions(ref result);
                }                
            }
        }

        /// <summary>
        /// Explicit interface member that forwards to this class's CreateChildren.
        /// </summary>
        void INCNetworkElementFactory.CreateChildren(NetworkElementData elementData, INetworkElement parent, ref MethodResult result)
        {
            this.CreateChildren(elementData, parent, ref result);
        }
    }
}
