/*
 * Works out the top-left point of one container in a drag layout from the sizes of the containers
 * placed before it. Portrait and landscape each follow a fixed placement for indexes 0 to 7, and
 * the SixCustom grid changes where some of them go. Each point is a sum of the widths and heights
 * of earlier containers looked up in the dictionary, so the caller must fill those keys first.
 */
using System.Collections.Generic;
using System.Drawing;
using Manager;

namespace Brirarel.UIControls.Additional
{
    internal static class DragHelper
    {
        /// <summary>
        /// The dictionary must hold every earlier index the chosen case reads, or its indexer
        /// throws. For example, portrait index 4 reads keys 0, 1 and 3.
        /// </summary>
        public static PointF CalculateTopPoint(int containerIndex, bool portOpient, Greed gridType, IDictionary<int, SizeF> containersSize)
        {
            return portOpient
                ? CalculateTopPointForPortrait(containerIndex, gridType, containersSize)
                : CalculateTopPointForLandcape(containerIndex, gridType, containersSize);
        }

        private static PointF CalculateTopPointForPortrait(int containerIndex, Greed gridType, IDictionary<int, SizeF> containersSize)
        {
            // Portrait fills rows from the top: 0 alone, then 1 and 2 side by side, then 3 and 4,
            // and so on. For example, heights 200 (key 0) and 100 (key 1) with width 160 (key 3)
            // put index 4 at (160, 300).
            switch (containerIndex)
            {
                case 0:
                    return PointF.Empty;
                case 1:
                    return new PointF(0, containersSize[0].Height);
                case 2:
                    return new PointF(containersSize[1].Width, containersSize[0].Height);
                case 3:
                    return new PointF(0, containersSize[0].Height + containersSize[1].Height);
                case 4:
                    return new PointF(containersSize[3].Width, containersSize[0].Height + containersSize[1].Height);
                case 5:
                    // SixCustom keeps index 5 in the row of 3 and 4, to the right of both. The
                    // other grids start a new row below row 3 at x = 0, which 6 and 7 then extend.
                    return gridType == Greed.SixCustom
                        ? new PointF(containersSize[3].Width + containersSize[4].Width, containersSize[0].Height + containersSize[1].Height)
                        : new PointF(0, containersSize[0].Height + containersSize[1].Height + containersSize[3].Height);
                case 6:
                    return new PointF(containersSize[5].Width, containersSize[0].Height + containersSize[1].Height + containersSize[3].Height);
                case 7:
                    return new PointF(containersSize[5].Width + containersSize[6].Width, containersSize[0].Height + containersSize[1].Height + containersSize[3].Height);
                // Any index outside 0 to 7, negative ones included, maps to the origin with no
                // lookup.
                default:
                    return PointF.Empty;
            }
        }

        /// <summary>
        /// Landscape puts 0 at the top left with 1 and 2 below it, then stacks later indexes in a
        /// column whose x is the width of container 0.
        /// </summary>
        private static PointF CalculateTopPointForLandcape(int containerIndex, Greed gridType, IDictionary<int, SizeF> containersSize)
        {
            switch (containerIndex)
            {
                case 0:
                    return PointF.Empty;
                case 1:
                    return new PointF(0, containersSize[0].Height);
                case 2:
                    return new PointF(containersSize[1].Width, containersSize[0].Height);
                case 3:
                    // SixCustom starts the right column with index 3 at the top. The other grids
                    // keep 3 in the row of 1 and 2, so their column starts at 4.
                    return gridType == Greed.SixCustom
                        ? new PointF(containersSize[0].Width, 0)
                        : new PointF(containersSize[1].Width + containersSize[2].Width, containersSize[0].Height);
                case 4:
                    return gridType == Greed.SixCustom
                        ? new PointF(containersSize[0].Width, containersSize[3].Height)
                        : new PointF(containersSize[0].Width, 0);
                case 5:
                    return gridType == Greed.SixCustom
                        ? new PointF(containersSize[0].Width, containersSize[3].Height + containersSize[4].Height)
                        : new PointF(containersSize[0].Width, containersSize[4].Height);
                case 6:
                    return new PointF(containersSize[0].Width, containersSize[4].Height + containersSize[5].Height);
                case 7:
                    return new PointF(containersSize[0].Width, containersSize[4].Height + containersSize[5].Height + containersSize[6].Height);
                default:
                    return PointF.Empty;
            }
        }
    }
}
