/*
 * Enumerates a zip's entries, writes an entry to a destination, and closes the archive.
 */
using System.Collections.Generic;

namespace Evsator.Native
{
    public interface IZipFile : IEnumerable<IZipEntry>
    {
        void Close();
        void Write(IZipEntry zipEntry, string destination);
    }
}
