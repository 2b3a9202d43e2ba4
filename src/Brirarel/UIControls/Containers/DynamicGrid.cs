#if ANDROID
using System;
using System.Drawing;
using Android.Content;
using Android.Views;
using Android.Widget;
using Common.Helpers;
using Brirarel.UIControls.Additional;
using Manager;


namespace Brirarel.UIControls.Containers
{
    internal sealed class DynamicGrid : LinearLayout, View.IOnTouchListener
    {
        #region Fields

        private PointF _firstTap;

        private SizeF _size;

        private DateTime _downFingerTime;

        private bool _dragging;

        public Action<PointF> ClickAction;

        public Action<PointF> StartMoving;

        public Action<PointF> Moving;

        public Action<PointF> StopMoving;

        public SpecificLinearLayout[] Cells { get; private set; }

        public bool NeedToUpdateContent { get; private set; }

        #endregion

        #region Constructor

        private readonly Context _context;

        public DynamicGrid(Context c): base(c)
        {
            _context = c;
            SetOnTouchListener(this);
        }

        #endregion

        public void Initialize(bool isPortrOrient, Greed gridType)
        {
            RemoveAllViews();
            Orientation = isPortrOrient ? Orientation.Vertical : Orientation.Horizontal;
            LayoutParameters = new LayoutParams(LayoutParams.MatchParent, LayoutParams.MatchParent);

            Cells = new SpecificLinearLayout[GridTypesHelper.TypeCapacity(gridType)];
            
            CreateCells(_context, isPortrOrient, gridType);
        }

        public void SetNeedUpdateContentFlag()
        {
            NeedToUpdateContent = true;
        }

        public void ClearNeedUpdateContentFlag()
        {
            NeedToUpdateContent = false;
        }

        public SizeF GetSize()
        {
            return _size;
        }

        public void DetermineSize()
        {
            _size = new SizeF(Width, Height);
        }

        public bool OnTouch(View v, MotionEvent e)
        {
            switch (e.ActionMasked)
            {
                case MotionEventActions.Down:
                    {
                        _downFingerTime = DateTime.UtcNow;
                        _firstTap = new PointF(e.GetX(), e.GetY());
                        break;
                    }
                case MotionEventActions.Move:
                    {
                        if (_dragging)
                        {
                            if (Moving != null)
                                Moving(new PointF(e.GetX(), e.GetY()));
                        }
                        else
                        {
                            const int deltaTime = 250;
                            double interval = (DateTime.UtcNow - _downFingerTime).TotalMilliseconds;
                            if (interval > deltaTime)
                            {
                                if (StartMoving != null)
                                    StartMoving(_firstTap);

                                _dragging = true;
                            }
                        }

                        break;
                    }
                case MotionEventActions.Up:
                case MotionEventActions.Cancel:
                    if (_dragging)
                    {
                        if (StopMoving != null)
                            StopMoving(new PointF(e.GetX(), e.GetY()));

                        _dragging = false;
                    }
                    else
                    {
                        if (ClickAction != null)
                            ClickAction(_firstTap);
                    }

                    break;
            }

            return true;
        }

        private double Distanse(MotionEvent e)
        {
            float xDiff = e.RawX - _firstTap.X;
            float yDiff = e.RawY - _firstTap.Y;
            double distancePx = Math.Sqrt(xDiff * xDiff + yDiff * yDiff);
            return distancePx / Resources.DisplayMetrics.Density;
        }

        private void CreateCells(Context context, bool portraitOrientation, Greed gridType)
        {
            int index = 0;

            var cellParams = new DynamicGridCellParams(gridType);

            int viewsCount = cellParams.GetViewsCount(portraitOrientation);

            var orientation = portraitOrientation ? Orientation.Horizontal : Orientation.Vertical;
            for (int i = 0; i < viewsCount; i++)
            {

                var subView = new SpecificLinearLayout(context, orientation, Orientation, (cellParams.GetWeight(i, portraitOrientation)));
                int subViewsCount = cellParams.GetSubviewsCount(i, portraitOrientation);
                if (subViewsCount == 0)
                {
                    index = AddViewToCells(subView, index);
                    AddView(subView);
                    continue;
                }
                
                for (int j = 0; j < subViewsCount; j++)
                {
                    var view = new SpecificLinearLayout(context, Orientation.Horizontal, orientation, cellParams.GetSubviewWeight(i, j, portraitOrientation));
                    int squareViewCount = cellParams.GetSqareviewsCount(i, j, portraitOrientation);

                    index = squareViewCount == 0
                        ? AddViewToCells(view, index)
                        : CreateSquareViews(context, view, squareViewCount, index);

                    subView.AddView(view);
                }
                AddView(subView);
            }
        }

        private int AddViewToCells(SpecificLinearLayout view, int index)
        {
            Cells[index] = view;
            Cells[index].SetIndex(index);
            return ++index;
        }

        private int CreateSquareViews(Context context, ViewGroup subView, int squareViewCount, int index)
        {
            for (int i = 0; i < squareViewCount; i++)
            {
                var squareView = new SpecificLinearLayout(context, Orientation.Horizontal, Orientation.Horizontal);
                subView.AddView(squareView);
                index = AddViewToCells(squareView, index);
            }
            return index;
        }
    }
}
#endif
