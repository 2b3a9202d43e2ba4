#if ANDROID
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;
using Android.Widget;
using Localization;
using System;
using Manager;

namespace Brirarel.UIControls.Containers
{
    internal sealed class CommandPanel : LinearLayout
    {
        #region Fields

        private ImageButton[] _panelBtns;

        private readonly Greed[] _grids;

        public Action<int> ButtonClick;

        #endregion

        #region Constructor

        private readonly Context _context;

        private readonly LinearLayout _buttonsLayout;

        public CommandPanel(Context context, Greed[] grids, int curGridIndex, Action onBackPressed): base(context)
        {
            _grids = grids;
            _context = context;
            LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.WrapContent);
            SetBackgroundResource(Resource.Drawable.color_base);

            _buttonsLayout = new LinearLayout(_context) { LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent), Orientation = Orientation.Horizontal };

            AddView(CreateBackBtn(onBackPressed));
            AddView(_buttonsLayout);

            CreatePanelButtons(curGridIndex);
        }

        #endregion

        private Button CreateBackBtn(Action onBackPressed)
        {
            float widthPix = TypedValue.ApplyDimension(ComplexUnitType.Dip, 69, Resources.DisplayMetrics);
            float heightPix = TypedValue.ApplyDimension(ComplexUnitType.Dip, 37, Resources.DisplayMetrics);

            var backBtn = new Button(_context)
            {
                LayoutParameters = new ViewGroup.LayoutParams((int)widthPix, (int)heightPix),
                Text = MyLocalization.Strings.Back
            };
            backBtn.SetBackgroundResource(Resource.Drawable.btnBack);
            backBtn.SetTextColor(Color.White);
            backBtn.Click += (sender, args) => onBackPressed();

            return backBtn;
        }

        public void ChangeButtons(int curGridIndex)
        {
            int maxButtonsCount = GetMaxButtonsCount();
            int maxButtonsCountOnScreen = Resources.DisplayMetrics.HeightPixels / 60;
            int buttonsCount = maxButtonsCount > maxButtonsCountOnScreen ? maxButtonsCountOnScreen : maxButtonsCount;

            if (_grids.Length <= buttonsCount)
                return;

            if (_panelBtns.Length != maxButtonsCount)
            {
                CreatePanelButtons(curGridIndex);
            }
        }

        private int GetMaxButtonsCount()
        {
            return Resources.DisplayMetrics.WidthPixels / 60;
        }

        private void CreatePanelButtons(int curGridIndex)
        {
            _buttonsLayout.RemoveAllViews();

            int buttonsCount = GetMaxButtonsCount();
            int maxButtonsCount = _grids.Length > buttonsCount ? buttonsCount : _grids.Length;
            _panelBtns = new ImageButton[maxButtonsCount];
            for (int i = 0; i < maxButtonsCount; i++)
                _buttonsLayout.AddView(CreatePanelButton(_grids[i], i, i == curGridIndex));
        }

        private LinearLayout CreatePanelButton(Greed gridType, int btnIndex, bool selectedBtn)
        {
            var panelBtnLayout = new LinearLayout(_context)
            {
                LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent, 1)
            };
            panelBtnLayout.SetGravity(GravityFlags.CenterVertical | GravityFlags.CenterHorizontal);

            var panelButton = new ImageButton(_context)
            {
                LayoutParameters = new ViewGroup.LayoutParams(ViewGroup.LayoutParams.MatchParent, ViewGroup.LayoutParams.MatchParent)
            };

            panelButton.SetBackgroundResource(Resource.Drawable.btnpanel);
            panelButton.SetPadding(0, 2, 0, 2);
            panelButton.SetImageResource(GetPanelbuttonImage(gridType, selectedBtn));
            panelButton.SetScaleType(ImageView.ScaleType.FitCenter);
            panelButton.Click +=
                delegate
                {
                    for (int i = 0; i < _panelBtns.Length; i++)
                        _panelBtns[i].SetImageResource(GetPanelbuttonImage(_grids[i], i == btnIndex));

                    if (ButtonClick != null)
                        ButtonClick(btnIndex);
                };
            _panelBtns[btnIndex] = panelButton;
            panelBtnLayout.AddView(panelButton);

            return panelBtnLayout;
        }

        private int GetPanelbuttonImage(Greed gridType, bool selectedBtn)
        {
            switch (gridType)
            {
                case Greed.Two:
                    return selectedBtn ? Resource.Drawable.two2 : Resource.Drawable.two1;

                case Greed.Four:
                    return selectedBtn ? Resource.Drawable.four2 : Resource.Drawable.four1;

                case Greed.Six:
                    return selectedBtn ? Resource.Drawable.six2 : Resource.Drawable.six1;

                case Greed.SixCustom:
                    return selectedBtn ? Resource.Drawable.sixbigbig2 : Resource.Drawable.sixbigsmall;

                case Greed.Eight:
                    return selectedBtn ? Resource.Drawable.eight2 : Resource.Drawable.eight1;

                case Greed.EightCustom:
                    return selectedBtn ? Resource.Drawable.eightbigsmall2 : Resource.Drawable.eightbigsmall1;

                case Greed.Fifteen:
                    return selectedBtn ? Resource.Drawable.fif2 : Resource.Drawable.fif1;

                case Greed.Seven:
                case Greed.Three:
                case Greed.Five:
                case Greed.Custom:
                    return Resource.Drawable.ic_launcher;
            }
            return Resource.Drawable.ic_launcher;
        }
    }
}
#endif
