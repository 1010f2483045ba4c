/*
 * Reads and stores the device's version, and fetches the server's version from a URL.
 */
namespace Evsator.Native.Registration
{
    public interface IVersionManager
    {
        string GetDeviceVersion();
        string GetServerVersion(string url);
        void SetDeviceVersion(string version);
    }
}
