using System.Collections.Generic;
using BELROBEX.GUIModel;
using Xunit;

namespace BELROBEX.Tests
{
    public class VersionComparerTests
    {
        [Fact]
        public void FirmwareVersionsSortPartByPartWithMissingPartsAsZero()
        {
            var versions = new List<string> { "1.10", "1.9.3", "1.2", "2.0", "1.2.0.1" };

            versions.Sort(new VersionComparer());

            Assert.Equal(new[] { "1.2", "1.2.0.1", "1.9.3", "1.10", "2.0" }, versions);
            Assert.Equal(0, new VersionComparer().Compare("1.2", "1.2.0"));
        }
    }
}
