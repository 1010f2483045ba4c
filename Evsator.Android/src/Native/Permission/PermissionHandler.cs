/*
 * Checks and requests Android runtime permissions. A request starts PermissionHandlerActivity for
 * a result from AppInfo.CurrentActivity, passing the permission, the request code and the
 * education flag as extras, and the same request code is also given to StartActivityForResult.
 */
using Evsator.Activities;
using Evsator.Controls;
using Evsator.Native.Permission;
using Android.Content;
using Java.Lang;
using Exception = System.Exception;
using Android.OS;
using Android.Content.PM;
using Evsator.Native;

namespace Evsator.Native.Permission
{
    [Component(typeof(IPermissionHandler))]
	public class PermissionHandler : IPermissionHandler
	{
		private readonly IContextWrapper _contextWrapper;

		public PermissionHandler(IContextWrapper contextWrapper)
		{
			_contextWrapper = contextWrapper;
		}

		public virtual bool HasPermission(string permissionType)
		{
			// True only for Granted; any other status counts as missing.
			return _contextWrapper.CheckSelfPermission(permissionType) == Android.Content.PM.Permission.Granted;
		}

		public virtual void StartPermissionHandlerActivity(string permissionType, int permissionRequestCode, bool suppressEducation = false)
		{
			var intent = new Intent(AppInfo.CurrentActivity.ApplicationContext, typeof(PermissionHandlerActivity));
			var bundle = new Bundle();
			bundle.PutInt("RequestCode", permissionRequestCode);
			bundle.PutString("PermissionType", permissionType);
			bundle.PutBoolean("SuppressEducation", suppressEducation);
			intent.PutExtras(bundle);
			AppInfo.CurrentActivity.StartActivityForResult(intent, permissionRequestCode);
		}
	}
}
