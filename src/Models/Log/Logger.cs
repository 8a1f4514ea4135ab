/*
 * Writes timestamped lines to a UTF-16 log file in the given folder, flushing after each line so
 * the output survives an abrupt process exit.
 */
using System;
using System.IO;
using System.Text;

namespace SoftwareUpdateCheckLightTool.Models.Log
{
    public class Logger : IDisposable
    {
        bool disposedValue;

        public Logger(string folderPath)
        {
            LogFileWritr = CreateLogFile(folderPath);
        }

        public void WriteLog(string message)
        {
            // Logging errors are swallowed so they cannot interrupt the update flow.
            try
            {
                LogFileWritr?.WriteLine(DateTime.Now + "  :   " + message);
                LogFileWritr?.Flush();
            }
            catch (Exception)
            {
            }
        }

        StreamWriter CreateLogFile(string folderPath)
        {
            // Each run starts with a fresh file. It reuses Log_0.txt if that can be replaced and
            // falls back to Log_1.txt and later when it cannot be deleted or opened. If no slot is
            // usable, the writer is null and WriteLog does nothing.
            for (int index = 0; index < 100; index++)
            {
                try
                {
                    var logfilePath = Path.Combine(folderPath, "Log_" + index + ".txt");
                    if (File.Exists(logfilePath))
                    {
                        File.Delete(logfilePath);
                    }

                    return new StreamWriter(logfilePath, false, Encoding.Unicode);
                }
                catch (Exception)
                {
                    continue;
                }
            }

            return null;
        }

        StreamWriter LogFileWritr { get; }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposedValue)
            {
                LogFileWritr?.Close();
                LogFileWritr?.Dispose();

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
    }
}
