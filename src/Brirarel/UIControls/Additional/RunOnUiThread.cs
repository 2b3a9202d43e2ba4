/*
 * Action-taking callback; BitmapTest supplies Activity.RunOnUiThread as one.
 */
using System;
using Android.App;


namespace Brirarel.UIControls.Additional
{
    public delegate void RunOnUiThread(Action action);
}
