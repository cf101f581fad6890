using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Renvenor.BRAVEBEX.ConfigEditor.Defs;
using Renvenor.BRAVEBEX.Common.Logging;


namespace Renvenor.BRAVEBEX.ConfigEditor
{
    public partial class frmVerifyDocumentEditPanel : UserControl
    {

        /// <summary>
        /// -1 means no row is selected; the row handlers only store indexes other than -1, which is
        /// the header row.
        /// </summary>
        private int selectedRow = -1;
        private ConfigDocument configDoc;

        /// <summary>
        /// constructor
        /// </summary>
        public frmVerifyDocumentEditPanel()
        {
            InitializeComponent();
            GlobalSettings.VerifyGridFactorySettings(gvVerification);
            cboItemStateVerification.DataSource = Enum.GetValues(typeof(StateOption));
        }

        /// <summary>
        /// Controls may need clean up 
        /// </summary>
        public void ResetControls()
        {
            pgVerificationProps.Item.Clear();

          
        }
      
        /// <summary>
        /// load
        /// </summary>
        /// <param name="doc"></param>
        public void LoadControls(ConfigDocument doc)
        {
            // Clear the old selection first so an index from the previous document is never used
            // against the new grid.
            selectedRow = -1;
            configDoc = doc;

            UpdateControls();
        }
        /// <summary>
        /// update
        /// </summary>
        public void UpdateControls()
        {
            var list = new List<Rule>();
            
            // Empty or whitespace-only data is treated as a new document and gets one default
            // inactive rule, so the grid always has a row to edit.
            if (!String.IsNullOrWhiteSpace(configDoc.Data))
            {
                //deserialize from xml to object  - note, xml only has cached params - need to get the readonly version to combine with cached on editor form
                var rulesDefinition = new VerificationRules();
                list = rulesDefinition.DeserializeDataArray(configDoc.Data);
            }
            else
            {

                var verificationObj = new Rule(0, "", VerifyOption.NONE, StateOption.INACTIVE, "", 0, ServiceOption.DATABASE, "");
                // The document only changes when WriteEntry runs.
                list = new List<Rule> { verificationObj };
            }

            // AutoGenerateColumns must be turned off before DataSource is set, or the grid adds
            // columns for every Rule property; the "Id" column has to exist already in the
            // designer.
            gvVerification.AutoGenerateColumns = false;
            gvVerification.DataSource = list;
            gvVerification.Columns["Id"].Visible = false;
           
        }


        #region Grid Code

        private void gvVerification_CellContentClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex != -1)
                selectedRow = e.RowIndex;
        }

        private void gvVerification_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
           
            if (e.RowIndex != -1)
            {
                selectedRow = e.RowIndex;
                // Each row entered copies its values into the property grid, so the property grid
                // always shows the current row.
                GlobalSettings.CommonLoadGridRowToProperty(gvVerification, EPropGrid, pgVerificationProps, e.RowIndex);
            }
        }

        /// <summary>
        /// Returns false, writing nothing, when the property grid has no window handle yet;
        /// otherwise returns true even if nothing was serialized.
        /// </summary>
        public bool WriteEntry()
        {
 
            //this begin edit is always forced - EndEdit only if form.close is selected
            EPropGrid.EndEdit();

            // The pending edit is ended before this check, so it is committed even when the method
            // returns false.
            if (!pgVerificationProps.IsHandleCreated) return false;

            //add properties back into grid area since this is used to write data back to dbase
            GlobalSettings.CommonSetGridValuesFromProperty(EPropGrid, gvVerification, pgVerificationProps);

            VerificationRules verificationRules = new VerificationRules();
            List<Rule> newList = verificationRules.CreateListFromGrid((List<Rule>)gvVerification.DataSource);
            // A null list leaves configDoc.Data and IsModified as they were.
            if (newList != null)
            {
                var defs = new VerificationRules(newList);
                configDoc.Data = defs.Serialize();
                configDoc.IsModified = true;
            }

            GlobalSettings.CommonTranslateParametersCacheToReadOnly();

             return true;
        }
       



        /// <summary>
        /// Row has been deleted via the dbase control button or context menu - any other objects that depend on this 
        /// object need to be deleted too.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void gvVerification_RowsRemoved(object sender, DataGridViewRowsRemovedEventArgs e)
        {
            // Clear the property grid so it no longer shows an object whose row was removed.
            EPropGrid.SelectedObject = null;

            //User can work on only one grid at a time.  Load the remaining grids in the MDIChild form from the dbase to remove any child rows.
            if (Program.GridIsActive(GlobalSettings.ThreadConfigId, ELoadType.Load))
            {
                Program.WriteRecord(0);
            }

        }

        /// <summary>
        /// PropertyValueChanged - when an object is changed in the grid, this event is fired.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EPropGrid_PropertyValueChanged(object sender, PropertyValueChangedEventArgs e)
        {
            GlobalSettings.CommonSetGridValuesFromProperty(EPropGrid, gvVerification, pgVerificationProps);
        }

        #endregion

    }
}
