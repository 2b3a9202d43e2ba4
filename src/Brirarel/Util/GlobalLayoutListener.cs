using System;
using Android.Graphics;

namespace Brirarel.Util
{
    #region Usings
    using Android.Views;
    #endregion

    /// <summary>
    /// The implementation of IOnGlobalLayoutListener interface.
    /// </summary>
    /// <remarks>
    /// The action that was passed to constructor of this class is invoked.
    /// </remarks>
    class GlobalLayoutListener : Java.Lang.Object, ViewTreeObserver.IOnGlobalLayoutListener
    {
        private readonly Action _onGlobalLayout;

        public GlobalLayoutListener(Action onGlobalLayout)
        {
            _onGlobalLayout = onGlobalLayout;
        }

        /// <summary>
        /// Runs on every layout pass of the observed tree. A caller that needs a single call must
        /// remove the listener itself.
        /// </summary>
        public void OnGlobalLayout()
        {
            _onGlobalLayout();
        }
    }
}
