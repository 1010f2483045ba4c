/*
 * Gives callers a step-by-step way to set up and show an Android alert dialog through
 * IAlertDialogWrapper: a title, a message, a tappable item list and a negative button, then one
 * call to show it.
 */
using System;
using Android.App;
using Android.Content;

namespace Evsator.Controls
{
    /// <summary>
    /// Builds the dialog with AlertDialog.Builder; each call adds to the builder made last.
    /// </summary>
    public class AlertDialogWrapper : IAlertDialogWrapper
    {
        private AlertDialog.Builder _builder;

        /// <summary>
        /// Must come first, because every other method goes through _builder, which is null until
        /// this runs. Calling it again starts a fresh dialog and drops everything set before.
        /// </summary>
        public void CreateAlertDialogBuilder(Context context, int themeId)
        {
            _builder = new AlertDialog.Builder(context, themeId);
        }

        public void SetTitle(String title)
        {
            _builder.SetTitle(title);
        }

        public void SetMessage(String message)
        {
            _builder.SetMessage(message);
        }

        /// <summary>
        /// The handler gets the tapped item's position in items as Which, so 0 means the first
        /// string.
        /// </summary>
        public void SetItems(String[] items, EventHandler<DialogClickEventArgs> onItemClickEventHandler)
        {
            _builder.SetItems(items, onItemClickEventHandler);
        }

        public void SetNegativeButton(String text, EventHandler<DialogClickEventArgs> onClickEventHandler)
        {
            _builder.SetNegativeButton(text, onClickEventHandler);
        }

        public void ShowAlertDialog()
        {
            _builder.Show();
        }
    }
}
