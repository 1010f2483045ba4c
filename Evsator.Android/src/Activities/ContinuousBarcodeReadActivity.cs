/*
 * Scanner screen that accepts only barcodes from a list the caller passes in the
 * "Target_Barcode_List" extra. A read that is not on the list shows an orange warning toast and
 * plays the not-found sound, and the camera keeps scanning. A match stops scanning and returns the
 * value through the base class. The toast uses a custom layout that holds a Font Awesome icon and
 * the message text.
 */
using System.Linq;
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Views;
using Android.Widget;
using Evsator.AndroidResource;
using Evsator.Native;
using Evsator.Native.Audio;
using ZXing;

namespace Evsator.Activities
{
    [Activity(Theme = "@android:style/Theme.Holo", ConfigurationChanges = ConfigChanges.Orientation | ConfigChanges.ScreenSize)]
    public class ContinuousBarcodeReadActivity : BarcodeReadActivity
    {
        private readonly Color _warningColor = Color.ParseColor("#F89406");
        private string[] _targetBarcodeList;
        private IAudioPlayer _audioPlayer;
        private IResourceString _resourceString;
        private IResourceId _resourceId;
        private IResourceLayout _resourceLayout;

        protected override void OnCreate(Bundle savedInstanceState) {
            // These are filled before base.OnCreate, which starts scanning, so HandleResult finds
            // them already set.
            _targetBarcodeList = Intent.GetStringArrayExtra("Target_Barcode_List");
            _audioPlayer = NativeApplication.Current.Resolve<IAudioPlayer>();
            _resourceString = NativeApplication.Current.Resolve<IResourceString>();
            _resourceId = NativeApplication.Current.Resolve<IResourceId>();
            _resourceLayout = NativeApplication.Current.Resolve<IResourceLayout>();

            base.OnCreate(savedInstanceState);
        }

        protected override void HandleResult(string barcodeRead)
        {
            // Membership uses exact, case-sensitive string equality.
            if (!_targetBarcodeList.Contains(barcodeRead))
            {
                // RunOnUiThread ensures the toast and the sound run on the UI thread, whichever
                // thread delivers the scan result.
                RunOnUiThread(() => {
                    MakeToast("Warning" + System.Environment.NewLine + "Item not found", _warningColor, _resourceString.FontAwesomeWarning);
                    _audioPlayer.Play(AudioTrack.NotFound);
                });
                // Scanning is not stopped here, so the camera keeps reading until a listed barcode
                // appears.
                return;
            }

            StopScanning();
            ReturnBarcodeResult(barcodeRead);
        }

        private void MakeToast(string message, Color color, int iconResource)
        {
            var toast = new Toast(ApplicationContext);
            // Pins the toast to the top of the screen and stretches it across the full width, with
            // no offset.
            toast.SetGravity(GravityFlags.Top | GravityFlags.FillHorizontal, 0, 0);
            toast.Duration = ToastLength.Short;
            toast.View = CreateToastView(message, color, iconResource);
            toast.Show();
        }

        private View CreateToastView(string message, Color color, int iconResource)
        {
            var layout = CreateToastLayout(color);
            PopulateToastIcon(layout, iconResource);
            PopulateToastMessage(layout, message);
            return layout;
        }

        private View CreateToastLayout(Color color)
        {
            var layout = LayoutInflater.Inflate(_resourceLayout.CustomToast, FindViewById<ViewGroup>(_resourceId.CustomToastLayout));
            // The colour fills the whole toast background, for example orange for the not-found
            // warning.
            layout.SetBackgroundColor(color);
            return layout;
        }

        private void PopulateToastIcon(View layout, int iconResource)
        {
            var iconContainer = layout.FindViewById<TextView>(_resourceId.IconContainer);
            iconContainer.SetTypeface(FontFactory.FontAwesome(ApplicationContext.Assets), TypefaceStyle.Normal);
            // iconResource names a string resource holding a Font Awesome glyph, so it shows as an
            // icon once the font is applied.
            iconContainer.Text = Resources.GetString(iconResource);
        }

        private void PopulateToastMessage(View layout, string message)
        {
            layout.FindViewById<TextView>(_resourceId.TextToShow).Text = message;
        }
    }
}
