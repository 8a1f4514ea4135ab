// Stand-in for the maker's _OSEnviroment library: the running system's OS version and culture.
using Common.Data._OSEnviroment;
using System;
using System.Globalization;

namespace _OSEnviroment.Desktop
{
    public class OSEnviroment : IOSEnviroment
    {
        public string OSVersion => Environment.OSVersion.Version.ToString();

        public string Locale => CultureInfo.CurrentCulture.Name;
    }
}
