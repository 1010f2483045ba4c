/*
 * Reads the whole content of an asset file as text, by file name.
 */
namespace Evsator.Native
{
    public interface IAssetManager
    {
        string ReadAllText(string fileName);
    }
}
