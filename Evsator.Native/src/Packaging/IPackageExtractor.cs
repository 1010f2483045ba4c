/*
 * Extracts a package file into a destination, returning a boolean result.
 */
namespace Evsator.Native.Packaging
{
    public interface IPackageExtractor
    {
        bool Extract(string packagePath, string destination);
    }
}
