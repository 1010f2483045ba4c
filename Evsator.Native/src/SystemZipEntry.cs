/*
 * Read-only view of a SharpZipLib ZipEntry that exposes whether it is a file, its name and its
 * index in the archive. SystemZipFile.Write uses that index to find the entry's data.
 */
using ICSharpCode.SharpZipLib.Zip;

namespace Evsator.Native
{
    public class SystemZipEntry : IZipEntry
    {
        private readonly ZipEntry _zipEntry;
        public bool IsFile => _zipEntry.IsFile;
        public string Name => _zipEntry.Name;
        public long Index => _zipEntry.ZipFileIndex;

        public SystemZipEntry(ZipEntry zipEntry)
        {
            _zipEntry = zipEntry;
        }
    }
}
