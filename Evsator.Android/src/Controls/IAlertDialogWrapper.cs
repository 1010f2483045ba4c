/*
 * Wraps alert dialog building: it creates a themed builder, sets the title, message, clickable
 * item list and negative button, then shows the dialog, so callers can use a substitute.
 */
using System;
using Android.Content;

namespace Evsator.Controls {
    public interface IAlertDialogWrapper
    {
        void CreateAlertDialogBuilder(Context context, int themeId);
        void SetTitle(String title);
        void SetMessage(String message);
        void SetItems(String[] items, EventHandler<DialogClickEventArgs> onItemClickEventHandler);
        void SetNegativeButton(String text, EventHandler<DialogClickEventArgs> onClickEventHandler);
        void ShowAlertDialog();
    }
}
