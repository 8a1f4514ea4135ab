/*
 * Lists the recognised command-line switches as string constants.
 */
using System.Linq;

namespace SoftwareUpdateCheckLightTool.Models.CommandLine
{
    public class CommandLineOptions
    {
        public const string FirmupdateToolPath = "-T";
        public const string PrinterFriendlyName = "-P";
        public const string DebugMode = "-D";

        /// <summary>
        /// Reflects over the public fields, so a constant added here is recognised by the parser
        /// with no other change.
        /// </summary>
        public static string[] EnumrateOptions()
        {
            return typeof(CommandLineOptions).GetFields()
            .Select(f => (string)f.GetValue(f))
            .ToArray();
        }
    }
}
