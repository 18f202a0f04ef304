/*
 * Wraps System.IO so callers pass paths relative to the app's persistent data folder; file
 * listings are returned in the same relative form.
 */
using System.IO;
using UnityEngine;

namespace IW
{
    // File access under Application.persistentDataPath; paths are relative to it.
    public static class UnifiedIO
    {
        private static string FullPath(string path)
        {
            return Path.Combine(Application.persistentDataPath, path);
        }

        public static class Directory
        {
            public static string[] EnumerateFiles(string path)
            {
                // GetFiles lists files in that folder only, not its subfolders, and throws if the
                // folder is missing.
                string[] files = System.IO.Directory.GetFiles(FullPath(path));
                for (int i = 0; i < files.Length; i++)
                {
                    // For example, listing "maps" gives entries such as "maps/a.bin".
                    files[i] = Path.GetRelativePath(Application.persistentDataPath, files[i]);
                }
                return files;
            }
        }

        public static class File
        {
            public static byte[] ReadBytes(string path)
            {
                return System.IO.File.ReadAllBytes(FullPath(path));
            }

            public static void WriteBytes(string path, byte[] data)
            {
                // Missing parent folders are created before writing, and an existing file is
                // overwritten.
                System.IO.Directory.CreateDirectory(Path.GetDirectoryName(FullPath(path)));
                System.IO.File.WriteAllBytes(FullPath(path), data);
            }

            public static void Delete(string path)
            {
                // A missing file raises no error, provided its folder exists.
                System.IO.File.Delete(FullPath(path));
            }
        }
    }
}
