using System.Collections.Generic;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.DomaineventInterfaces
{
  /// <summary>
  /// Notifier when a pre scenario needs to be created and pde's can potentially be unloaded at the same time
  /// </summary>
  public interface ILoadPreScenarios : IDomainEvent
  {
    /// <summary>
    /// Element used in the scenarios
    /// </summary>
    IElementNc Element { get; }

    /// <summary>
    /// Service pde's to be loaded first
    /// </summary>
    ICollection<IProtocolDependentElement> PdesToLoad { get; }

    /// <summary>
    /// Auto/Blocked pde's to be unloaded first
    /// </summary>
    ICollection<IProtocolDependentElement> PdesToUnload { get; }

    /// <summary>
    /// Table of pde's and there modified versions (all loaded at the same time)
    /// </summary>
    ICollection<PDEModificationInfo> PdesToModify { get; }

    /// <summary>
    /// Model of the given element
    /// </summary>
    IMeasuredModel MeasuredModel { get; }

    /// <summary>
    /// Scenario used to load these pde's
    /// </summary>
    Scenario Scenario { get; set; }
    /// <summary>
    /// The protocol that is used in the scenario
    /// </summary>
    INCProtocol Protocol { get; }
  }
}
