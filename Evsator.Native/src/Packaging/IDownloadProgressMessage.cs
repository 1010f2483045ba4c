/*
 * Reports download progress, passed as a double value.
 */
namespace Evsator.Native.Packaging
{
    public interface IDownloadProgressMessage
    {
        void Send(double progress);
    }
}
