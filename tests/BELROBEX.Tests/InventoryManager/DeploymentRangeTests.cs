using System.Linq;
using BELROBEX.Common;
using BELROBEX.InventoryManager;
using BELROBEX.InventoryManager.Helpers;
using BELROBEX.IocContainer;
using BELROBEX.Tests.NetworkConfigurator;
using Xunit;

namespace BELROBEX.Tests.InventoryManager
{
    /// <summary>
    /// The rules an entry point's deployment range must follow before the inventory manager (039)
    /// deploys node addresses from it (DeploymentRangeVerifier). The verifier reads a feature toggle, from the
    /// configuration database once an earlier test has registered the evaluator: the Database collection's settings.
    /// </summary>
    [Collection("Database")]
    public class DeploymentRangeTests
    {
        private static MethodResult Verify(string range, params IEntryPoint[] otherEntryPoints)
        {
            IoContainer.Container.OverrideRegistrations = true;
            IoContainer.Container.RegisterInstance<INicIpAddressResolver>(new NicIpAddressResolver());
            var result = new MethodResult();
            new DeploymentRangeVerifier(null, otherEntryPoints).Verify(new DeploymentRange(range), ref result);
            return result;
        }

        private static bool Refused(MethodResult result, IMErrorCode code)
        {
            return result.Contains(ErrorCode.ErrorDomain.InventoryManagement, (int)code);
        }

        [Fact]
        public void ARangeMustBeAFreeNetworkOfAtLeastFourAddresses()
        {
            Assert.True(Verify("192.168.77.0/24").Success);
            Assert.True(Verify("192.168.77.64/30").Success);

            Assert.True(Refused(Verify("192.168.77.1/24"), IMErrorCode.deploymentRangeIsNotANetworkAddress));
            Assert.True(Refused(Verify("192.168.0.0/15"), IMErrorCode.deploymentRangeMaskTooSmall));
            Assert.True(Refused(Verify("192.168.77.0/31"), IMErrorCode.deploymentRangeIsTooSmall));
            Assert.True(Refused(Verify("172.30.20.128/25"), IMErrorCode.deploymentRangeIntersectsWithReservedRange));
            Assert.True(Refused(Verify("10.140.0.0/16"), IMErrorCode.deploymentRangeIntersectsWithReservedRange));
        }

        [Fact]
        public void ARangeMustNotOverlapAnotherEntryPointsRangeOrAddress()
        {
            var other = new Answering<IEntryPoint>(call =>
            {
                switch (call.MethodName)
                {
                    case "get_EntryPointName": return "EP2";
                    case "get_DeploymentRange": return new DeploymentRange("192.168.80.0/22");
                    case "get_ConfiguredIpAddress": return "192.168.90.1";
                    default: return null;
                }
            }).Client;

            Assert.True(Refused(Verify("192.168.81.0/24", other), IMErrorCode.deploymentRangeIntersectsExistingEntrypoint));
            Assert.True(Refused(Verify("192.168.90.0/24", other), IMErrorCode.deploymentRangeIntersectsExistingEntrypointFrontIpRange));
            Assert.True(Verify("192.168.84.0/24", other).Success);
        }
    }
}
