/*
 * Builds the argument line for the downloaded firmware update tool from printer, firmware and OS
 * details, then starts that tool as a separate process. Each value is written as key="value", with
 * quotes and backslashes escaped so the receiving program can split the line back into the same
 * values.
 */
using Common.Data._OSEnviroment;
using Common.Data.Device;
using DriverInformation.Desktop;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

namespace SoftwareUpdateCheckLightTool.Models.FirmupdateTool
{
    public static class FirmupdateToolManagerHelper
    {
        /// <summary>
        /// Escapes a value for a double-quoted Windows command-line argument. A run of backslashes
        /// is held back until the next character, because only backslashes directly before a quote,
        /// or before the closing quote, are special. Null becomes an empty string.
        /// </summary>
        public static string ToEspaceString(this string self)
        {
            if (self == null)
            {
                return string.Empty;
            }

            var builder = new StringBuilder();
            int backslashCount = 0;
            foreach (var c in self)
            {
                if (c == '\\')
                {
                    backslashCount++;
                    continue;
                }

                // Before a quote, the run is doubled plus one so the quote stays literal, e.g.
                // a\"b becomes a\\\"b; elsewhere the run is kept as is.
                builder.Append('\\', c == '"' ? backslashCount * 2 + 1 : backslashCount);
                builder.Append(c);
                backslashCount = 0;
            }
            // Trailing backslashes are doubled because the caller appends the closing quote, e.g.
            // C:\dir\ becomes C:\dir\\.
            builder.Append('\\', backslashCount * 2);
            return builder.ToString();
        }
    }

    public class FirmupdateToolManager
    {
        public void Run(string firmupdateToolPath, PrinterDriverInformation printerInfo, FirmwareInformation firmwareInfo, IOSEnviroment os)
        {
            var argument = CreateArgument(printerInfo, firmwareInfo, os);
            // Process.Start does not wait, so this returns as soon as the tool is launched.
            Process.Start(firmupdateToolPath, argument);
        }

        public string CreateArgument(PrinterDriverInformation printerInfo, FirmwareInformation firmwareInfo, IOSEnviroment os)
        {
            List<KeyValuePair<string, string>> argumentSource = new List<KeyValuePair<string, string>>();
            argumentSource.Add(new KeyValuePair<string, string>("FriendlyName", printerInfo.PrinterName));
            argumentSource.Add(new KeyValuePair<string, string>("DriverName", printerInfo.DriverName));
            argumentSource.Add(new KeyValuePair<string, string>("Port", printerInfo.Port.Name));
            argumentSource.Add(new KeyValuePair<string, string>("IF", printerInfo.Port.Type.ToString()));
            if (string.IsNullOrEmpty(printerInfo.Port.HostAddress) == false)
            {
                argumentSource.Add(new KeyValuePair<string, string>("Net", printerInfo.Port.HostAddress));
            }
            argumentSource.Add(new KeyValuePair<string, string>("Device", firmwareInfo.ModelName));
            argumentSource.Add(new KeyValuePair<string, string>("Firm", firmwareInfo.FirmVersions.FirstOrDefault()?.FirmID));
            argumentSource.Add(new KeyValuePair<string, string>("Serial", firmwareInfo.SerialNumber));
            argumentSource.Add(new KeyValuePair<string, string>("OS", os.OSVersion));
            argumentSource.Add(new KeyValuePair<string, string>("Locale", os.Locale));

            // Trim removes the leading space left by aggregating onto an empty seed; null values,
            // such as a missing Firm ID, become empty quotes.
            return argumentSource
                .Select(kv => kv.Key + "=\"" + kv.Value.ToEspaceString() + "\"")
                .Aggregate("", (sum, current) => sum + " " + current)
                .Trim();
        }
    }

}
