using System.Collections.Generic;
using System.Runtime.Serialization;

using BELROBEX.Common;
using BELROBEX.ConfigurationDatabaseAccess;

namespace BELROBEX.NetworkConfigurator.Wizard
{
  /// <summary>
  /// INCWizard => interface NetworkConfigurator Wizard
  /// interface that is used to provide interface functions for wizards
  /// within this assembly
  /// </summary>
  public interface IWizardBase
  {
    #region Vars
    /// <summary>
    /// The name of this wizard
    /// </summary>
    string WizardName { get; }
    #endregion

    #region Methods

    /// <summary>
    /// Handles the Serialized DataContract data and returns a new DC
    /// </summary>
    /// <param name="input"></param>
    /// <param name="database"></param>
    /// <param name="transactionId"></param>
    /// <param name="cookie"></param>
    /// <param name="result"></param>
    /// <param name="scenarios"></param>
    /// <returns></returns>
    WCFWizardData HandleWizardData(WCFWizardData input, IConfigDbAccess database, int transactionId, Cookie cookie, ref MethodResult result, out Dictionary<IElementNc, KeyValuePair<Scenario, MethodResult>> scenarios);
    #endregion
  }

  public interface IPropertyWizard
  {
    /// <summary>
    /// When true, the GUI shows this wizard as a property wizard.
    /// </summary>
    bool ShowAsPropertyWizardInGui { get; }
  }
}
