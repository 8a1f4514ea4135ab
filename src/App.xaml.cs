/*
 * Reads the command-line switches and then either opens the main window for debugging or runs one
 * update check for a named printer. In update mode it opens a Logger in the shared temp folder,
 * runs UpdateManager.Start synchronously, turns its three-state result into the process exit code
 * and ends the process.
 */
using SoftwareUpdateCheck;
using SoftwareUpdateCheckLightTool.Models;
using SoftwareUpdateCheckLightTool.Models.CommandLine;
using SoftwareUpdateCheckLightTool.Models.Folder;
using SoftwareUpdateCheckLightTool.Models.Log;
using System;
using System.Windows;

namespace SoftwareUpdateCheckLightTool
{
    /// <summary>
    /// Exit codes follow declaration order: 0 means the update tool was started, 1 no update was
    /// needed, 2 the update failed, and 3 no printer name was given.
    /// </summary>
    public enum ApplicationErrorCode
    {
        Success_UpdateStart,
        Success_NotNeedUpdate,
        Error,
        CommandLine_Error
    }


    /// <summary>
    /// App.xaml の相互作用ロジック
    /// </summary>
    public partial class App : Application
    {

        private void Application_Startup(object sender, StartupEventArgs e)
        {
            // Livet needs the UI dispatcher set before any view or view model uses it.
            Livet.DispatcherHelper.UIDispatcher = Dispatcher;

            var option = CommandLineParser.Parse(e.Args);
            if (option.ContainsKey(CommandLineOptions.DebugMode))
            {
                var mainWindow = new Views.MainWindow();
                mainWindow.Show();
                return;
            }

            if (option.ContainsKey(CommandLineOptions.PrinterFriendlyName))
            {
                using (var logger = new Logger(new UpdateToolPathManager().CreateFolderForUpdateTool()))
                {
                    var result = new UpdateManager().Start(option[CommandLineOptions.PrinterFriendlyName], logger);
                    var code = result.HasValue
                        ? (result == true ? ApplicationErrorCode.Success_UpdateStart : ApplicationErrorCode.Success_NotNeedUpdate)
                        : ApplicationErrorCode.Error;
                    logger.WriteLog(code.ToString());
                    // WriteLog has already flushed the code line, so the log holds it when Exit
                    // ends the process here.
                    Environment.Exit((int)code);
                }
            }
            else
            {
                Environment.Exit((int)ApplicationErrorCode.CommandLine_Error);
            }
        }
    }
}
