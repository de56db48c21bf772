/*
 * A help dialog showing the product title, version, how the program is running and a help link.
 * The caller sets ProductInfo and SoftwareAs before showing it, because the Load handler reads
 * them, while License is not read here. Clicking the link starts the help URL, and any exception
 * from that is shown in a message box.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace CymeFen
{
    public class ReviewForm : Form
    {
        private Label lblTitle;
        private Label lblVersion;
        private Label lblState;
        private Label lblHelp;
        private LinkLabel lnkHelp;
        private Button btnClose;
        /// <summary>
        /// Must be set before the form loads, because the Load handler reads its fields without a
        /// null check.
        /// </summary>
        public Product ProductInfo { get; set; }
        public Lisense License { get; set; }
        public string SoftwareAs { get; set; }

        public ReviewForm()
        {
            InitializeComponent();
        }

        private void ReviewForm_Load(object sender, EventArgs e)
        {
            // Replaces the default "How to use" caption with the product title.
            this.Text = this.ProductInfo.pd_title;
            this.lblTitle.Text = this.ProductInfo.pd_title;
            this.lblVersion.Text = "Version: " + this.ProductInfo.pd_version;
            this.lblState.Text = "Running as: " + this.SoftwareAs;
            this.lnkHelp.Text = this.ProductInfo.pd_helpurl;
        }

        private void lnkHelp_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                Process.Start(this.ProductInfo.pd_helpurl);
            }
            catch (Exception ex)
            {
                // The error message box uses the product title as its caption, and the form stays
                // open afterwards.
                MessageBox.Show(ex.Message, this.ProductInfo.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Only CancelButton is set, so Esc closes the dialog while Enter is not bound to Close.
        /// </summary>
        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblVersion = new Label();
            this.lblState = new Label();
            this.lblHelp = new Label();
            this.lnkHelp = new LinkLabel();
            this.btnClose = new Button();
            this.SuspendLayout();
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Font = new Font("Tahoma", 16f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.lblTitle.Location = new Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(450, 24);
            this.lblTitle.TabIndex = 0;
            this.lblVersion.AutoEllipsis = true;
            this.lblVersion.Location = new Point(12, 44);
            this.lblVersion.Name = "lblVersion";
            this.lblVersion.Size = new Size(450, 18);
            this.lblVersion.TabIndex = 1;
            this.lblState.AutoEllipsis = true;
            this.lblState.Location = new Point(12, 66);
            this.lblState.Name = "lblState";
            this.lblState.Size = new Size(450, 18);
            this.lblState.TabIndex = 2;
            this.lblHelp.Location = new Point(12, 96);
            this.lblHelp.Name = "lblHelp";
            this.lblHelp.Size = new Size(450, 18);
            this.lblHelp.TabIndex = 3;
            this.lblHelp.Text = "How to use the program:";
            this.lnkHelp.AutoEllipsis = true;
            this.lnkHelp.Location = new Point(12, 116);
            this.lnkHelp.Name = "lnkHelp";
            this.lnkHelp.Size = new Size(450, 18);
            this.lnkHelp.TabIndex = 4;
            this.lnkHelp.TabStop = true;
            this.lnkHelp.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkHelp_LinkClicked);
            this.btnClose.BackColor = Color.FromArgb(107, 92, 115);
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.btnClose.ForeColor = Color.White;
            this.btnClose.Location = new Point(354, 146);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(108, 35);
            this.btnClose.TabIndex = 5;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(474, 193);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblVersion);
            this.Controls.Add(this.lblState);
            this.Controls.Add(this.lblHelp);
            this.Controls.Add(this.lnkHelp);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ReviewForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "How to use";
            this.Load += new EventHandler(this.ReviewForm_Load);
            this.ResumeLayout(false);
        }
    }
}
