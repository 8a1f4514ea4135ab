/*
 * End-to-end tests of the update manager, each with its own temp folder. The constructor compiles
 * a small tool that records where it ran and its arguments, writes a one-printer list, and points
 * PRINTERS_FILE and UPDATE_SERVER_URL there. Each test's model list then decides, by comparing
 * Model X's newest firmware ID with the printer's 1.00, whether the tool is fetched and started.
 */
using Microsoft.CSharp;
using SoftwareUpdateCheckLightTool.Models;
using SoftwareUpdateCheckLightTool.Models.Log;
using System;
using System.CodeDom.Compiler;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Xunit;

namespace SoftwareUpdateCheckLightTool.Tests
{
    public class UpdateManagerTests : IDisposable
    {
        readonly string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
        readonly string toolPath;
        readonly string argumentsPath;

        public UpdateManagerTests()
        {
            Directory.CreateDirectory(folder);
            toolPath = Path.Combine(folder, "FirmTool.exe");
            argumentsPath = Path.Combine(folder, "arguments.txt");
            // The tool writes to a .part file and then renames it, so the polling below never
            // reads a half-written file; line one is the tool's own location, then one argument
            // per line.
            var source = "class Tool { static void Main(string[] args) { var path = @\"" + argumentsPath + "\";"
                + " System.IO.File.WriteAllText(path + \".part\", typeof(Tool).Assembly.Location + \"\\n\" + string.Join(\"\\n\", args));"
                + " System.IO.File.Move(path + \".part\", path); } }";
            var compiled = new CSharpCodeProvider().CompileAssemblyFromSource(
                new CompilerParameters { GenerateExecutable = true, OutputAssembly = toolPath }, source);
            Assert.False(compiled.Errors.HasErrors);

            var printersPath = Path.Combine(folder, "printers.txt");
            // Eight tab-separated fields: a Network port with host printer-a.local, model Model X,
            // firmware 1.00, serial SN123.
            File.WriteAllText(printersPath, "Printer A\tDriver A\tIP_Port\tNetwork\tprinter-a.local\tModel X\t1.00\tSN123\n");
            Environment.SetEnvironmentVariable("PRINTERS_FILE", printersPath);
            Environment.SetEnvironmentVariable("UPDATE_SERVER_URL", new Uri(Path.Combine(folder, "models.txt")).AbsoluteUri);
        }

        public void Dispose()
        {
            Directory.Delete(folder, true);
        }

        void WriteModelList(string newestFirmID)
        {
            File.WriteAllText(Path.Combine(folder, "models.txt"), "Model Y\t9.00\tfile:///none\nModel X\t" + newestFirmID + "\t" + new Uri(toolPath).AbsoluteUri + "\n");
        }

        void AssertToolStartedFromTempFolderWithPrinterArguments()
        {
            // Waits up to 300 × 100 ms, about 30 seconds, since the started tool may write its
            // record after Start returns.
            for (var wait = 0; wait < 300 && !File.Exists(argumentsPath); wait++)
            {
                Thread.Sleep(100);
            }

            var lines = File.ReadAllLines(argumentsPath);
            var os = new _OSEnviroment.Desktop.OSEnviroment();
            // The tool must have run from a copy directly inside _JalteDex under the temp path,
            // not from toolPath.
            Assert.Equal(Path.Combine(Path.GetTempPath(), "_JalteDex"), Path.GetDirectoryName(lines[0]));
            Assert.Equal(new[] { "FriendlyName=Printer A", "DriverName=Driver A", "Port=IP_Port", "IF=Network", "Net=printer-a.local",
                "Device=Model X", "Firm=1.00", "Serial=SN123", "OS=" + os.OSVersion, "Locale=" + os.Locale }, lines.Skip(1));
        }

        [Fact]
        public void Start_UpdateNeeded_DownloadsAndStartsTheUpdateTool()
        {
            WriteModelList("2.00");

            Assert.True(new UpdateManager().Start("Printer A"));
            AssertToolStartedFromTempFolderWithPrinterArguments();
        }

        [Fact]
        public void Start_NoUpdate_FalseForCurrentFirmwareAndNullForAnUnknownPrinter()
        {
            WriteModelList("1.00");

            using (var logger = new Logger(folder))
            {
                // Newest ID 1.00 equals the printer's, so Start gives false; the log is read only
                // after the using block disposes the logger.
                Assert.False(new UpdateManager().Start("Printer A", logger));
            }
            Assert.Contains("IsNeedUpdate == false", File.ReadAllText(Path.Combine(folder, "Log_0.txt"), Encoding.Unicode));
            // Printer B is not in the printer list, so Start gives null, distinct from false.
            Assert.Null(new UpdateManager().Start("Printer B"));
        }

        [Fact]
        public async Task StartAsync_TrueWhenAnUpdateIsNeededAndNullWhenCancelled()
        {
            WriteModelList("2.00");

            // An already-cancelled token yields null instead of an exception.
            Assert.Null(await new UpdateManager().StartAsync("Printer A", new CancellationToken(true)));
            Assert.True(await new UpdateManager().StartAsync("Printer A"));
            AssertToolStartedFromTempFolderWithPrinterArguments();
        }
    }
}
