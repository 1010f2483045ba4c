/*
 * Adds an awaitable ExecuteAsync; the camera and Bluetooth commands implement only this path.
 */
using System.Threading.Tasks;

namespace Evsator.Native
{
    public interface INativeAsyncCommand : INativeCommand
    {
        Task ExecuteAsync();
    }
}
