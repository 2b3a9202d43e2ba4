/*
 * Describes each Greed layout by how many cells it holds and how many rows and columns it is drawn
 * in; portOrient true picks the portrait arrangement with the larger count as rows, false swaps
 * rows and columns.
 */
using Manager;

namespace Common.Helpers
{
    public static class GridTypesHelper {
        public static bool IsCustomGrid(Greed grid) {
            return grid == Greed.SixCustom || grid == Greed.EightCustom;
        }
        /// <summary>
        /// One and any unlisted value give 1; each custom variant holds as many cells as its plain
        /// counterpart.
        /// </summary>
        public static int TypeCapacity(Greed grid) {
            switch (grid) {
				case Greed.One:
					return 1;
                case Greed.Two:
                    return 2;
                case Greed.Four:
                    return 4;
                case Greed.Six:
                case Greed.SixCustom:
                    return 6;
                case Greed.Eight:
                case Greed.EightCustom:
                    return 8;
                case Greed.Fifteen:
                    return 15;
                default:
                    return 1;
            }
        }
        /// <summary>
        /// For the plain layouts rows times columns equals TypeCapacity, e.g. Fifteen in portrait
        /// is 5 rows by 3 columns; Two and the custom layouts give 2 rows in portrait and 1 in
        /// landscape.
        /// </summary>
        public static int RowsCount(Greed grid, bool portOrient = true) {
            switch (grid)  {
                case Greed.Two:
                case Greed.SixCustom:
				case Greed.EightCustom:
					return portOrient ? 2 : 1;
                case Greed.Four:
                    return 2;
				case Greed.Six:
					return portOrient ? 3 : 2;
                case Greed.Eight:
                    return portOrient ? 4 : 2;
                case Greed.Fifteen:
                    return portOrient ? 5 : 3;
                default:
                    return 1;
            }
        }
        /// <summary>
        /// Mirrors RowsCount with the counts swapped, so changing one switch needs the matching
        /// change in the other; Four stays 2 by 2 in either orientation.
        /// </summary>
        public static int ColumnsCount(Greed grid, bool portOrient = true) {
            switch (grid) {
                case Greed.Two:
                case Greed.SixCustom:
                case Greed.EightCustom:
                    return portOrient ? 1 : 2;
                case Greed.Four:
                    return 2;
                case Greed.Six:
                    return portOrient ? 2 : 3;
                case Greed.Eight:
                    return portOrient ? 2 : 4;
                case Greed.Fifteen:
                    return portOrient ? 3 : 5;
                default:
                    return 1;
            }
        }
    }
}
