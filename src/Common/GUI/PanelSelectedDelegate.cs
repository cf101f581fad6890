namespace Renvenor.BRAVEBEX.Common.GUI
{
    /// <summary>
    /// Raised when a panel is selected
    /// </summary>
    public delegate void PanelSelectedDelegate(object sender);
}
