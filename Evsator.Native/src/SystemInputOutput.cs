/*
 * Implements IFileSystem directly over the static System.IO File and Directory calls. The create
 * and delete methods check for existence first. Creating a directory that already exists, or
 * deleting one that is missing, does nothing instead of throwing.
 */
using System.IO;

namespace Evsator.Native
{
    [Component(typeof(IFileSystem))]
    public class SystemInputOutput : IFileSystem
    {
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        public void CreateDirectory(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        public void DeleteDirectory(string path)
        {
            if (Directory.Exists(path))
            {
                // The delete is recursive, so all files and subdirectories go with the directory.
                Directory.Delete(path, true);
            }
        }

        public bool FileExists(string path)
        {
            return File.Exists(path);
        }

        public void DeleteFile(string path)
        {
            if (File.Exists(path))
            {
                File.Delete(path);
            }
        }

        /// <summary>
        /// The caller owns the returned stream. SystemZipArchive opens an archive over a stream
        /// like this one.
        /// </summary>
        public FileStream OpenRead(string path)
        {
            return File.OpenRead(path);
        }

        public void WriteAllText(string path, string contents)
        {
            // Creates the file or overwrites it. The parent directory must already exist.
            File.WriteAllText(path, contents);
        }

        public string ReadAllText(string path)
        {
            return File.ReadAllText(path);
        }
    }
}
