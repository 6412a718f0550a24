using System.Linq;
using BELROBEX.Common;
using Xunit;

namespace BELROBEX.Tests
{
    public class CliCommandFileTests
    {
        /// <summary>
        /// The CLI node tool loads the client's cli.xml by name beside the program, lists its categories, the commands of
        /// the chosen category with their parameters, and sends the command text followed by the parameters' values.
        /// </summary>
        [Fact]
        public void TheShippedCliFileGivesCategoriesCommandsAndTheirComposedText()
        {
            CliCommandFile cmdFile = CliCommandFile.DeserializeFromXml("cli.xml");

            Assert.Contains("Show", cmdFile.Categories);
            CliCommand showPort = cmdFile.GetCommands("Show").Single(c => c.Description == "Show port");
            CliCommandParameter port = showPort.Parameters.Single();
            Assert.True(port.HasMinMaxValue);
            port.ParameterValue = "3";
            Assert.Equal("show port 3", showPort.ComposeCliCommand());
            Assert.True(cmdFile.GetCommands("Show").Single(c => c.Description == "Show interfaces").Parameters.Single().HasAllowedValues);
            Assert.Empty(cmdFile.GetCommands("no such category"));
        }
    }
}
