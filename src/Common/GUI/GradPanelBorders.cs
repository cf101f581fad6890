/*
 * Defines panel border sides as bit values (top 1, bottom 2, left 4, right 8), with combined
 * members equal to the sum of their sides.
 */
namespace Renvenor.BRAVEBEX.Common.GUI
{
    /// <summary>
    /// Borders drawn around a gradient panel
    /// </summary>
    public enum GradPanelBorders
    {
        none = 0,
        top = 1,
        bottom = 2,
        left = 4,
        right = 8,
        /// <summary>
        /// For example, 3 is top 1 plus bottom 2.
        /// </summary>
        topBottom = 3,
        topLeft = 5,
        bottomLeft = 6,
        topBottomLeft = 7,
        topRight = 9,
        bottomRight = 10,
        topBottomRight = 11,
        rightLeft = 12,
        topLeftRight = 13,
        bottomLeftRight = 14,
        /// <summary>
        /// 15 sets all four side bits.
        /// </summary>
        all = 15,
    }
}
