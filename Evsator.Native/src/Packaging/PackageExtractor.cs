/*
 * Unpacks a zip package from disk into a destination directory and reports success as a boolean.
 * It opens the file and walks its entries, creating each file's parent directories and writing the
 * file out. Any entry whose resolved path falls outside the destination is skipped. A missing
 * package or any exception returns false, and the archive is closed in every case.
 */
using System;
using System.Diagnostics;
using System.IO;

namespace Evsator.Native.Packaging
{
    [Component(typeof(IPackageExtractor))]
    public class PackageExtractor : IPackageExtractor
    {
        private readonly IFileSystem _fileSystem;
        private readonly IZipArchive _zipArchive;

        public PackageExtractor(IFileSystem fileSystem, IZipArchive zipArchive)
        {
            _fileSystem = fileSystem;
            _zipArchive = zipArchive;
        }

        public bool Extract(string packagePath, string destination)
        {
            if (!_fileSystem.FileExists(packagePath))
            {
                return false;
            }

            var isSuccess = true;
            IZipFile zipFile = null;

            try
            {
                using (var fileStream = _fileSystem.OpenRead(packagePath))
                {
                    zipFile = _zipArchive.Open(fileStream);

                    var destinationRoot = GetDestinationRoot(destination);

                    foreach (var file in zipFile)
                    {
                        if (file.IsFile)
                        {
                            var targetPath = Path.Combine(destination, file.Name);
                            // The entry is resolved against the absolute destination root; a name
                            // such as ../outside.txt resolves above the root, fails the prefix
                            // test and is skipped.
                            var fullTargetPath = Path.GetFullPath(Path.Combine(destinationRoot, file.Name));
                            if (!fullTargetPath.StartsWith(destinationRoot, StringComparison.Ordinal))
                            {
                                continue;
                            }

                            var targetDirectory = Path.GetDirectoryName(targetPath);

                            if (!string.IsNullOrEmpty(targetDirectory))
                            {
                                _fileSystem.CreateDirectory(targetDirectory);
                            }

                            zipFile.Write(file, targetPath);
                        }
                    }

                }
            }
            catch (Exception)
            {
                isSuccess = false;
            }
            finally
            {
                if (zipFile != null)
                {
                    zipFile.Close();
                }
            }
            
            return isSuccess;
        }

        /// <summary>
        /// Builds the absolute destination with a trailing separator, treating an empty destination
        /// as the current directory. The trailing separator stops the prefix test from accepting a
        /// sibling directory whose name merely starts with the same text, such as app2 against app.
        /// </summary>
        private static string GetDestinationRoot(string destination)
        {
            var root = Path.GetFullPath(string.IsNullOrEmpty(destination) ? "." : destination);
            if (!root.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                root += Path.DirectorySeparatorChar;
            }

            return root;
        }

        [Conditional("DEBUG")]
        private void Log(string message)
        {
            Debug.Print("Native > PackageExtraction: " + message);
        }
    }
}
