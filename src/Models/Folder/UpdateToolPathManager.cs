/*
 * Chooses where a downloaded update tool is saved, inside a fixed folder under the user's temp
 * directory that the logger also uses.
 */
using System.IO;

namespace SoftwareUpdateCheckLightTool.Models.Folder
{
    public class UpdateToolPathManager
    {
        public string CreatePath(string updateToolName)
        {
            var parentFolder = CreateFolderForUpdateTool();
            var filename = Path.GetFileNameWithoutExtension(updateToolName);
            var extension = Path.GetExtension(updateToolName);

            // For Tool.exe it tries Tool_0.exe, Tool_1.exe and so on, taking the first slot that
            // is free or whose old file can be deleted; after 1000 failures it returns null.
            for (int index = 0; index < 1000; index++)
            {
                var tempFileName = filename + "_" + index + extension;
                var tempFilePath = Path.Combine(parentFolder, tempFileName);
                if (!File.Exists(tempFilePath))
                {
                    return tempFilePath;
                }

                if (DeleteFile(tempFilePath))
                {
                    return tempFilePath;
                }
            }

            return null;
        }

        public string CreateFolderForUpdateTool()
        {
            var folderPath = Path.Combine(Path.GetTempPath(), "_JalteDex");
            if (!Directory.Exists(folderPath))
            {
                Directory.CreateDirectory(folderPath);
            }

            return folderPath;
        }

        /// <summary>
        /// Any delete failure, such as a file still in use, just moves the search on to the next
        /// index.
        /// </summary>
        bool DeleteFile(string filePath)
        {
            try
            {
                File.Delete(filePath);
                return true;
            }
            catch (System.Exception)
            {
                return false;
            }
        }
    }
}
