namespace Renvenor.BRAVEBEX.ConfigEditor
{
    partial class frmVerifyDocumentEditPanel
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.gvVerification = new System.Windows.Forms.DataGridView();
            this.colId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colName = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colVerify = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colState = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTarget = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colTimeout = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colService = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.colParameters = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.lblState = new System.Windows.Forms.Label();
            this.cboItemStateVerification = new System.Windows.Forms.ComboBox();
            this.EPropGrid = new Renvenor.BRAVEBEX.Common.GUI.PropertyGridEx();
            this.pgVerificationProps = new Renvenor.BRAVEBEX.Common.GUI.PropertyGridEx();
            ((System.ComponentModel.ISupportInitialize)(this.gvVerification)).BeginInit();
            this.SuspendLayout();
            // 
            // gvVerification
            // 
            this.gvVerification.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.gvVerification.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.colId,
            this.colName,
            this.colVerify,
            this.colState,
            this.colTarget,
            this.colTimeout,
            this.colService,
            this.colParameters});
            this.gvVerification.Location = new System.Drawing.Point(8, 8);
            this.gvVerification.Name = "gvVerification";
            this.gvVerification.Size = new System.Drawing.Size(744, 200);
            this.gvVerification.TabIndex = 0;
            this.gvVerification.CellContentClick += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvVerification_CellContentClick);
            this.gvVerification.RowEnter += new System.Windows.Forms.DataGridViewCellEventHandler(this.gvVerification_RowEnter);
            this.gvVerification.RowsRemoved += new System.Windows.Forms.DataGridViewRowsRemovedEventHandler(this.gvVerification_RowsRemoved);
            // 
            // colId
            // 
            this.colId.DataPropertyName = "Id";
            this.colId.HeaderText = "Id";
            this.colId.Name = "Id";
            // 
            // colName
            // 
            this.colName.DataPropertyName = "Name";
            this.colName.HeaderText = "Name";
            this.colName.Name = "Name";
            // 
            // colVerify
            // 
            this.colVerify.DataPropertyName = "Verify";
            this.colVerify.HeaderText = "Verify";
            this.colVerify.Name = "Verify";
            // 
            // colState
            // 
            this.colState.DataPropertyName = "State";
            this.colState.HeaderText = "State";
            this.colState.Name = "State";
            // 
            // colTarget
            // 
            this.colTarget.DataPropertyName = "Target";
            this.colTarget.HeaderText = "Target";
            this.colTarget.Name = "Target";
            // 
            // colTimeout
            // 
            this.colTimeout.DataPropertyName = "Timeout";
            this.colTimeout.HeaderText = "Timeout";
            this.colTimeout.Name = "Timeout";
            // 
            // colService
            // 
            this.colService.DataPropertyName = "Service";
            this.colService.HeaderText = "Service";
            this.colService.Name = "Service";
            // 
            // colParameters
            // 
            this.colParameters.DataPropertyName = "Parameters";
            this.colParameters.HeaderText = "Parameters";
            this.colParameters.Name = "Parameters";
            // 
            // lblState
            // 
            this.lblState.AutoSize = true;
            this.lblState.Location = new System.Drawing.Point(8, 219);
            this.lblState.Name = "lblState";
            this.lblState.Size = new System.Drawing.Size(35, 13);
            this.lblState.TabIndex = 1;
            this.lblState.Text = "State:";
            // 
            // cboItemStateVerification
            // 
            this.cboItemStateVerification.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cboItemStateVerification.Location = new System.Drawing.Point(56, 216);
            this.cboItemStateVerification.Name = "cboItemStateVerification";
            this.cboItemStateVerification.Size = new System.Drawing.Size(160, 21);
            this.cboItemStateVerification.TabIndex = 2;
            // 
            // EPropGrid
            // 
            this.EPropGrid.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left)));
            this.EPropGrid.Location = new System.Drawing.Point(8, 248);
            this.EPropGrid.Name = "EPropGrid";
            this.EPropGrid.Size = new System.Drawing.Size(368, 264);
            this.EPropGrid.TabIndex = 3;
            this.EPropGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.EPropGrid_PropertyValueChanged);
            // 
            // pgVerificationProps
            // 
            this.pgVerificationProps.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
            this.pgVerificationProps.HelpVisible = false;
            this.pgVerificationProps.Location = new System.Drawing.Point(384, 248);
            this.pgVerificationProps.Name = "pgVerificationProps";
            this.pgVerificationProps.Size = new System.Drawing.Size(368, 264);
            this.pgVerificationProps.TabIndex = 4;
            this.pgVerificationProps.ToolbarVisible = false;
            // 
            // frmVerifyDocumentEditPanel
            // 
            this.Controls.Add(this.gvVerification);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.cboItemStateVerification);
            this.Controls.Add(this.EPropGrid);
            this.Controls.Add(this.pgVerificationProps);
            this.Name = "frmVerifyDocumentEditPanel";
            this.Size = new System.Drawing.Size(760, 520);
            ((System.ComponentModel.ISupportInitialize)(this.gvVerification)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.DataGridView gvVerification;
        private System.Windows.Forms.DataGridViewTextBoxColumn colId;
        private System.Windows.Forms.DataGridViewTextBoxColumn colName;
        private System.Windows.Forms.DataGridViewTextBoxColumn colVerify;
        private System.Windows.Forms.DataGridViewTextBoxColumn colState;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTarget;
        private System.Windows.Forms.DataGridViewTextBoxColumn colTimeout;
        private System.Windows.Forms.DataGridViewTextBoxColumn colService;
        private System.Windows.Forms.DataGridViewTextBoxColumn colParameters;
        private System.Windows.Forms.Label lblState;
        private System.Windows.Forms.ComboBox cboItemStateVerification;
        private Renvenor.BRAVEBEX.Common.GUI.PropertyGridEx EPropGrid;
        private Renvenor.BRAVEBEX.Common.GUI.PropertyGridEx pgVerificationProps;
    }
}
