/*
 * Exposes the file path where documents are stored.
 */
namespace Evsator.Native
{
    public interface IDocumentStorage
    {
        string FilePath { get; }
    }
}
