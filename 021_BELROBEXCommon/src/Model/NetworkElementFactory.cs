/*
 * Builds live network element objects from a NetworkElementData tree. Type names in the data are
 * looked up in LoadedTypes from the RegisteredTypeCollection base. The matching class is created
 * through its (NetworkElementData, INetworkElement) constructor and attached to its parent.
 * CreateChildren is the entry point for a parent that already exists, and CreateNetworkElement
 * recurses depth first through each subtree, reusing elements that already exist. Failures are
 * collected in the shared MethodResult.
 */
using System;

namespace BELROBEX.Common.Model
{
    public class NetworkElementFactory : RegisteredTypeCollection
    {
        /// <summary>
        /// This is the signature the reflected constructor must have; CreateNetworkElement passes
        /// the data and the parent in this order.
        /// </summary>
        protected override System.Type[] KnownNetworkElementConstructorParameters
        {
            get
            {
                return new System.Type[] {typeof(NetworkElementData), typeof(INetworkElement)};
            }
        }

        public virtual void CreateNetworkElement(NetworkElementData data, INetworkElement parent, ref MethodResult result)
        {
            try
            {
                // Guard: data and parent are required, and data must describe a different element
                // than the parent. If not, control falls through to the createNetworkElementFailed
                // error at the end.
                if (parent != null && data != null && !data.ElementAddress.Equals(parent.GetElementAddress()))
                {
                    // A separate result keeps a lookup miss, which is what leads to creating the
                    // element, out of the caller's result.
                    MethodResult getElementResult = new MethodResult();
                    INetworkElement networkElement = parent.GetElement<INetworkElement>(data.ElementAddress, ref getElementResult);

                    if (!getElementResult.Success)
                    {
                        if (LoadedTypes.ContainsKey(data.Type))
                        {
                            Type networkElementType = LoadedTypes[data.Type];
                            // A registered name mapped to null counts as ignored: only a warning
                            // is logged and no error is added.
                            if (networkElementType != null)
                            {
                                var constructor = networkElementType.GetConstructor(KnownNetworkElementConstructorParameters);
                                if (constructor != null)
                                {
                                    networkElement = constructor.Invoke(new object[] { data, parent }) as INetworkElement;
                                    if (networkElement != null)
                                    {
                                        parent.AddToChildren(networkElement, ref result);
                                    }
                                }
                            }
                            else
                            {
                                Logging.Write(KnownTracer.Common, TracingLevel.Warning, "CreateNetworkElement: type {0} is listed as 'ignored' type.",
                                         data.Type);
                            }
                        }
                        else
                        {
                            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownElementType, data.Type));
                        }
                    }

                    // Children go under networkElement, whether it was found or newly built.
                    // Recursion stops at the first failed child.
                    if (result.Success)
                    {
                        foreach (NetworkElementData childData in data.Children)
                        {
                            CreateNetworkElement(childData, networkElement, ref result);
                            if (!result.Success)
                            {
                                break;
                            }
                        }
                    }

                    // Returning here skips the failure code below, which is reached only after the
                    // guard fails or an exception is caught.
                    return;
                }
            }
            catch (Exception ex)
            {
                Logging.Write(KnownTracer.Common, TracingLevel.Error, "CreateNetworkElement failed " + ex);
            }

            result.AddErrorCode(new CommonMethodResult(CommonErrorCode.createNetworkElementFailed, data, parent));
        }

        public void CreateChildren(NetworkElementData elementData, INetworkElement parent, bool ignoreUnknownTypes, ref MethodResult result)
        {
            // A null parent returns without adding an error.
            if (parent == null) {
                return;
            }

            Logging.Write(KnownTracer.Common, TracingLevel.Information, "CreateChildren({0}, {1})", elementData.ElementAddress, parent.GetElementAddress());

            // elementData must describe parent itself, and its Children are created under parent;
            // otherwise elementsNotEqual is added.
            if (elementData.ElementAddress.Equals(parent.GetElementAddress()))
            {
                foreach (NetworkElementData childData in elementData.Children)
                {
                    CreateNetworkElement(childData, parent, ref result);

                    if (!result.Success)
                    {
                        // With ignoreUnknownTypes set, an unknownElementType failure moves on to
                        // the next sibling and the error stays in result. Any other failure is
                        // logged and stops the loop.
                        if (!(ignoreUnknownTypes && result.SimpleCode == (int)CommonErrorCode.unknownElementType))
                        {
                            Logging.Write(KnownTracer.Common, TracingLevel.Error, "CreateChildren failed " + result);
                            return;
                        }
                    }
                }
            }
            else
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementsNotEqual, elementData.ElementAddress, parent.GetElementAddress()));
            }
        }

        public void CreateChildren(NetworkElementData elementData, INetworkElement parent, ref MethodResult result)
        {
            CreateChildren(elementData, parent, false, ref result);
        }
    }
}
