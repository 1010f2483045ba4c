/*
 * Launches the application shell with a single call that takes no parameters.
 */
namespace Evsator.Native
{
    public interface IShellLauncher
    {
        void Launch();
    }
}
