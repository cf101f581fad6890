namespace Renvenor.BRAVEBEX.ConfigEditor
{
    /// <summary>
    /// One document of the ConfigDocuments table: its id and its XML.
    /// </summary>
    public class ConfigDocument
    {
        public int Id { get; set; }

        /// <summary>
        /// The document's XML; empty for a new document.
        /// </summary>
        public string Data { get; set; }

        /// <summary>
        /// Set when Data has changed since it was last saved.
        /// </summary>
        public bool IsModified { get; set; }
    }
}
