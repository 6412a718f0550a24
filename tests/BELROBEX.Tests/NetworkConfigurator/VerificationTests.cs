using System.IO;
using System.Linq;
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
using Xunit;

namespace BELROBEX.Tests.NetworkConfigurator
{
    /// <summary>
    /// The routing verification (102) the configurator runs after its wizards change elements: its
    /// built-in rules, and the rules it compiles at run time from the Rules folder against Common.dll.
    /// </summary>
    [Collection("Database")]
    public class VerificationTests : IClassFixture<NetworkConfiguratorFixture>
    {
        private readonly NetworkConfiguratorFixture nc;

        public VerificationTests(NetworkConfiguratorFixture nc)
        {
            this.nc = nc;
        }

        /// <summary>
        /// A rule file in the Rules folder is compiled when the first verification is made; its rule
        /// runs on every node after the built-in ones, which pass on a network without pseudowires.
        /// </summary>
        [Fact]
        public void RulesFromTheRulesFolderRunOnEveryNode()
        {
            Directory.CreateDirectory("Rules");
            File.WriteAllText(Path.Combine("Rules", "NodeNameRule.cs"), @"
using BELROBEX.Common;
using BELROBEX.NetworkConfigurator;
public class NodeNameRule : VerificationRouting.NodeRule
{
    public override bool Verify(INode node, ref MethodResult mresults)
    {
        if (node.Name != ""NE2"") return true;
        mresults.AddErrorCode(new VRMethodResult(VRErrorCode.NodeRuleError, node.Address, ""NE2 is not allowed""));
        return false;
    }
}");
            MethodResult result = MethodResult.OK;
            nc.Configurator.PerformNetworkVerification(nc.Configurator.NodeList.Cast<IElementNc>(), ref result);

            Assert.False(result.Success);
            var error = Assert.Single(result.Errors);
            Assert.Contains("NE2 is not allowed", error.Parameters);
        }
    }
}
