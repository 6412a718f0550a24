/*
 * Checks that an LSP's committed rate covers the layer-1 policer CIR of all its pseudowires,
 * summed separately for the forward and reverse direction. Verify first runs the Valid check,
 * which may record its own errors in mresults, then tests each direction on its own, so one LSP
 * can add two error entries. GetErrorCode builds the message text from ToString and the two values
 * in Kb/s.
 */
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator.Connection.Xtran;
using BELROBEX.NetworkConfigurator.Interface;
using ErrorCode = BELROBEX.Common.ErrorCode;
using VerificationRouting.ExtensionMethods;

namespace VerificationRouting
{
    /// <summary>
    /// This LSPRule verifies that LSP.CIR >= SUM(PW.CIR)
    /// LSP bandwidth must be larger than the CIR configured for each Pseudowire.
    /// </summary>
    public class LSPRule_LSPCIR_SumPWCIR : LSPRule
    {
        public override string ToString()
        {
            return base.ToString() + " LSP.CIR >= SUM(PW.CIR)";
        }
        
        public override bool Verify(ILSP lsp, ref MethodResult mresults)
        {
            if (!lsp.Valid(ref mresults)) return false;
        
            bool result = true;
            long LSPCir = lsp.Bwp.Cir;

            long FWD_PWCIR = 0;
            long REV_PWCIR = 0;
            // With no pseudowires both sums stay 0.
            foreach (var pw in lsp.PseudoWires)
            {
                FWD_PWCIR += pw.GetVrFwPolicerBwpL1().Cir;
                REV_PWCIR += pw.GetVrRevPolicerBwpL1().Cir;
            }

            // Equality passes. Example: LSP CIR 10,000,000 and forward sum 12,000,000 give the
            // message "LSP.CIR=10000Kb/s, SUM(PW.CIR)=12000Kb/s".
            if (LSPCir < FWD_PWCIR)
            {
                mresults.AddErrorCode(GetErrorCode(lsp, FWD_PWCIR));
                result = false;
            }

            if (LSPCir < REV_PWCIR)
            {
                mresults.AddErrorCode(GetErrorCode(lsp, REV_PWCIR));
                result = false;
            }

            return result;
        }

        private VRMethodResult GetErrorCode(ILSP lsp, long sum)
        {
            string msg = ToString();
            msg += ": LSP.CIR=" + (lsp.Bwp.Cir / 1000.0) + "Kb/s";
            msg += ", SUM(PW.CIR)=" + (sum / 1000.0) + "Kb/s";
            return new VRMethodResult(VRErrorCode.LSPRuleError, lsp.Address, msg);
        }
    }
}
