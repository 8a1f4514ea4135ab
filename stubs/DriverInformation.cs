// Stand-in for the maker's DriverInformation library, and for the print spooler and the printers behind it:
// the printers are read from the text file that the environment variable PRINTERS_FILE names, one printer a line,
// tab-separated: friendly name, driver name, port name, port type, host address, model name, firmware ID, serial number.
using System;
using System.IO;
using System.Linq;

namespace DriverInformation.Desktop
{
    public enum PortType
    {
        Local,
        USB,
        Network
    }

    public class PortInformation
    {
        public string Name { get; set; }
        public PortType Type { get; set; }
        public string HostAddress { get; set; }
    }

    public class PrinterDriverInformation
    {
        public string PrinterName { get; set; }
        public string DriverName { get; set; }
        public PortInformation Port { get; set; }
    }

    public static class PrinterDriveerInformationCreater
    {
        public static PrinterDriverInformation Create(string printerName)
        {
            var printer = FindPrinter(printerName);
            if (printer == null)
            {
                return null;
            }

            return new PrinterDriverInformation
            {
                PrinterName = printer[0],
                DriverName = printer[1],
                Port = new PortInformation
                {
                    Name = printer[2],
                    Type = (PortType)Enum.Parse(typeof(PortType), printer[3], true),
                    HostAddress = printer[4],
                },
            };
        }

        internal static string[] FindPrinter(string printerName)
        {
            var path = Environment.GetEnvironmentVariable("PRINTERS_FILE");
            if (!File.Exists(path))
            {
                return null;
            }

            return File.ReadLines(path)
                .Select(line => line.Split('\t'))
                .FirstOrDefault(fields => fields.Length >= 8 && fields[0] == printerName);
        }
    }
}
