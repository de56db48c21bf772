/*
 * A progress window whose labels and bar are driven by the caller through these properties. The
 * user cannot close it: it has no control box, and Cancel only raises Canceled.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CymeFen
{
    public class AlertForm : Form
    {
        private Label lblSourcePath;
        private Label lblMessage;
        private Label lblStatus;
        private Label lblPercent;
        private ProgressBar progressBar1;
        private Button btnCancel;

        public event EventHandler<EventArgs> Canceled;

        public AlertForm()
        {
            InitializeComponent();
        }

        public string prSourcePath
        {
            get { return this.lblSourcePath.Text; }
            set { this.lblSourcePath.Text = value; }
        }

        public string Message
        {
            get { return this.lblMessage.Text; }
            set { this.lblMessage.Text = value; }
        }

        public string prStatus
        {
            get { return this.lblStatus.Text; }
            set { this.lblStatus.Text = value; }
        }

        /// <summary>
        /// The setter appends the percent sign, so pass the bare number: "42" shows as "42%". The
        /// getter returns the text with the sign.
        /// </summary>
        public string ProgressPercent
        {
            get { return this.lblPercent.Text; }
            set { this.lblPercent.Text = value + "%"; }
        }

        public int ProgressMaximumValue
        {
            get { return this.progressBar1.Maximum; }
            set { this.progressBar1.Maximum = Math.Max(value, this.progressBar1.Minimum); }
        }

        public int ProgressValue
        {
            get { return this.progressBar1.Value; }
            // Clamped into Minimum..Maximum so an out-of-range value does not make ProgressBar
            // throw: with 0..100, 150 shows as 100 and -5 as 0.
            set { this.progressBar1.Value = Math.Min(Math.Max(value, this.progressBar1.Minimum), this.progressBar1.Maximum); }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The window stays open until the caller closes it in its Canceled handler.
            this.Canceled?.Invoke(this, EventArgs.Empty);
        }

        private void InitializeComponent()
        {
            this.lblSourcePath = new Label();
            this.lblMessage = new Label();
            this.lblStatus = new Label();
            this.lblPercent = new Label();
            this.progressBar1 = new ProgressBar();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblSourcePath.AutoEllipsis = true;
            this.lblSourcePath.Font = new Font("Tahoma", 13.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.lblSourcePath.Location = new Point(12, 12);
            this.lblSourcePath.Name = "lblSourcePath";
            this.lblSourcePath.Size = new Size(436, 18);
            this.lblSourcePath.TabIndex = 0;
            this.lblMessage.AutoEllipsis = true;
            this.lblMessage.Location = new Point(12, 36);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new Size(436, 18);
            this.lblMessage.TabIndex = 1;
            this.progressBar1.Location = new Point(12, 60);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(380, 22);
            this.progressBar1.TabIndex = 2;
            this.lblPercent.Location = new Point(398, 63);
            this.lblPercent.Name = "lblPercent";
            this.lblPercent.Size = new Size(50, 18);
            this.lblPercent.TabIndex = 3;
            this.lblPercent.TextAlign = ContentAlignment.MiddleRight;
            this.lblStatus.AutoEllipsis = true;
            this.lblStatus.Location = new Point(12, 90);
            this.lblStatus.Name = "lblStatus";
            this.lblStatus.Size = new Size(436, 34);
            this.lblStatus.TabIndex = 4;
            this.btnCancel.BackColor = Color.FromArgb(107, 92, 115);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(340, 130);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(108, 35);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            // Mono shows such a window (no control box) a caption's height shorter: spare room keeps Cancel in view.
            this.ClientSize = new Size(460, 197);
            this.ControlBox = false;
            this.Controls.Add(this.lblSourcePath);
            this.Controls.Add(this.lblMessage);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.lblPercent);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AlertForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Please wait";
            this.ResumeLayout(false);
        }
    }
}
