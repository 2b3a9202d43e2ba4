/*
 * Describes how a grid is built from weighted rows (views), their columns (subviews) and optional
 * small square cells inside a subview. Custom grids get fixed shapes per orientation, while other
 * grids get a uniform rows-by-columns layout from GridTypesHelper. GetWeight and GetSubviewsCount
 * share two scratch fields that CalculateParams fills, so each getter recomputes them before
 * reading.
 */
using Common.Helpers;
using Manager;

namespace Brirarel.UIControls.Additional
{
    internal class DynamicGridCellParams
    {
        /// <summary>
        /// Scratch value written by GetWeight or CalculateParams and returned right away. It is not
        /// kept between calls.
        /// </summary>
        private float _viewWeigth;

        private int _subViewsCount;

        private readonly Greed _grid;

        public DynamicGridCellParams(Greed grid)
        {
            _grid = grid;
        }

        public float GetWeight(int index, bool portraitOrientation)
        {
            if (GridTypesHelper.IsCustomGrid(_grid))
                CalculateParams(index, portraitOrientation);
            else
                _viewWeigth = 1;
            // Custom grids get a per-view weight. Every other grid uses a weight of 1, so all its
            // views are equal.
            return _viewWeigth;
        }

        public float GetSubviewWeight(int viewInd, int subViewInd, bool portraitOrientation)
        {
            if (!GridTypesHelper.IsCustomGrid(_grid))
                return 1;

            // Only the first subview of view 0 in landscape grows. It is weighted 3 against 1 for
            // EightCustom and 2 against 1 for any other custom grid.
            return _grid == Greed.EightCustom
                ? (viewInd == 0 && subViewInd == 0 && !portraitOrientation ? 3 : 1)
                : (viewInd == 0 && subViewInd == 0 && !portraitOrientation ? 2 : 1);
        }

        public int GetViewsCount(bool portraitOrientation)
        {
            // Non-custom grids always ask for the row count with true, whatever the orientation.
            if (!GridTypesHelper.IsCustomGrid(_grid))
                return GridTypesHelper.RowsCount(_grid, true);

            return _grid == Greed.EightCustom
                ? (portraitOrientation ? 4 : 2)
                : (portraitOrientation ? 3 : 2);
        }

        /// <summary>
        /// Returning 0 tells the caller the view is a single cell with no subviews.
        /// </summary>
        public int GetSubviewsCount(int index, bool portraitOrientation)
        {
            if (GridTypesHelper.IsCustomGrid(_grid))
                CalculateParams(index, portraitOrientation);
            else
                _subViewsCount = GridTypesHelper.ColumnsCount(_grid, true);

            return _subViewsCount;
        }

        public int GetSqareviewsCount(int viewInd, int subViewInd, bool portraitOrientation)
        {
            if (!GridTypesHelper.IsCustomGrid(_grid))
                return 0;

            // In landscape, subview 1 of view 0 is split into square cells: 3 for EightCustom and
            // 2 for other custom grids. A return of 0 means the subview is one cell.
            return _grid == Greed.EightCustom
                ? (viewInd == 0 && subViewInd == 1 && !portraitOrientation ? 3 : 0)
                : (viewInd == 0 && subViewInd == 1 && !portraitOrientation ? 2 : 0);
        }

        /// <summary>
        /// Sets both scratch fields at once. Traced for EightCustom in landscape, view 0 has weight
        /// 3 and 2 subviews, one cell plus 3 squares, and view 1 has 4 subviews, which makes 8
        /// cells. In portrait the counts are 1, 2, 2 and 3, again 8. Other custom grids give 6.
        /// </summary>
        private void CalculateParams(int index, bool portraitOrientation)
        {
            switch (index)
            {
                case 0:
                    if (_grid == Greed.EightCustom)
                        _viewWeigth = 3;
                    else
                        _viewWeigth = portraitOrientation ? 2.25f : 2;

                    _subViewsCount = portraitOrientation ? 0 : 2;
                    break;
                case 1:
                    if (_grid == Greed.EightCustom)
                    {
                        _viewWeigth = portraitOrientation ? 1.5f : 1;
                        _subViewsCount = portraitOrientation ? 2 : 4;
                    }
                    else
                    {
                        _viewWeigth = portraitOrientation ? 1.25f : 1;
                        _subViewsCount = portraitOrientation ? 2 : 3;
                    }
                    break;
                case 2:
                    if (_grid == Greed.EightCustom)
                    {
                        _viewWeigth = 1.5f;
                        _subViewsCount = 2;
                    }
                    else
                    {
                        _viewWeigth = 1;
                        _subViewsCount = 3;
                    }
                    break;
                case 3:
                    _viewWeigth = 1;
                    _subViewsCount = 3;
                    break;
                // Index 4 and up, or negative, gives a single cell of weight 1.
                default:
                    _viewWeigth = 1;
                    _subViewsCount = 0;
                    break;
            }
        }
    }
}
