using System;
using System.ComponentModel;
using System.Data.SQLite;
using System.Drawing.Design;
using Renvenor.BRAVEBEX.Common;
using Renvenor.BRAVEBEX.Common.Logging;

namespace Renvenor.BRAVEBEX.ConfigEditor.Defs
{
    /// <summary>
    /// PropertyGridEx custom editor for Child service collection
    /// </summary>
    public class ExpandChildBlueGreenServices : UITypeEditor
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public ExpandChildBlueGreenServices()
        {
            
        }

        /// <summary>
        /// Indicates that the value is edited in a modal dialog
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override UITypeEditorEditStyle GetEditStyle(System.ComponentModel.ITypeDescriptorContext context)
        {
            // Modal style makes the property grid show an ellipsis button that calls EditValue.
            return UITypeEditorEditStyle.Modal;
        }

        /// <summary>
        /// main override
        /// </summary>
        /// <param name="context"></param>
        /// <param name="provider"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
        {

            // No dialog is opened here; only an info message is shown, and the value passed in is
            // returned unchanged, so the property never changes through this editor.
            Act.DisplayInfo("CollectionEditor");

            return value;
        }
    }
}
