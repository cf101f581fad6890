namespace Renvenor.BRAVEBEX.Common.GUI
{
    /// <summary>
    /// Corners drawn rounded on a panel
    /// </summary>
    public enum RoundCorners
    {
        /// <summary>
        /// Each single corner is its own bit, but bothRight is 6, which is the topRight and
        /// bottomRight bits (2 + 4).
        /// </summary>
        none = 0,
        topLeft = 1,
        topRight = 2,
        bothTop = 3,
        bottomRight = 4,
        bothRight = 6,
        bottomLeft = 8,
        /// <summary>
        /// bothLeft is 9 (1 + 8), and all is 15 (1 + 2 + 4 + 8).
        /// </summary>
        bothLeft = 9,
        bothBottom = 12,
        all = 15,
    }
}
