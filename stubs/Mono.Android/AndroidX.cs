// Stand-in for AndroidX.Fragment (Xamarin.AndroidX): a fragment activity whose transactions
// attach fragments to it.
using Android.App;

namespace AndroidX.Fragment.App
{
    public class Fragment : Java.Lang.Object
    {
        public Activity Activity { get; internal set; }
    }

    public class FragmentActivity : Activity
    {
        public FragmentManager SupportFragmentManager { get; }

        public FragmentActivity() => SupportFragmentManager = new FragmentManager(this);
    }

    public class FragmentManager : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;

        internal FragmentManager(FragmentActivity activity) => _activity = activity;

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(_activity);
    }

    public class FragmentTransaction : Java.Lang.Object
    {
        private readonly FragmentActivity _activity;
        private Fragment _fragment;

        internal FragmentTransaction(FragmentActivity activity) => _activity = activity;

        /// <summary>
        /// Ignores the container id; Commit attaches at once, while AndroidX commits later and puts
        /// the fragment's view in that container.
        /// </summary>
        public FragmentTransaction Replace(int containerViewId, Fragment fragment)
        {
            _fragment = fragment;
            return this;
        }

        public int Commit()
        {
            _fragment.Activity = _activity;
            return 0;
        }
    }
}
