/*
 * Checks whether a folder is writable by creating an empty, randomly named file in it and deleting
 * it again. Any exception along the way, including one from the delete, makes the answer false.
 */
using System;
using System.IO;

namespace TSI_4000_Executable_Installer
{
    static class FolderPermissionCheck
    {
        // True when the program may create files in the folder
        public static bool HasWritePermission(string folderPath)
        {
            string probe = Path.Combine(folderPath, Path.GetRandomFileName());
            try
            {
                File.WriteAllText(probe, "");
                File.Delete(probe);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
