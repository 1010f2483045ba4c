/*
 * Describes one zip entry: whether it is a file, its name and its index.
 */
namespace Evsator.Native
{
    public interface IZipEntry
    {
        bool IsFile { get; }
        string Name { get; }
        long Index { get; }
    }
}
