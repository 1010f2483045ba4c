/*
 * Downloads a package from a URL, returning a boolean result.
 */
namespace Evsator.Native.Packaging
{
    public interface IPackageDownloader
    {
        bool Download(string url);
    }
}
