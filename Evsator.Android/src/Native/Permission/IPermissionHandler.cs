/*
 * Checks a permission, or starts the permission activity with a request code, optionally without
 * the Settings hint.
 */
namespace Evsator.Native.Permission
{
    public interface IPermissionHandler
    {
        bool HasPermission(string permissionType);
        void StartPermissionHandlerActivity(string permissionType, int permissionRequestCode, bool suppressEducation = false);
    }
}
