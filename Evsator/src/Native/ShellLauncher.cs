/*
 * Returns to the bundled-page shell by finishing the current activity and starting MainActivity,
 * the same steps as MainActivity.Start.
 */
using Evsator.Activities;
using Android.Content;
using Android.App;

namespace Evsator.Native
{
    [Component(typeof(IShellLauncher))]
    public class ShellLauncher : IShellLauncher
    {
        public void Launch()
        {
            AppInfo.CurrentActivity.Finish();
            AppInfo.CurrentActivity.StartActivity(typeof(MainActivity));
        }
    }
}
