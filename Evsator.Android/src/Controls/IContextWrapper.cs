/*
 * Wraps Android context access and the permission calls, which PermissionHandlerActivity uses to
 * check, request and explain permissions, so each can be replaced with a substitute.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;

namespace Evsator.Controls
{
    public interface IContextWrapper
    {
        Context GetApplicationContext();
        String GetExternalFilesDir(string type);
        Permission CheckSelfPermission(string permission);
        bool ShouldShowRequestPermissionRationale(Activity activity, string permission);
        void RequestPermissions(Activity activity, string[] permissions, int requestCode);
    }
}
