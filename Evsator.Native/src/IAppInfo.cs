/*
 * Exposes the application's locations: the shell root, the data and application directories, and
 * the package and index paths.
 */
namespace Evsator.Native
{
    public interface IAppInfo
    {
        string ShellRoot { get; }
        string DataDirectory { get; }
        string ApplicationDirectory { get; }
        string PackagePath { get; }
        string IndexPath { get; }
    }
}
