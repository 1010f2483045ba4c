/*
 * Opens a zip archive over an already open file stream by wrapping the stream in SystemZipFile.
 */
using System.IO;

namespace Evsator.Native
{
    [Component(typeof(IZipArchive))]
    public class SystemZipArchive : IZipArchive
    {
        public IZipFile Open(FileStream fileStream)
        {
            return new SystemZipFile(fileStream);
        }
    }
}
