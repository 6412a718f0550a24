using System.Runtime.Serialization;

namespace BELROBEX.NetworkConfigurator.ServiceWizard
{
  /// <summary>
  /// Root/leaf role of a port in an E-Tree service
  /// </summary>
  [DataContract]
  public enum PortETreeMode
  {
    /// <summary>
    /// Values start at 1, so a default (0) PortETreeMode is not a valid member and can mark a port
    /// with no role assigned.
    /// </summary>
    [EnumMember]
    Root = 1,
    [EnumMember]
    Leaf = 2,
  }

  /// <summary>
  /// Ethernet specific steps of the service wizard
  /// </summary>
  public enum ServiceEthernetWizardStep
  {
    /// <summary>
    /// These values start at 100, above the ServiceWizardStage values, so the two step kinds cannot
    /// be confused when compared as numbers.
    /// </summary>
    findFreeVlanIds = 100,
    checkAndUpdateDisabledVlanTagUntagConfig = 101,
  }

  /// <summary>
  /// Stages of the service wizard
  /// </summary>
  public enum ServiceWizardStage
  {
    /// <summary>
    /// The numeric values order the stages; code or serialized data may depend on them, so append
    /// new stages instead of renumbering.
    /// </summary>
    Init = 0,
    ValidBackEndPortCombination = 1,
    CheckETreeConfiguration = 2,
    CheckVlanTaggingUntagging = 3,
    Reserve = 4,
    GetDefaultTdmParameters = 5,
    VerifyQos = 6,
    GetDefaultQosSettings = 7,
    FinalCleanup = 8,
    PathConversion = 9,
  }
}
