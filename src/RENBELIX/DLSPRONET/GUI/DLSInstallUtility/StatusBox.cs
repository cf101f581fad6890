using System;
using System.Diagnostics;
using System.Windows.Forms;

namespace Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility
{
    /// <summary>
    /// The "console" window of one command: a description line at the top, the lines the command
    /// reports, and a progress bar. Every line also goes to Trace, and so to the log file. In a
    /// quiet installation the box is never shown.
    /// </summary>
    public class StatusBox : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label description;
        private System.Windows.Forms.TextBox console;
        private System.Windows.Forms.ProgressBar progressBar;
        private System.Windows.Forms.Timer shutdownTimer;

        public StatusBox()
        {
            InitializeComponent();
            this.Icon = Functions.GetMarketIcon();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.description = new System.Windows.Forms.Label();
            this.console = new System.Windows.Forms.TextBox();
            this.progressBar = new System.Windows.Forms.ProgressBar();
            this.shutdownTimer = new System.Windows.Forms.Timer(this.components);
            this.SuspendLayout();
            // 
            // description
            // 
            this.description.Dock = System.Windows.Forms.DockStyle.Top;
            this.description.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.description.ForeColor = System.Drawing.Color.Navy;
            this.description.Name = "description";
            this.description.Size = new System.Drawing.Size(480, 30);
            this.description.TabIndex = 0;
            // 
            // console
            // 
            this.console.BackColor = System.Drawing.Color.Black;
            this.console.Dock = System.Windows.Forms.DockStyle.Fill;
            this.console.Font = new System.Drawing.Font("Courier New", 9F);
            this.console.ForeColor = System.Drawing.Color.LightGray;
            this.console.Multiline = true;
            this.console.Name = "console";
            this.console.ReadOnly = true;
            this.console.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.console.TabIndex = 1;
            // 
            // progressBar
            // 
            this.progressBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.progressBar.Name = "progressBar";
            this.progressBar.Size = new System.Drawing.Size(480, 20);
            this.progressBar.TabIndex = 2;
            // 
            // shutdownTimer
            // 
            this.shutdownTimer.Interval = 10000;
            this.shutdownTimer.Tick += new System.EventHandler(this.shutdownTimer_Tick);
            // 
            // StatusBox
            // 
            this.ClientSize = new System.Drawing.Size(480, 300);
            this.Controls.Add(this.console);
            this.Controls.Add(this.progressBar);
            this.Controls.Add(this.description);
            this.Name = "StatusBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        /// <summary>
        /// The line shown at the top of the box.
        /// </summary>
        public string Description
        {
            get { return description.Text; }
            set { description.Text = value; }
        }

        public int ProgressBarValue
        {
            set { progressBar.Value = value; }
        }

        /// <summary>
        /// Shows the box, unless the installation is quiet.
        /// </summary>
        new public void Show()
        {
            if (!Functions.QuietInstallation)
            {
                base.Show();
            }
        }

        /// <summary>
        /// Adds a line to the box and writes it to the log.
        /// </summary>
        public void WriteLine(string line)
        {
            console.AppendText(line + Environment.NewLine);
            Trace.WriteLine(line);
        }

        /// <summary>
        /// Closes the box 10 seconds from now; a box that is already closed is left alone.
        /// </summary>
        public void InitiateShutdownTimer()
        {
            if (!IsDisposed)
            {
                shutdownTimer.Start();
            }
        }

        private void shutdownTimer_Tick(object sender, EventArgs e)
        {
            shutdownTimer.Stop();
            Close();
        }
    }
}
