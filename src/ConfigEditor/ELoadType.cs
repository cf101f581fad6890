namespace Renvenor.BRAVEBEX.ConfigEditor
{
    /// <summary>
    /// How an editor got its document.
    /// </summary>
    public enum ELoadType
    {
        Load
    }
}
