/*
 * Maps each known switch found in the arguments to the token after its first occurrence: -P
 * Office1 gives Office1, a trailing -D gives null, and null args give an empty map.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SoftwareUpdateCheckLightTool.Models.CommandLine
{
    public class CommandLineParser
    {
        public static Dictionary<string, string> Parse(string[] args)
        {
            return CommandLineOptions.EnumrateOptions()
            .Where(p => args?.Contains(p) ?? false)
            .ToDictionary(p => p, p => args
                .SkipWhile(a => a != p)
                .Skip(1)
                .FirstOrDefault());
        }
    }
}
