/*
 * Translucent activity that asks for one runtime permission and reports the outcome to the
 * activity that started it. The starting intent supplies "PermissionType", "RequestCode" and
 * "SuppressEducation". The result intent carries a "GrantResult" boolean. If the permission is
 * already held, the activity finishes at once. Otherwise the system prompt runs, and
 * OnRequestPermissionsResult either finishes or shows a hint to use Settings. System calls go
 * through IContextWrapper, and the steps are internal virtual so they can be replaced.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Evsator.Controls;
using Evsator.Native;
using Evsator.Native.Permission;

namespace Evsator.Activities {
    [Activity(Theme = "@android:style/Theme.Translucent.NoTitleBar", ConfigurationChanges = Android.Content.PM.ConfigChanges.Orientation | Android.Content.PM.ConfigChanges.ScreenSize)]
    public class PermissionHandlerActivity : Activity
    {
        private readonly IContextWrapper _contextWrapper;
        internal String PermissionType;

        public PermissionHandlerActivity() : this(new Evsator.Controls.ContextWrapper()) {
        }

        internal PermissionHandlerActivity(IContextWrapper contextWrapper) {
            _contextWrapper = contextWrapper;
        }

        public virtual Intent PermissionIntent { get; set; }
        public virtual Activity CurrentActivity { get; set; }

        protected override void OnCreate(Bundle savedInstanceState) {
            // These are copied into overridable properties so the later steps read them instead of
            // Intent and this directly.
            PermissionIntent = Intent;
            CurrentActivity = this;

            base.OnCreate(savedInstanceState);
            CheckPermissions();
        }

        internal virtual void CheckPermissions() {
            PermissionType = PermissionIntent.GetStringExtra("PermissionType");
            // A permission already granted makes no request; it is reported granted at once.
            if(_contextWrapper.CheckSelfPermission(PermissionType) != Android.Content.PM.Permission.Granted) {
                RequestPermissions();
            }
            else {
                SetResult(true);
                Finish();
            }
        }

        internal virtual void RequestPermissions() {
            // The request code is -1 when the intent does not carry one.
            int requestCode = PermissionIntent.GetIntExtra("RequestCode", -1);
            _contextWrapper.RequestPermissions(CurrentActivity, new String[] {
                PermissionType
            }, requestCode);
        }

        public override void OnRequestPermissionsResult(int requestCode, string[] permissions, Android.Content.PM.Permission[] grantResults) {
            // The default is false, so the Settings hint is shown unless the caller turns it off.
            bool suppressEducation = PermissionIntent.GetBooleanExtra("SuppressEducation", false);

            // Only the first entry is checked, because only one permission is requested. An empty
            // array counts as not granted.
            if(grantResults.Length > 0 && grantResults[0] == Android.Content.PM.Permission.Granted) {
                SetResult(true);
            }
            else {
                // A denial never calls SetResult. When no rationale may be shown and the hint is
                // not suppressed, the dialog's OK button finishes the activity instead of the line
                // below.
                if(!suppressEducation && !_contextWrapper.ShouldShowRequestPermissionRationale(CurrentActivity, PermissionType)) {
                    ShowPermissionEducation();
                    return;
                }
            }
            Finish();
        }

        internal virtual void SetResult(bool grantResult) {
            var intent = new Intent();
            intent.PutExtra("GrantResult", grantResult);
            // The result code is always Ok; the boolean extra carries the real answer.
            SetResult(Result.Ok, intent);
        }

        internal virtual void ShowPermissionEducation() {
            using(var dialog = new AlertDialog.Builder(CurrentActivity, Android.Resource.Style.ThemeMaterialLightDialogAlert)) {
                dialog.SetTitle("Permission Required");
                // The dialog cannot be cancelled, so OK is the only way out, and OK finishes the
                // activity.
                dialog.SetCancelable(false);
                dialog.SetMessage("To use this feature, go to Settings > Apps > Evsator > Permissions to enable required permissions.");
                dialog.SetNegativeButton("OK", (sender, e) => {
                    Finish();
                });
                dialog.Show();
            }
        }
    }
}
