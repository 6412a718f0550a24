using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.PropertyContainer;
using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Interface;

namespace BELROBEX.NetworkConfigurator.Protocol
{
    /// <summary>
    /// Holds the properties of one or more network elements within a protocol; when Shared is set
    /// it stands for several elements.
    /// </summary>
    public interface IProtocolDependentElement :
        INCPropertyContainer
    {
        /// <summary>
        /// Returns the represented network element as T.
        /// </summary>
        T GetNetWorkElement<T>() where T : IElementNc;

        /// <summary>
        /// The protocol that owns this PDE; ProtocolList may hold further protocols it depends on.
        /// </summary>
        INCProtocol OwnerProtocol { get; }

        /// <summary>
        /// All protocols this PDE depends on.
        /// </summary>
        List<INCProtocol> ProtocolList { get; }

        /// <summary>
        /// Gets the ID of the network element of this protocol dependant element
        /// </summary>
        IElementNc NcElement { get; }

        /// <summary>
        /// When true, NetworkElements may hold more than one element.
        /// </summary>
        bool Shared { get; }

        /// <summary>
        /// Gets the network element represented by this pde. When shared, there will be more than one.
        /// </summary>
        List<IElementNc> NetworkElements { get; }

        /// <summary>
        /// Address based form of the check by elements below.
        /// </summary>
        bool IsDependentElementFor(List<Address> dependentElements);


        /// <summary>
        /// Checks if this PDE represents the PDE for the given network elements
        /// </summary>
        bool IsDependentElementFor(ICollection<IElementNc> dependentElements);

        /// <summary>
        /// Checks if this PDE is dependent on the given protocol
        /// </summary>
        bool IsDependentOn(INCProtocol protocol);

        /// <summary>
        /// Add a protocol 
        /// </summary>
        void AddProtocol(INCProtocol protocol, ref MethodResult result);

        /// <summary>
        /// Counterpart of AddProtocol; it has no result, so failure is not reported.
        /// </summary>
        void RemoveProtocol(INCProtocol protocol);

        /// <summary>
        /// Creates a debug string with infomations about the pde
        /// </summary>
        /// <returns>The string representing the pde</returns>
        string ToString();

        /// <summary>
        /// Splits a string table using two delimiters and reads the given column into new T
        /// instances.
        /// </summary>
        List<T> GetListFromStringTable<T>(string tableName, char firstDelimiter, char secondDelimiter, int columnNumber, ref MethodResult result)where T : new();

        /// <summary>
        /// Swaps one port for another on this PDE.
        /// </summary>
        void ReplacePort(INCPort origial, INCPort replaced);

        /// <summary>
        /// Used in ServiceWizardBackendProtocolHandler:CreatePdeForPort in order to check if pde are still valid after port addition/removal etc.
        /// </summary>
        bool IsRelatedToLoadableElement(ILoadableElementNC loadableElement);

        /// <summary>
        /// True when this PDE depends on the given element.
        /// </summary>
        bool IsDependentOnNetworkElement(IElementNc element);
    }
}
