/*
 * Loads the package with no arguments, returning a boolean result.
 */
namespace Evsator.Native.Packaging
{
    public interface IPackageLoader
    {
        bool Load();
    }
}
