/*
 * Opens a zip archive as an IZipFile from an already opened file stream.
 */
using System.IO;

namespace Evsator.Native
{
    public interface IZipArchive
    {
        IZipFile Open(FileStream fileStream);
    }
}
