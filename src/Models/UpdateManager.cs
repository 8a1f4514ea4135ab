/*
 * Runs one update pass for a printer. It asks the update service whether the printer's software
 * needs updating, downloads the first listed update tool into a free temp file, and then launches
 * that tool with the printer's details. StartAsync and Start follow the same steps; StartAsync
 * uses cancellable async calls and Start blocks. Both return true when the tool was launched,
 * false when no update is needed, and null on any failure, including exceptions, which are logged
 * and not rethrown.
 */
using Common.Data._UpdateInformation;
using DriverInformation.Desktop;
using SoftwareUpdateCheck;
using SoftwareUpdateCheckLightTool.Models.FirmupdateTool;
using SoftwareUpdateCheckLightTool.Models.Folder;
using SoftwareUpdateCheckLightTool.Models.Log;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace SoftwareUpdateCheckLightTool.Models
{
    public class UpdateManager
    {

        /// <summary>
        /// The token is passed to both the check and the download; a cancellation surfaces as an
        /// exception and so returns null.
        /// </summary>
        public async Task<bool?> StartAsync(string printerName, CancellationToken? token = default, Logger logger = null)
        {
            try
            {
                logger?.WriteLog("Start SoftwareUpdateChecker( ).UpdateCheck");
                var updateInfo = await new SoftwareUpdateChecker().UpdateCheckAsync(printerName, token);
                if (updateInfo.IsSuccess == false)
                {
                    logger?.WriteLog("Failed !!!  SoftwareUpdateChecker( ).UpdateCheck");
                    return null;
                }

                // A successful check that needs no update is a normal outcome, kept apart from
                // failures by returning false rather than null.
                if (updateInfo.UpdateModelInformation.IsNeedUpdate == false)
                {
                    logger?.WriteLog("UpdateModelInformation.IsNeedUpdate == false !!!");
                    return false;
                }

                logger?.WriteLog("Start SoftwareDownLoader( ).Download");
                var firmupdateToolUrl = updateInfo.UpdateModelInformation?.NeedUpdateSoftwareList?.FirstOrDefault()?.UpdateToolUrl; //今はアップデートのアプリは一つなので
                // The local file name is taken from the URL, so if no file name can be found the
                // pass stops here, before any download.
                var firmupdateToolPath = CreateUpdateToolPath(firmupdateToolUrl);
                if (firmupdateToolPath == null)
                {
                    logger?.WriteLog("Failed !!!  CreateUpdateToolPath( firmupdateToolUrl ) == null");
                    return null;
                }
                await new SoftwareUpdateCheck.SoftwareDownLoader().DownloadAsync(firmupdateToolUrl, firmupdateToolPath, token);

                logger?.WriteLog("Start unFirmupdateTool");
                // The tool is only started, not awaited, so true means it was launched, not that
                // the firmware was updated.
                RunFirmupdateTool(firmupdateToolPath, printerName, updateInfo.UpdateModelInformation.FirmwareInformation);

                return true;
            }
            catch (Exception ex)
            {
                logger?.WriteLog("Failed !!!  " + ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Blocking counterpart of StartAsync, used by the command-line path in App; its steps and
        /// results are the same.
        /// </summary>
        public bool? Start(string printerName, Logger logger = null)
        {
            try
            {
                logger?.WriteLog("Start SoftwareUpdateChecker( ).UpdateCheck");
                var updateInfo = new SoftwareUpdateChecker().UpdateCheck(printerName);
                if (updateInfo.IsSuccess == false)
                {
                    logger?.WriteLog("Failed !!!  SoftwareUpdateChecker( ).UpdateCheck");
                    return null;
                }

                if (updateInfo.UpdateModelInformation.IsNeedUpdate == false)
                {
                    logger?.WriteLog("UpdateModelInformation.IsNeedUpdate == false !!!");
                    return false;
                }

                logger?.WriteLog("Start SoftwareDownLoader( ).Download");
                var firmupdateToolUrl = updateInfo.UpdateModelInformation?.NeedUpdateSoftwareList?.FirstOrDefault()?.UpdateToolUrl; //今はアップデートのアプリは一つなので
                var firmupdateToolPath = CreateUpdateToolPath(firmupdateToolUrl);
                if (firmupdateToolPath == null)
                {
                    logger?.WriteLog("Failed !!!  CreateUpdateToolPath( firmupdateToolUrl ) == null");
                    return null;
                }
                new SoftwareUpdateCheck.SoftwareDownLoader().Download(firmupdateToolUrl, firmupdateToolPath);

                logger?.WriteLog("Start unFirmupdateTool");
                RunFirmupdateTool(firmupdateToolPath, printerName, updateInfo.UpdateModelInformation.FirmwareInformation);

                return true;
            }
            catch (Exception ex)
            {
                logger?.WriteLog("Failed !!!  " + ex.Message);
                return null;
            }
        }


        /// <summary>
        /// Gathers OS details and the printer's driver and port information by printer name,
        /// because the tool's argument line needs them alongside the firmware data from the check.
        /// </summary>
        void RunFirmupdateTool(string firmupdateToolPath, string printerName, Common.Data.Device.FirmwareInformation firmwareInformation)
        {
            var os = new _OSEnviroment.Desktop.OSEnviroment();
            var printerInformation = PrinterDriveerInformationCreater.Create(printerName);
            new FirmupdateToolManager().Run(firmupdateToolPath, printerInformation, firmwareInformation, os);
        }

        /// <summary>
        /// Returns null when no file name is found in the URL or no free file slot remains in the
        /// temp folder.
        /// </summary>
        string CreateUpdateToolPath(string updateToolUrl)
        {
            var updatetoolName = new Common.Data.Utility.UrlParser().GetFileNameFromUrl(updateToolUrl);
            if (updatetoolName == null)
            {
                return null;
            }
            return new UpdateToolPathManager().CreatePath(updatetoolName);
        }
    }
}
