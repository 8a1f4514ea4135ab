/*
 * Checks the argument string built from a printer, its firmware and the OS: each value appears as
 * Name="value" in a fixed order, escaped for a Windows command line, with Net= only when the port
 * has a host address.
 */
using _OSEnviroment.Desktop;
using Common.Data.Device;
using DriverInformation.Desktop;
using SoftwareUpdateCheckLightTool.Models.FirmupdateTool;
using System.Collections.Generic;
using Xunit;

namespace SoftwareUpdateCheckLightTool.Tests
{
    public class FirmupdateToolManagerTests
    {
        [Fact]
        public void CreateArgument_EscapesValuesAndAddsNetOnlyWithAHostAddress()
        {
            var os = new OSEnviroment();
            var port = new PortInformation { Name = @"C:\Port", Type = PortType.USB, HostAddress = "" };
            var printer = new PrinterDriverInformation { PrinterName = @"Printer \""A""", DriverName = @"Driver\", Port = port };
            var firmware = new FirmwareInformation
            {
                ModelName = "Model X",
                FirmVersions = new List<FirmVersion> { new FirmVersion { FirmID = "1.00" } },
                SerialNumber = "SN123",
            };
            var manager = new FirmupdateToolManager();

            // Printer \"A becomes "Printer \\\"A\"" and Driver\ becomes "Driver\\" because a
            // backslash before a quote, including the closing one, is doubled and each quote gets
            // a backslash, while C:\Port keeps its lone backslash; the empty HostAddress adds no
            // Net=.
            Assert.Equal(@"FriendlyName=""Printer \\\""A\"""" DriverName=""Driver\\"" Port=""C:\Port"" IF=""USB"""
                + @" Device=""Model X"" Firm=""1.00"" Serial=""SN123"" OS=""" + os.OSVersion + @""" Locale=""" + os.Locale + @"""",
                manager.CreateArgument(printer, firmware, os));

            port.HostAddress = "printer-a.local";
            Assert.Contains(@" IF=""USB"" Net=""printer-a.local"" Device=", manager.CreateArgument(printer, firmware, os));
        }
    }
}
