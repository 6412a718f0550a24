using BELROBEX.NetworkConfigurator.Wizard;
using BELROBEX.Common;

namespace BELROBEX.NetworkConfigurator.MACACL
{
   /// <summary>
   /// Interface for MACACL Wizard steps
   /// </summary>
   public interface IMACACLWizardStepHandler
   {
      /// <summary>
      /// Handle this step, reading and writing data from and to the provided wizard data handler
      /// </summary>
      /// <param name="wizardDataHandler">The wizard data handler instance on which to read and write wizard data</param>
      /// <param name="cookie">The cookie passed to the NC.</param>
      /// <param name="result">The wizard result</param>
      void HandleThisStep(IMACACLDataHandler wizardDataHandler, Cookie cookie, ref MethodResult result);

      /// <summary>
      /// Null until a step creates or finds the protocol.
      /// </summary>
      IMACACL Protocol { get; }
   }
}
