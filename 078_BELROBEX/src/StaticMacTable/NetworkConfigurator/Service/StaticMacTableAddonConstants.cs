using BELROBEX.NetworkConfigurator.Layer2;
using BELROBEX.NetworkConfigurator.Service;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace BELROBEX.StaticMacTable.NetworkConfigurator.Service
{
    /// <summary>
    /// A static mac address together with its source.
    /// </summary>
    public interface IStaticMacAddress
    {
        /// <summary>
        /// The mac address.
        /// </summary>
        string MacData
        {
            get;
            set;
        }

        /// <summary>
        /// The source of the mac address.
        /// </summary>
        StaticMacSourcetype SourceType
        {
            // Setting MarkForDeletion makes the load scenario remove this MAC from the device
            // instead of adding it.
            get;
            set;
        }
    }

    /// <summary>
    /// The static mac table addon interface.
    /// </summary>
    public interface IStaticMacTableAddon : IGenericServiceAddon<IService>
    {
        /// <summary>
        /// Provides means for checking if the static mac table addon is supported.
        /// </summary>
        bool IsSupportedService
        {
            get;
        }

        /// <summary>
        /// Gets the static mac table of an inserted port.
        /// </summary>
        List<StaticMacTable.NetworkConfigurator.Wizard.StaticMacAddress> GetStaticMacTableForPort(INCPort port);

        /// <summary>
        /// Sets the static mac table of an inserted port.
        /// </summary>
        void SetStaticMacTableForPort(INCPort port, List<StaticMacTable.NetworkConfigurator.Wizard.StaticMacAddress> mactable);

        /// <summary>
        /// Gets all ports with static mac table support included in the service.
        /// </summary>
        List<INCPort> GetStaticMacTableEnabledPorts();
    }

    /// <summary>
    /// Represents a source of a static mac address.
    /// </summary>
    [DataContract]
    public enum StaticMacSourcetype
    {
        /// <summary>
        /// Unknown
        /// </summary>
        [EnumMember]
        Unknown = 0,
        /// <summary>
        /// Manual
        /// </summary>
        [EnumMember]
        Manual = 1,
        /// <summary>
        /// Sticky Mac
        /// </summary>
        [EnumMember]
        StickyMac = 2,
        /// <summary>
        /// Mark for Deletion
        /// </summary>
        [EnumMember]
        MarkForDeletion = 3
    }

}
