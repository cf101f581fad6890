using System.Diagnostics;
using System.Windows.Forms;

namespace Renvenor.BRAVEBEX.Common.Logging
{
    /// <summary>
    /// Messages for the user that also go to the trace listeners.
    /// </summary>
    public static class Act
    {
        /// <summary>
        /// Writes the text to Trace and shows it in an information box.
        /// </summary>
        public static void DisplayInfo(string text)
        {
            Trace.WriteLine(text);
            MessageBox.Show(text, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
    }
}
