/*
 * Shows a modal message box with a gradient background, a chosen set of buttons and an optional
 * countdown that closes the box with a preset answer. A static Show call builds a new instance
 * under a static lock and copies the text, title, buttons, timeout and answers into it. It then
 * shows the box over the form set by InitializeParent and disposes it once it closes. When the
 * form loads, it starts the timers, sizes itself to the measured message, lays out the buttons and
 * picks the default one. Activated re-applies that default each time the box gains focus, while
 * the countdown timer rewrites a text line each second until the auto-close timer ends the dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Renvenor.BRAVEBEX.RENBELIX.DLSPRONET.GUI.DLSInstallUtility;

namespace Renvenor.BRAVEBEX.Common.GUI
{
    public class RENBELIXMessageBox : System.Windows.Forms.Form
    {
        private RENBELIXGradientPanel myGradPanel1;
        private System.Windows.Forms.Label title;
        private System.Windows.Forms.Button cancel;
        private System.Windows.Forms.Button yes;
        private System.Windows.Forms.Button no;
        private System.Windows.Forms.Button ok;
        private System.Windows.Forms.Timer autoCloseTimer;
        private System.Windows.Forms.Timer autoForegroundTimer;
        private System.Windows.Forms.Label countDownMessage;
        private System.Windows.Forms.Timer countDownTimer;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Seconds still shown in the countdown line; set in Load and lowered by each
        /// countDownTimer tick until it drops below zero.
        /// </summary>
        private Int32 timeRemaining;
        private MessageBoxButtons buttons;
        /// <summary>
        /// Auto-close delay in milliseconds; -1 turns off both the auto-close and the countdown.
        /// </summary>
        private Int32 timeout;
        private DialogResult timeoutResult;
        /// <summary>
        /// Shared by every Show call, so only one box at a time is built and shown through it;
        /// another thread calling Show waits until the current box closes.
        /// </summary>
        private static Object semaphore = new Object();
        /// <summary>
        /// Owner passed to ShowDialog; when it is null the box centres on the screen instead.
        /// </summary>
        private static Form parentForm = null; //needed to make form modal
        private System.Windows.Forms.Label message;
        private MessageBoxDefaultButton defaultButton;
        /// <summary>
        /// Hidden form and its Graphics, created on the first GetStringHeight call and then reused
        /// for every later measurement by all boxes.
        /// </summary>
        private static Form fm = null;
        private static Graphics g = null;
        public RENBELIXMessageBox()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Answer used by the auto-close and named in the countdown text; it is copied from
        /// timeoutResult in Load, so it stays None until the form has loaded.
        /// </summary>
        private DialogResult autoCloseResult;
        protected override void Dispose(bool disposing)
        {
            // The timers are stopped first so no tick runs against a form that is being torn down;
            // the components container then disposes them.
            autoCloseTimer.Stop();
            countDownTimer.Stop();
            autoForegroundTimer.Stop();
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent() 		//Method to set up the form as it appears during runtime.
        {
            this.components = new System.ComponentModel.Container();
            this.autoCloseTimer = new System.Windows.Forms.Timer(this.components);
            this.autoForegroundTimer = new System.Windows.Forms.Timer(this.components);
            this.countDownTimer = new System.Windows.Forms.Timer(this.components);
            this.ok = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.myGradPanel1 = new Renvenor.BRAVEBEX.Common.GUI.RENBELIXGradientPanel();
            this.message = new System.Windows.Forms.Label();
            this.countDownMessage = new System.Windows.Forms.Label();
            this.title = new System.Windows.Forms.Label();
            this.yes = new System.Windows.Forms.Button();
            this.no = new System.Windows.Forms.Button();
            this.myGradPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // autoCloseTimer
            // 
            this.autoCloseTimer.Enabled = true;
            this.autoCloseTimer.Interval = 10000;
            this.autoCloseTimer.Tick += new System.EventHandler(this.autoCloseTimer_Tick);
            // 
            // autoForegroundTimer
            // 
            this.autoForegroundTimer.Enabled = true;
            this.autoForegroundTimer.Interval = 250;
            this.autoForegroundTimer.Tick += new System.EventHandler(this.autoForegroundTimer_Tick);
            // 
            // countDownTimer
            // 
            this.countDownTimer.Interval = 1000;
            this.countDownTimer.Tick += new System.EventHandler(this.countDownTimer_Tick);
            // 
            // ok
            // 
            this.ok.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.ok.BackColor = System.Drawing.Color.Transparent;
            this.ok.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.ok.Font = new System.Drawing.Font("Arial", 9F);
            this.ok.ForeColor = System.Drawing.Color.Navy;
            this.ok.Location = new System.Drawing.Point(-7, 135);
            this.ok.Name = "ok";
            this.ok.Size = new System.Drawing.Size(75, 23);
            this.ok.TabIndex = 2;
            this.ok.Text = "&OK";
            this.ok.UseVisualStyleBackColor = false;
            this.ok.Click += new System.EventHandler(this.ok_Click);
            // 
            // cancel
            // 
            this.cancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.cancel.BackColor = System.Drawing.Color.Transparent;
            this.cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancel.Font = new System.Drawing.Font("Arial", 9F);
            this.cancel.ForeColor = System.Drawing.Color.Navy;
            this.cancel.Location = new System.Drawing.Point(73, 135);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(75, 23);
            this.cancel.TabIndex = 5;
            this.cancel.Text = "&Cancel";
            this.cancel.UseVisualStyleBackColor = false;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // myGradPanel1
            // 
            this.myGradPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.myGradPanel1.BackColor = System.Drawing.Color.Transparent;
            this.myGradPanel1.Borders = Renvenor.BRAVEBEX.Common.GUI.GradPanelBorders.none;
            this.myGradPanel1.Controls.Add(this.message);
            this.myGradPanel1.Controls.Add(this.countDownMessage);
            this.myGradPanel1.Controls.Add(this.title);
            this.myGradPanel1.Controls.Add(this.cancel);
            this.myGradPanel1.Controls.Add(this.ok);
            this.myGradPanel1.Controls.Add(this.yes);
            this.myGradPanel1.Controls.Add(this.no);
            this.myGradPanel1.DrawGlassEffect = false;
            this.myGradPanel1.EndColor = System.Drawing.SystemColors.Control;
            this.myGradPanel1.Font = new System.Drawing.Font("Arial", 9F);
            this.myGradPanel1.ForeColor = System.Drawing.Color.Navy;
            this.myGradPanel1.GradientAngle = 90;
            this.myGradPanel1.Highlight = false;
            this.myGradPanel1.IsButton = false;
            this.myGradPanel1.Location = new System.Drawing.Point(0, -1);
            this.myGradPanel1.Name = "myGradPanel1";
            this.myGradPanel1.Radius = 10;
            this.myGradPanel1.RoundCorners = Renvenor.BRAVEBEX.Common.GUI.RoundCorners.none;
            this.myGradPanel1.Rounded = false;
            this.myGradPanel1.Size = new System.Drawing.Size(387, 167);
            this.myGradPanel1.StartColor = System.Drawing.Color.LightGray;
            this.myGradPanel1.TabIndex = 4;
            // 
            // message
            // 
            this.message.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.message.BackColor = System.Drawing.Color.Transparent;
            this.message.Font = new System.Drawing.Font("Arial", 9F);
            this.message.ForeColor = System.Drawing.Color.Navy;
            this.message.Location = new System.Drawing.Point(0, 0);
            this.message.Name = "message";
            this.message.Size = new System.Drawing.Size(387, 117);
            this.message.TabIndex = 7;
            this.message.Text = "label1";
            // 
            // countDownMessage
            // 
            this.countDownMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.countDownMessage.BackColor = System.Drawing.Color.Transparent;
            this.countDownMessage.Font = new System.Drawing.Font("Arial", 9F);
            this.countDownMessage.ForeColor = System.Drawing.Color.Navy;
            this.countDownMessage.Location = new System.Drawing.Point(0, 121);
            this.countDownMessage.Name = "countDownMessage";
            this.countDownMessage.Size = new System.Drawing.Size(384, 15);
            this.countDownMessage.TabIndex = 6;
            // 
            // title
            // 
            this.title.BackColor = System.Drawing.Color.Transparent;
            this.title.Dock = System.Windows.Forms.DockStyle.Top;
            this.title.Font = new System.Drawing.Font("Tahoma", 10F, System.Drawing.FontStyle.Bold);
            this.title.ForeColor = System.Drawing.Color.Navy;
            this.title.Location = new System.Drawing.Point(0, 0);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(387, 23);
            this.title.TabIndex = 0;
            this.title.Text = "label1";
            // 
            // yes
            // 
            this.yes.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.yes.BackColor = System.Drawing.Color.Transparent;
            this.yes.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.yes.Font = new System.Drawing.Font("Arial", 9F);
            this.yes.ForeColor = System.Drawing.Color.Navy;
            this.yes.Location = new System.Drawing.Point(241, 135);
            this.yes.Name = "yes";
            this.yes.Size = new System.Drawing.Size(75, 23);
            this.yes.TabIndex = 3;
            this.yes.Text = "&Yes";
            this.yes.UseVisualStyleBackColor = false;
            this.yes.Click += new System.EventHandler(this.yes_Click);
            // 
            // no
            // 
            this.no.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom)));
            this.no.BackColor = System.Drawing.Color.Transparent;
            this.no.DialogResult = System.Windows.Forms.DialogResult.No;
            this.no.Font = new System.Drawing.Font("Arial", 9F);
            this.no.ForeColor = System.Drawing.Color.Navy;
            this.no.Location = new System.Drawing.Point(321, 135);
            this.no.Name = "no";
            this.no.Size = new System.Drawing.Size(75, 23);
            this.no.TabIndex = 4;
            this.no.Text = "&No";
            this.no.UseVisualStyleBackColor = false;
            this.no.Click += new System.EventHandler(this.no_Click);
            // 
            // RENBELIXMessageBox
            // 
            this.AcceptButton = this.ok;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.BackColor = System.Drawing.Color.White;
            this.CancelButton = this.cancel;
            this.ClientSize = new System.Drawing.Size(384, 164);
            this.ControlBox = false;
            this.Controls.Add(this.myGradPanel1);
            this.MaximizeBox = false;
            this.MaximumSize = new System.Drawing.Size(700, 500);
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(400, 200);
            this.Name = "RENBELIXMessageBox";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "RENBELIXMessageBox";
            this.Activated += new System.EventHandler(this.RENBELIXMessageBox_Activated);
            this.Load += new System.EventHandler(this.RENBELIXMessageBox_Load);
            this.myGradPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Fires once, 250 ms after the form is created, and stops itself before pulling the dialog
        /// to the front, so it does not keep taking focus.
        /// </summary>
        private void autoForegroundTimer_Tick(object sender, EventArgs e)
        {
            this.autoForegroundTimer.Stop();
            this.autoForegroundTimer.Enabled = false;
            Activate();
            this.BringToFront();

        }
        public string Title
        {
            set
            {
                this.title.Text = value;
                // Only an empty title hides the bold header; a null title leaves it visible.
                if (value == "")
                    title.Hide();
            }
        }
        public string Message
        {
            set
            {
                // For example, text measuring 150 px in the 117 px label adds 150 - 117 + 20 = 53
                // px, and the form's 200 to 500 px height limits still clamp the result.
                this.message.Text = value;
                // The form grows by the gap between the measured text height and the label height,
                // plus 20 px.
                this.Height += GetStringHeight(this.message.Text,this.message.Font) - message.Height + 20;
            }
        }
        //creates the dialog and populates it with the given values
        public static DialogResult Show(String text, String title, MessageBoxButtons buttons, int timeOut, DialogResult timeoutResult, BackgroundWorker bw, MessageBoxDefaultButton defaultButton = MessageBoxDefaultButton.Button1)
        {
            // The lock is held until ShowDialog returns and the box is disposed.
            lock (semaphore)
            {

                // With a worker, the text is first reported as progress with percentage -1, before
                // any box is built.
                if (bw != null)
                    bw.ReportProgress(-1, text);

                RENBELIXMessageBox msg = new RENBELIXMessageBox();

                msg.Message = text;
                msg.Title = title;
                msg.Text = title;
                msg.buttons = buttons;
                msg.timeout = timeOut;
                msg.timeoutResult = timeoutResult;
                // InitializeComponent enables the auto-close timer with a 10-second interval, so
                // -1 has to stop it here; Load then hides the countdown line for the same value.
                if (timeOut == -1)
                {
                    msg.autoCloseTimer.Stop();
                    msg.countDownTimer.Stop();
                }


                // Without an owner there is no parent to centre on, so the box centres on the
                // screen.
                if (parentForm == null)
                {
                    msg.StartPosition = FormStartPosition.CenterScreen;
                }

                else
                    msg.StartPosition = FormStartPosition.CenterParent;

                msg.defaultButton = defaultButton;
                // ShowDialog blocks until a button, the Enter or Escape key, or the auto-close
                // timer sets DialogResult and closes the form.
                DialogResult retVal = msg.ShowDialog(parentForm);
                msg.autoCloseTimer.Stop();
                msg.countDownTimer.Stop();
                msg.Dispose();
                return retVal;

            }
        }

        public static void InitializeParent(Form parent)
        {
            parentForm = parent;
        }
        // these overloads are based on the API offered by the 'regular' MessageBox
        public static DialogResult Show(String text, MessageBoxButtons buttons, Int32 timeOut, DialogResult timeoutResult, BackgroundWorker bw)
        {
            try
            {
                // The catch calls the same Show once more, so a failed first attempt gets a single
                // retry, and a second failure propagates to the caller.
                return Show(text, "", buttons, timeOut, timeoutResult, bw);
            }
            catch
            {
                return Show(text, "", buttons, timeOut, timeoutResult, bw);
            }
        }

        public static DialogResult Show(String text, String title, Int32 timeOut, DialogResult timeoutResult, BackgroundWorker bw)
        {
            // Shows only an OK button.
            return Show(text, title, MessageBoxButtons.OK, timeOut, timeoutResult,bw);
        }

        public static DialogResult Show(String text, Int32 timeOut, DialogResult timeoutResult, BackgroundWorker bw)
        {
            try
            {
                return Show(text, "", MessageBoxButtons.OK, timeOut, timeoutResult, bw);
            }
            catch
            {
                return Show(text, "", MessageBoxButtons.OK, timeOut, timeoutResult, bw);
            }
        }
        public static Int32 GetStringHeight(string stringToMeasure, Font font)
        {
            // Measuring needs a Graphics; the first call makes one from a throwaway form and keeps
            // both in static fields.
            if (g == null)
            {
                fm = new Form();
                g = fm.CreateGraphics();
            }
            // The float height is truncated, so 45.8 px becomes 45.
            return (int)g.MeasureString(stringToMeasure, font).Height;

        }

        #region EventHandlers
        //following methods are event handlers which handle button clicks and set the DialogResult accordingly
        private void ok_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void cancel_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void yes_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.Close();
        }

        private void no_Click(object sender, EventArgs e)
        {
            this.DialogResult = System.Windows.Forms.DialogResult.No;
            this.Close();
        }

        private void RENBELIXMessageBox_KeyDown(object sender, KeyEventArgs e)
        {
            // Enter clicks OK and Escape clicks Cancel, and each key is marked handled.
            if (e.KeyCode == Keys.Return)
            {
                e.Handled = true;
                ok.PerformClick();
            }
            if (e.KeyCode == Keys.Escape)
            {
                e.Handled = true;
                cancel.PerformClick();
            }

        }

        private void RENBELIXMessageBox_Load(object sender, EventArgs e)
        {
            // Runs before the form is first shown, after Show has filled in the fields, so
            // timeout, buttons and timeoutResult are already set here.
            if (this.timeout != -1)
            {
                // The timeout is in milliseconds, and the countdown starts at whole seconds, less
                // the second before the first tick; for example, 15500 gives 14 and the last half
                // second is dropped.
                this.autoCloseTimer.Interval = this.timeout;
                this.autoCloseTimer.Enabled = true;
                this.countDownTimer.Enabled = true;
                this.timeRemaining = this.timeout / 1000 - 1;
            }
            else
                this.countDownMessage.Hide();

            // Each box keeps its own preset answer for the countdown text and the auto-close.
            autoCloseResult = timeoutResult;
            this.SetDefaultButtons();
            System.Media.SystemSounds.Beep.Play();
            this.Icon = Functions.GetMarketIcon();
            this.UpdateMessageBoxSize();
            this.Update();
            this.Focus();


        }

        private void UpdateMessageBoxSize()
        {
            // The message label is anchored top and bottom, so it has already stretched with the
            // form's growth from the Message setter; this pass adds the gap between the measured
            // text and the label's current height once more, and that gap can be negative.
            this.Height += RENBELIXMessageBox.GetStringHeight(message.Text,message.Font) - this.message.Height;

        }

        /// <summary>
        /// Resets each button's DialogResult, then shows only the buttons of the chosen layout. It
        /// right-aligns them 20 px from the form's right edge with 4 px between them and chooses
        /// which ones answer Enter and Escape.
        /// </summary>
        private void SetDefaultButtons()
        {
            this.yes.DialogResult = DialogResult.Yes;
            this.no.DialogResult = DialogResult.No;
            this.ok.DialogResult = DialogResult.OK;
            this.cancel.DialogResult = DialogResult.Cancel;

            switch (this.buttons)
            {
                case MessageBoxButtons.OKCancel:
                    {


                        this.yes.Visible = false;
                        this.no.Visible = false;
                        this.cancel.Visible = true;
                        this.ok.Visible = true;
                        // With the 400 px minimum width and 75 px buttons, cancel lands at 400 -
                        // 75 - 20 = 305 and ok at 305 - 75 - 4 = 226.
                        this.cancel.Left = this.Width - this.cancel.Width - 20;
                        this.ok.Left = this.cancel.Left - this.ok.Width - 4;
                        this.CancelButton = this.cancel;
                        this.AcceptButton = this.ok;
                        this.ok.Focus();
                        break;
                    }
                case MessageBoxButtons.YesNo:
                    {
                        this.yes.Visible = true;
                        this.no.Visible = true;
                        this.cancel.Visible = false;
                        this.ok.Visible = false;
                        this.no.Left = this.Width - this.no.Width - 20;
                        this.yes.Left = this.no.Left - this.yes.Width - 4;
                        // Escape answers No, since this layout has no Cancel button.
                        this.CancelButton = this.no;
                        this.AcceptButton = this.yes;
                        this.yes.Focus();
                        break;
                    }
                case MessageBoxButtons.YesNoCancel:
                    {
                        this.yes.Visible = true;
                        this.no.Visible = true;
                        this.cancel.Visible = true;
                        this.ok.Visible = false;
                        this.cancel.Left = this.Width - this.cancel.Width - 20;
                        this.no.Left = this.cancel.Left - this.no.Width - 4;
                        this.yes.Left = this.no.Left - this.yes.Width - 4;
                        this.CancelButton = this.cancel;
                        this.AcceptButton = this.yes;
                        this.yes.Focus();
                        break;
                    }
                case MessageBoxButtons.OK:
                // Any other layout, such as AbortRetryIgnore, falls back to a single OK button,
                // which answers Escape as well as Enter.
                default:
                    {
                        this.yes.Visible = false;
                        this.no.Visible = false;
                        this.cancel.Visible = false;
                        this.ok.Visible = true;
                        this.CancelButton = this.ok;
                        this.AcceptButton = this.ok;
                        this.ok.Focus();
                        this.ok.Left = this.Width - this.ok.Width - 20;
                        break;
                    }

            }/* switch */

        }

        private void autoCloseTimer_Tick(object sender, EventArgs e)
        {
            // The preset answer becomes the dialog's result, and closing ends ShowDialog with it.
            this.DialogResult = this.autoCloseResult;
            this.autoCloseTimer.Stop();
            this.Close();
        }

        private void countDownTimer_Tick(object sender, EventArgs e)
        {
            string resultName;
            // Only the four named answers get a countdown line; any other preset answer hides the
            // line and stops this timer, while the auto-close still fires.
            if (autoCloseResult == DialogResult.Yes)
            {
                resultName = "Yes";

            }
            else if (autoCloseResult == DialogResult.No)
            {
                resultName = "No";
            }
            else if (autoCloseResult == DialogResult.Cancel)
            {
                resultName = "Cancel";
            }
            else if (autoCloseResult == DialogResult.OK)
            {
                resultName = "OK";
            }
            else
            {
                this.countDownMessage.Hide();
                this.countDownTimer.Stop();
                return;
            }

            // The countdown shows the value, then decrements it, so a start of 14 shows 14 down to
            // 0 before the line is hidden.
            if (timeRemaining < 0)
            {
                this.countDownMessage.Hide();
                this.countDownTimer.Stop();
                return;
            }

            try
            {
                this.countDownMessage.Text = String.Format("Defaulting to {0} in {1} seconds", resultName, timeRemaining);
                timeRemaining -= 1;
                this.countDownMessage.Show();
            }
            catch
            {
                this.countDownMessage.Hide();
                this.countDownTimer.Stop();
            }

        }

        #endregion
        private void RENBELIXMessageBox_Activated(object sender, EventArgs e)
        {
            // Runs on every activation and moves the Enter button and the focus to the one chosen
            // by defaultButton. The OK layout has no case here, so its single button stays the
            // default.
            switch (this.buttons)
            {
                case MessageBoxButtons.OKCancel:
                    {

                        if (defaultButton == MessageBoxDefaultButton.Button1)
                        {
                            this.AcceptButton = ok;
                            ok.Focus();
                        }
                        else if (defaultButton == MessageBoxDefaultButton.Button2)
                        {
                            this.AcceptButton = cancel;
                            cancel.Focus();
                        }
                        break;
                    }
                // YesNo and YesNoCancel share one mapping: Button1 is Yes, Button2 is No and
                // Button3 is Cancel.
                case MessageBoxButtons.YesNo:
                case MessageBoxButtons.YesNoCancel:
                    {
                        if (defaultButton == MessageBoxDefaultButton.Button1)
                        {
                            this.AcceptButton = yes;
                            yes.Focus();
                        }
                        else if (defaultButton == MessageBoxDefaultButton.Button2)
                        {
                            this.AcceptButton = no;
                            no.Focus();
                        }
                        else if (defaultButton == MessageBoxDefaultButton.Button3)
                        {
                            this.AcceptButton = cancel;
                            cancel.Focus();
                        }
                        break;
                    }
            }
        }

    }
}
