/*
 * Gives the app its Android context, its app-specific external files folder and the runtime
 * permission calls through IContextWrapper, so callers never touch the static Application or an
 * activity's permission API themselves.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Evsator.Native;

namespace Evsator.Controls
{
    /// <summary>
    /// Passes the context and permission calls on to the framework, using the application context.
    /// </summary>
    [Component(typeof(IContextWrapper))]
    public class ContextWrapper : IContextWrapper
    {
        public Context GetApplicationContext()
        {
            return Application.Context;
        }

        /// <summary>
        /// Gives null when external storage is not available, because GetExternalFilesDir then
        /// returns null and ?. stops there. A null type gives the folder's root.
        /// </summary>
        public string GetExternalFilesDir(string type)
        {
            return Application.Context.GetExternalFilesDir(type)?.AbsolutePath;
        }

        public Permission CheckSelfPermission(string permission)
        {
            return Application.Context.CheckSelfPermission(permission);
        }

        public bool ShouldShowRequestPermissionRationale(Activity activity, string permission)
        {
            return activity.ShouldShowRequestPermissionRationale(permission);
        }

        public void RequestPermissions(Activity activity, string[] permissions, int requestCode)
        {
            activity.RequestPermissions(permissions, requestCode);
        }
    }
}
