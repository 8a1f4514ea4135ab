// Stand-in for the maker's SoftwareUpdateCheck library and the update service behind it: the service is a text list
// at the URL (file:// or http://) that the environment variable UPDATE_SERVER_URL names, one model a line,
// tab-separated: model name, newest firmware ID, update tool URL. The printer comes from DriverInformation's PRINTERS_FILE.
using Common.Data._UpdateInformation;
using Common.Data.Device;
using DriverInformation.Desktop;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace SoftwareUpdateCheck
{
    public class SoftwareUpdateChecker
    {
        public UpdateInformation UpdateCheck(string printerName)
        {
            var printer = PrinterDriveerInformationCreater.FindPrinter(printerName);
            if (printer == null)
            {
                return new UpdateInformation();
            }

            try
            {
                using (var client = new WebClient())
                {
                    return Check(printer, client.DownloadString(ServerUrl));
                }
            }
            catch (Exception)
            {
                return new UpdateInformation();
            }
        }

        public async Task<UpdateInformation> UpdateCheckAsync(string printerName, CancellationToken? token)
        {
            var cancel = token ?? CancellationToken.None;
            cancel.ThrowIfCancellationRequested();
            var printer = PrinterDriveerInformationCreater.FindPrinter(printerName);
            if (printer == null)
            {
                return new UpdateInformation();
            }

            try
            {
                using (var client = new WebClient())
                using (cancel.Register(client.CancelAsync))
                {
                    return Check(printer, await client.DownloadStringTaskAsync(ServerUrl));
                }
            }
            catch (Exception) when (!cancel.IsCancellationRequested)
            {
                return new UpdateInformation();
            }
        }

        static string ServerUrl => Environment.GetEnvironmentVariable("UPDATE_SERVER_URL");

        static UpdateInformation Check(string[] printer, string modelList)
        {
            var firmware = new FirmwareInformation
            {
                ModelName = printer[5],
                FirmVersions = new List<FirmVersion> { new FirmVersion { FirmID = printer[6] } },
                SerialNumber = printer[7],
            };
            var newer = modelList.Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries)
                .Select(line => line.Split('\t'))
                .FirstOrDefault(fields => fields.Length >= 3 && fields[0] == firmware.ModelName && fields[1] != printer[6]);

            return new UpdateInformation
            {
                IsSuccess = true,
                UpdateModelInformation = new UpdateModelInformation
                {
                    IsNeedUpdate = newer != null,
                    NeedUpdateSoftwareList = newer == null
                        ? new List<NeedUpdateSoftware>()
                        : new List<NeedUpdateSoftware> { new NeedUpdateSoftware { UpdateToolUrl = newer[2] } },
                    FirmwareInformation = firmware,
                },
            };
        }
    }

    public class SoftwareDownLoader
    {
        public void Download(string url, string path)
        {
            using (var client = new WebClient())
            {
                client.DownloadFile(url, path);
            }
        }

        public async Task DownloadAsync(string url, string path, CancellationToken? token)
        {
            var cancel = token ?? CancellationToken.None;
            cancel.ThrowIfCancellationRequested();
            using (var client = new WebClient())
            using (cancel.Register(client.CancelAsync))
            {
                await client.DownloadFileTaskAsync(url, path);
            }
        }
    }
}
