using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Protocol;

namespace BELROBEX.NetworkConfigurator.Interface
{
  using System.Collections.Generic;

  /// <summary>
  ///   Verification interface for node group verification
  /// </summary>
  public interface IVerification
  {
    /// <summary>
    ///   Validates network in the ncorchestrator.
    /// </summary>
    /// <param name = "result"></param>
    /// <returns></returns>
    bool ValidateNetwork(ref MethodResult result);

     /// <summary>
     /// verifies the addition or deletion of a node group item and validates the result.
     /// </summary>
     /// <param name="newElements">new elements</param>
     /// <param name="result">the result</param>
     /// <returns></returns>
     bool VerifyNetwork(IEnumerable<IElementNc> newElements, ref MethodResult result);
  }
}
