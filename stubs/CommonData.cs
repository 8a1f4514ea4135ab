// Stand-in for the maker's Common.Data library: the data types the program reads, and UrlParser.
using System;
using System.Collections.Generic;
using System.IO;

namespace Common.Data._OSEnviroment
{
    public interface IOSEnviroment
    {
        string OSVersion { get; }
        string Locale { get; }
    }
}

namespace Common.Data.Device
{
    public class FirmVersion
    {
        public string FirmID { get; set; }
    }

    public class FirmwareInformation
    {
        public string ModelName { get; set; }
        public List<FirmVersion> FirmVersions { get; set; }
        public string SerialNumber { get; set; }
    }
}

namespace Common.Data._UpdateInformation
{
    public class NeedUpdateSoftware
    {
        public string UpdateToolUrl { get; set; }
    }

    public class UpdateModelInformation
    {
        public bool IsNeedUpdate { get; set; }
        public List<NeedUpdateSoftware> NeedUpdateSoftwareList { get; set; }
        public Device.FirmwareInformation FirmwareInformation { get; set; }
    }

    public class UpdateInformation
    {
        public bool IsSuccess { get; set; }
        public UpdateModelInformation UpdateModelInformation { get; set; }
    }
}

namespace Common.Data.Utility
{
    public class UrlParser
    {
        public string GetFileNameFromUrl(string url)
        {
            if (!Uri.TryCreate(url, UriKind.Absolute, out var uri))
            {
                return null;
            }

            var fileName = Path.GetFileName(uri.LocalPath);
            return string.IsNullOrEmpty(fileName) ? null : fileName;
        }
    }
}
