using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TelnetClient;
using Xunit;

namespace BELROBEX.Tests
{
    /// <summary>
    /// The rules by which a device's command output becomes a table.
    /// </summary>
    public class StringArrayFunctionsTests
    {
        private static string[][] Rows(DataTable table)
        {
            return table.Rows.Cast<DataRow>()
                .Select(row => row.ItemArray.Select(cell => cell == DBNull.Value ? null : (string)cell).ToArray())
                .ToArray();
        }

        [Fact]
        public void TableOutputIsCutAtTheSeparatorWidthsAndTheGapBelongsToTheColumnBeforeIt()
        {
            var output = new List<string>
            {
                "Interfaces",
                "--------------------------",
                "Name    Admin  Counter",
                "------  -----  -------",
                "eth0    up         120",
                "eth1    down         7",
            };

            DataTable table = StringArrayFunctions.GetDataTableFromTableOutput(output);

            Assert.Equal("Interfaces", table.TableName);
            Assert.Equal(new[] { "Name", "Admin", "Counter" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            // Only trailing spaces are cut: a right-aligned number keeps its leading ones.
            Assert.Equal(new[] { new[] { "eth0", "up", "    120" }, new[] { "eth1", "down", "      7" } }, Rows(table));
        }

        [Fact]
        public void ListOutputGivesARowPerSectionAndDropsATrailingShortSection()
        {
            var output = new List<string>
            {
                "show interface",
                "--------------",
                "Name       : eth0",
                "Admin      : up",
                "",
                "Name       : eth1",
                "Admin      : down",
                "Speed      : 1000",
                "",
                "melremex#",
            };

            DataTable table = StringArrayFunctions.GetDataTableFromListOutput(output);

            Assert.Equal("show interface", table.TableName);
            // Speed first appears in the second section: added then, empty in the first row.
            Assert.Equal(new[] { "Name", "Admin", "Speed" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(new[] { new[] { "eth0", "up", null }, new[] { "eth1", "down", "1000" } }, Rows(table));
        }

        [Fact]
        public void SplitKeepsTheLinesAfterTheLastMarker()
        {
            var lines = new List<string> { "eth0", "#", "eth1", "up" };

            Assert.Equal(new[] { new[] { "eth0" }, new[] { "eth1", "up" } }, lines.Split("#").Select(s => s.ToArray()));
            // A list with no marker is one fragment.
            Assert.Equal(new[] { new[] { "eth0" } }, new List<string> { "eth0" }.Split("#").Select(s => s.ToArray()));
        }
    }
}
