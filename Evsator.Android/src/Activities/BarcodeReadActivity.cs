/*
 * Base screen for camera barcode scanning; subclasses decide what a read value means by overriding
 * the string HandleResult. OnCreate resolves resource ids, builds the layout and action bar, then
 * starts scanning. OnResume starts scanning again and OnPause stops it. Each raw ZXing result goes
 * through BarcodeResultHandler, and only non-blank text reaches the subclass. ReturnBarcodeResult
 * vibrates, passes the value back to the calling activity and finishes.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.Fragment.App;
using Evsator.AndroidResource;
using Evsator.Native;
using Evsator.Native.Barcode;
using ZXing;
using ZXing.Mobile;
using ZXing.Net.Mobile.Android;

namespace Evsator.Activities
{
    public abstract class BarcodeReadActivity : FragmentActivity
    {
        /// <summary>
        /// Created by the first Scan call and reused by every later one.
        /// </summary>
        private ZXingScannerFragment _scanFragment;
        private BarcodeResultHandler _barcodeResultHandler;
        private IResourceString _resourceString;
        private IResourceId _resourceId;
        private IResourceLayout _resourceLayout;
        private readonly IVibratorService _vibratorService;
        private const int VibrateDuration = 500; // milliseconds

        /// <summary>
        /// Android creates activities through this parameterless constructor, so this is the path
        /// that uses the real vibrator; the other constructor accepts any IVibratorService.
        /// </summary>
        protected BarcodeReadActivity() : this(new AndroidVibratorService()) {
        }

        public BarcodeReadActivity(IVibratorService vibratorService) {
            _vibratorService = vibratorService;
        }

        protected abstract void HandleResult(String barcodeRead);

        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Resolved first because InitializeUi reads _resourceLayout and _resourceId.
            _resourceString = NativeApplication.Current.Resolve<IResourceString>();
            _resourceId = NativeApplication.Current.Resolve<IResourceId>();
            _resourceLayout = NativeApplication.Current.Resolve<IResourceLayout>();

            base.OnCreate(savedInstanceState);
            InitializeUi();
            // Created before Scan, because the ZXing callback HandleResult needs it as soon as
            // results arrive.
            _barcodeResultHandler = new BarcodeResultHandler();
            // OnResume follows OnCreate in the lifecycle and calls Scan again; the fragment is
            // still created only once, but StartScanning runs on each call.
            Scan();
        }
            
        private void InitializeUi()
        {
            SetContentView(_resourceLayout.BarcodeRead);
            InitializeActionBar();
        }

        private void InitializeActionBar()
        {
            ActionBar.DisplayOptions = ActionBarDisplayOptions.ShowCustom;
            var actionBarView = LayoutInflater.Inflate(_resourceLayout.ActionBar, null);
            var buttonBack = (TextView)actionBarView.FindViewById(_resourceId.ActionBarBack);
            // The back button is a Font Awesome glyph drawn with that font, and tapping it acts
            // like the system back key.
            var typeface = FontFactory.FontAwesome(ApplicationContext.Assets);
            buttonBack.SetTypeface(typeface, TypefaceStyle.Normal);
            buttonBack.Text = Resources.GetString(_resourceString.FontAwesomeAngleLeft);
            buttonBack.Clickable = true;
            buttonBack.Click += (object sender, EventArgs args) =>
            {
                OnBackPressed();
            };
            ActionBar.SetCustomView(actionBarView, new ActionBar.LayoutParams(ViewGroup.LayoutParams.WrapContent, ViewGroup.LayoutParams.MatchParent));
        }

        protected override void OnResume()
        {
            base.OnResume();
            Scan();
        }

        protected override void OnPause()
        {
            // The camera stops while the screen is not in front; OnResume restarts it through
            // Scan.
            _scanFragment?.StopScanning();
            base.OnPause();
        }

        public void Scan()
        {
            CheckPermissions();
            CreateScannerFragment();
            _scanFragment.StartScanning(HandleResult, ConfigureScanningOptions());
        }

        private void CheckPermissions()
        {
            if (PermissionsHandler.NeedsPermissionRequest(this))
            {
                // The request is started but not awaited, so scanning starts straight after it.
                PermissionsHandler.RequestPermissionsAsync(this);
            }
        }

        private void CreateScannerFragment()
        {
            if (_scanFragment != null)
            {
                return;
            }

            _scanFragment = new ZXingScannerFragment();
            var fragmentTransaction = SupportFragmentManager.BeginTransaction();
            // Replace puts the scanner in the layout's fragment container and removes anything
            // already there.
            fragmentTransaction.Replace(_resourceId.FragmentContainer, _scanFragment);
            fragmentTransaction.Commit();
        }

        private static MobileBarcodeScanningOptions ConfigureScanningOptions()
        {
            // TryHarder spends more decode time to improve accuracy; AutoRotate lets ZXing also
            // try rotated images.
            return new MobileBarcodeScanningOptions
            {
                TryHarder = true,
                AutoRotate = true
            };
        }

        /// <summary>
        /// This is the callback passed to StartScanning. It overloads the abstract string
        /// HandleResult and drops null, empty or whitespace-only results.
        /// </summary>
        private void HandleResult(ZXing.Result result)
        {
            var barcodeRead = _barcodeResultHandler.HandleResult(result);

            if (!string.IsNullOrWhiteSpace(barcodeRead))
            {
                HandleResult(barcodeRead);
            }
        }

        protected void StopScanning()
        {
            _scanFragment.StopScanning();
        }

        protected virtual void ReturnBarcodeResult(String barcode)
        {
            Vibrate();
            var intent = new Intent();
            // The caller reads the value from the "Scan_Result" extra when the result code is Ok.
            intent.PutExtra("Scan_Result", barcode);
            SetResult(Android.App.Result.Ok, intent);
            Finish();
        }

        internal void Vibrate() => _vibratorService.Vibrate(VibrateDuration);

    }
}
