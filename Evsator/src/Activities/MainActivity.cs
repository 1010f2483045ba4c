/*
 * Shows the bundled index.html page in a web activity. The static Start swaps whichever activity
 * is current for MainActivity, so callers can return to this shell from anywhere.
 */
using Android.App;
using Android.Content.PM;
using Android.Widget;
using Evsator.Controls;

namespace Evsator.Activities
{
    [Activity(Theme = "@style/Theme.Main", Label = "EVSATOR", Icon = "@drawable/ic_launcher", LaunchMode = LaunchMode.SingleInstance,
                  ConfigurationChanges = ConfigChanges.Keyboard | ConfigChanges.KeyboardHidden | ConfigChanges.Mcc | ConfigChanges.ScreenSize | ConfigChanges.Orientation,      
                  ScreenOrientation = ScreenOrientation.FullUser
             )]
    public class MainActivity : WebActivity
    {
        /// <summary>
        /// Gets the start page.
        /// </summary>
        /// <value>The start page.</value>
        public override string Url => "file:///android_asset/index.html";

        public static void Start()
        {
            // Finish only schedules teardown, so the same activity can still issue the start
            // request, and it leaves the back stack.
            AppInfo.CurrentActivity.Finish();
            AppInfo.CurrentActivity.StartActivity(typeof(MainActivity));
        }
    }
}
