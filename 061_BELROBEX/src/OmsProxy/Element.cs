/*
 * Abstract base for network elements rebuilt from configuration-database rows. CreateElement looks
 * up a registered type by the row's type name and invokes its (int, NetworkElementData,
 * INetworkElement) constructor through reflection. Deserialize walks a row's child rows, creating,
 * recursively deserializing and attaching each child, and adds failures to the caller's result
 * instead of stopping. Unserialize deletes the element's row within a transaction, and
 * SendCallbackForStates recurses down the child tree. The type registry and the notification
 * handler are fetched from the shared container on each access.
 */
using BELROBEX.Common;
using BELROBEX.Common.Model;
using BELROBEX.ConfigurationDatabaseAccess;
using BELROBEX.IocContainer;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace BELROBEX.OmsProxy
{
    public abstract class Element : NetworkElement, IElement
    {
        #region Properties
        /// <summary>
        /// Resolved from the container on every read, not stored on the element.
        /// </summary>
        public static IRegisteredTypeCollection RegisteredTypes
        {
            get
            {
                return IoContainer.Container.GetInstanceOf<IRegisteredTypeCollection>();
            }
        }

        public int ComponentId
        {
            get;
            set;
        }
        #endregion

        #region Constructors
        protected Element(int componentId, NetworkElementData data, INetworkElement parent) : base(data)
        {
            ComponentId = componentId;
            Parent = parent;
        }
        #endregion

        #region Serialization
        /// <summary>
        /// Returns null when the type name is unknown, the registry gives a null type, or no
        /// matching constructor exists. Only the first and last of these add an error. The as cast
        /// also gives null if the constructed object is not an Element.
        /// </summary>
        public static Element CreateElement(int componentId, NetworkElementData data, INetworkElement parent, ref MethodResult result)
        {
            Element element = null;
            if (RegisteredTypes.ContainsType(data.Type))
            {
                Type type = RegisteredTypes.GetType(data.Type);
                if (type != null)
                {
                    // GetConstructor with a type array finds only public instance constructors, so
                    // a creatable subclass must declare this exact signature publicly.
                    ConstructorInfo constructor = type.GetConstructor(new Type[] { typeof(int), typeof(NetworkElementData), typeof(INetworkElement) });
                    if (constructor != null)
                    {
                        element = constructor.Invoke(new object[] { componentId, data, parent }) as Element;
                    }
                    else
                    {
                        result.AddErrorCode(new CommonMethodResult(CommonErrorCode.elementTypeDoesNotContainConstructorWithData));
                    }
                }
            }
            else
            {
                result.AddErrorCode(new CommonMethodResult(CommonErrorCode.unknownElementType, data.Type));
            }
            return element;
        }

        public abstract void Serialize(IConfigDbAccess database, int transactionId, ref MethodResult result, params object[] serializationInfo);

        /// <summary>
        /// deserializationInfo[0] is expected to be this element's own row. With no arguments, only
        /// the final logging runs.
        /// </summary>
        public void Deserialize(IConfigDbAccess database, ref MethodResult result, params object[] deserializationInfo)
        {
            // Each step's errors collect here and are copied into result, then cleared, so one
            // failure does not make later children look failed.
            MethodResult tmpResult = new MethodResult();

            // Go into the recursion loop only if not root node
            if (deserializationInfo.Length > 0)
            {
                NetworkElement row = deserializationInfo[0] as NetworkElement;
                if (row != null)
                {
                    List<NetworkElement> childElementRows = row.GetChildren<NetworkElement>(ref tmpResult);
                    if (tmpResult.Success)
                    {
                        foreach (NetworkElement childElementRow in childElementRows)
                        {
                            // Children inherit this element's ComponentId and get this element as
                            // their parent.
                            Element childElement = CreateElement(ComponentId, childElementRow.GetNetworkElementData(false), this, ref tmpResult);
                            if (tmpResult.Success && childElement != null)
                            {
                                childElement.Deserialize(database, ref tmpResult, childElementRow);
                                if (!tmpResult.Success)
                                {
                                    result.AddErrorCode(tmpResult.Errors);
                                    tmpResult.Clear();
                                }
                                // A child is still attached even if its own subtree failed to
                                // deserialize.
                                AddToChildren(childElement, ref tmpResult);
                                if (!tmpResult.Success)
                                {
                                    result.AddErrorCode(tmpResult.Errors);
                                    tmpResult.Clear();
                                }
                            }
                            else
                            {
                                // Reached when creation failed or returned null. The child is
                                // skipped and the loop continues.
                                result.AddErrorCode(tmpResult.Errors);
                                tmpResult.Clear();
                            }
                        }
                    }
                    else
                    {
                        result.AddErrorCode(tmpResult.Errors);
                        tmpResult.Clear();
                    }
                }
                else
                {
                    result.AddErrorCode(tmpResult.Errors);
                    tmpResult.Clear();
                }
            }
            // Only elements with a node address log completion.
            if (AddressType == AddressType.NodeAddress)
            {
                Logging.Write(KnownTracer.WCF, TracingLevel.Debug, "Deserialize node {0} finished : result = {1}", GetElementAddress(), result);
            }
        }

        /// <summary>
        /// Deletes only this element's row by DatabaseId. Child rows are not touched here.
        /// </summary>
        public void Unserialize(IConfigDbAccess database, int transactionId, ref MethodResult result)
        {
            database.DeleteNetworkElement(transactionId, DatabaseId, ref result);
        }
        #endregion

        #region Callbacks to client
        /// <summary>
        /// Fetched from the container on each read.
        /// </summary>
        public IEMNotificationHandlerStateChanges ElementStateNotificationHandler
        {
            get
            {
                IEMNotificationHandlerStateChanges notificationHandler = IoContainer.Container.GetInstanceOf<IEMNotificationHandlerStateChanges>();
                return notificationHandler;
            }
        }

        /// <summary>
        /// The base version only forwards to its children. Errors from GetChildren are discarded,
        /// and an empty child list does nothing.
        /// </summary>
        public virtual void SendCallbackForStates()
        {
            MethodResult result = new MethodResult();
            foreach (IElement child in GetChildren<IElement>(ref result))
            {
                child.SendCallbackForStates();
            }
        }
        #endregion
    }
}
