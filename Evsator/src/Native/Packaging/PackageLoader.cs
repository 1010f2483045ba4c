/*
 * Swaps the current activity for ApplicationActivity and reports success as a bool instead of
 * throwing.
 */
using Evsator.Activities;
using Evsator.Native.Packaging;
using System;
using Android.Content;
using Android.App;
namespace Evsator.Native.Packaging
{
    [Component(typeof(IPackageLoader))]
    public class PackageLoader : IPackageLoader
    {
        public bool Load()
        {
            bool isLoaded = true;
            try
            {
                AppInfo.CurrentActivity.Finish();

                AppInfo.CurrentActivity.StartActivity(typeof(ApplicationActivity));
            }
            catch (Exception)
            {
                // Any exception ends up here and is dropped; the current activity may already be
                // finished when false is returned.
                isLoaded = false;
            }
            return isLoaded;
        }
        
    }
}
