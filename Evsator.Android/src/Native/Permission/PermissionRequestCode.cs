/*
 * Request codes for runtime permissions, whose underlying values are 0, 1 and 2 in declaration
 * order.
 */
namespace Evsator.Native.Permission
{
    public enum PermissionRequestCode
    {
        REQUEST_CAMERA,
        REQUEST_READ_EXTERNAL_STORAGE,
        REQUEST_ACCESS_FINE_LOCATION
    }
}
