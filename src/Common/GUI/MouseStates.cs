namespace Renvenor.BRAVEBEX.Common.GUI
{
    /// <summary>
    /// Mouse state over a control
    /// </summary>
    public enum MouseStates
    {
        /// <summary>
        /// Over and Down are separate values, not flags, so a control is in exactly one state at a
        /// time.
        /// </summary>
        None = 0,
        Over = 1,
        Down = 2,
    }
}
