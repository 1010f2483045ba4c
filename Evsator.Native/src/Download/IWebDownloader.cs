/*
 * Downloads a URL with extra request headers and a file extension argument.
 */
using System.Collections.Generic;

namespace Evsator.Native.Download
{
    public interface IWebDownloader
    {
        void Download(string url, string extension, Dictionary<string, string> headers);
    }
}
