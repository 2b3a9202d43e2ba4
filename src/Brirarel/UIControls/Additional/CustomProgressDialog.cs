using System;
using Android.App;
using Android.Content;
using Manager;

namespace Brirarel.UIControls.Additional
{
    /// <summary>
    /// Progress dialog with a title and message that the user cannot cancel. Show and Dismiss catch
    /// any exception from the platform call and log it through ApplicationManager.Log, so the
    /// exception never reaches the caller.
    /// </summary>
    public sealed class CustomProgressDialog : ProgressDialog
    {
        public CustomProgressDialog(Context context, string title, string message)
            : base(context)
        {
            SetTitle(title);
            SetMessage(message);
            // Because the dialog is not cancelable, the back button does not close it, and only a
            // Dismiss call does.
            SetCancelable(false);
        }

        public override void Show()
        {
            try
            {
                base.Show();
            }
            catch (Exception ex)
            {
                // After logging, the exception is swallowed, so the caller cannot tell that the
                // dialog failed to appear.
                ApplicationManager.Log.LogError(ex, "115ba0db-07dd-4d8c-a9dc-fe17e74b047f", "CustomProgressDialog_Show",
                                                true);
            }
        }

        public override void Dismiss()
        {
            try
            {
                base.Dismiss();
            }
            catch (Exception ex)
            {
                ApplicationManager.Log.LogError(ex, "5cd735f0-4352-4140-a2f5-138a6675b910",
                                                "CustomProgressDialog_Dismiss", true);
            }
        }
    }
}
