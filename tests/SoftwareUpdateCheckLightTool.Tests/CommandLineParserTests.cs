/*
 * Checks that parsing maps each switch to its option, takes the next argument as its value, gives
 * null for a trailing switch without a value, and leaves out options never given.
 */
using SoftwareUpdateCheckLightTool.Models.CommandLine;
using Xunit;

namespace SoftwareUpdateCheckLightTool.Tests
{
    public class CommandLineParserTests
    {
        [Fact]
        public void Parse_ReturnsTheGivenOptionsWithTheirValues()
        {
            var options = CommandLineParser.Parse(new[] { "-P", "Printer A", "-D" });

            Assert.Equal("Printer A", options[CommandLineOptions.PrinterFriendlyName]);
            Assert.Null(options[CommandLineOptions.DebugMode]);
            Assert.False(options.ContainsKey(CommandLineOptions.FirmupdateToolPath));
        }
    }
}
