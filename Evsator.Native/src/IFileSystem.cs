/*
 * Groups file and directory operations: existence checks, creating and deleting, opening a file
 * stream for reading, and reading or writing a whole file as text.
 */
using System.IO;

namespace Evsator.Native
{
    public interface IFileSystem
    {
        bool DirectoryExists(string path);
        void CreateDirectory(string path);
        void DeleteDirectory(string path);
        bool FileExists(string path);
        void DeleteFile(string path);
        FileStream OpenRead(string path);
        void WriteAllText(string path, string contents);
        string ReadAllText(string path);
    }
}
