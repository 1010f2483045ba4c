/*
 * Wraps a SharpZipLib ZipFile opened over a caller's file stream. It lists the entries as
 * IZipEntry and extracts single entries to disk. Write finds an entry by its index, so it expects
 * entries that came from this same archive. Close should be called when done, because it also
 * closes the stream.
 */
using ICSharpCode.SharpZipLib.Core;
using ICSharpCode.SharpZipLib.Zip;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace Evsator.Native
{
    public class SystemZipFile : IZipFile
    {
        private readonly ZipFile _zipFile;

        public SystemZipFile(FileStream fileStream)
        {
            _zipFile = new ZipFile(fileStream);
        }

        public void Write(IZipEntry zipEntry, string destination)
        {
            // Data is copied in 4096-byte chunks, so an entry is never loaded into memory whole.
            // File.Create overwrites any existing destination file.
            var buffer = new byte[4096];
            using (var entryStream = _zipFile.GetInputStream(zipEntry.Index))
            using (var fileStream = File.Create(destination))
            {
                StreamUtils.Copy(entryStream, fileStream, buffer);
            }
        }

        public void Close()
        {
            // Setting IsStreamOwner just before Close makes the archive close the file stream it
            // was given.
            _zipFile.IsStreamOwner = true;
            _zipFile.Close();
        }

        /// <summary>
        /// Each call wraps the archive's entries afresh as SystemZipEntry, in archive order.
        /// </summary>
        public IEnumerator<IZipEntry> GetEnumerator()
        {
            var zipEntries = _zipFile.GetEnumerator();
            while (zipEntries.MoveNext())
            {
                yield return new SystemZipEntry((ZipEntry)zipEntries.Current);
            }
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }
}
