/*
 * Alpha animation from opaque to fully transparent, lasting 1500 ms unless a duration is given. It
 * attaches itself to a view and removes that view from its parent when it ends.
 */
using Android.Views;
using Android.Views.Animations;

namespace Brirarel.UIControls.Additional
{
    public class FadeOutAnimation : AlphaAnimation
    {
        private View _view; 

        public FadeOutAnimation(long duration = 1500)
            : base(1f,0f)
        {
            Duration = duration;   
        }

        public void Aminate(View view)
        {
            AnimationEnd += OnAnimationEnd;
            _view = view;
            _view.Animation = this;
        }

        private void OnAnimationEnd(object s, AnimationEndEventArgs e)
        {
            if (_view == null)
                return;
            (_view.Parent as ViewGroup).RemoveView(_view);
            // The handler removes itself after the view is removed, so each call to Aminate
            // handles a single end.
            AnimationEnd -= OnAnimationEnd;
        }
    }
}
