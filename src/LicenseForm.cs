/*
 * A fixed-size dialog that shows product and license details as caption/value label pairs, nine
 * rows in one column above a Close button. The constructor builds every label, so the three
 * setters can only be called after it has run, and they may be called in any order. Each setter
 * copies strings straight into value labels. The Close button is both the accept and the cancel
 * button, so Enter and Esc both close the dialog.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace CymeFen
{
    public class LicenseForm : Form
    {
        private Label lblProduct;
        private Label lblVersion;
        private Label lblEmail;
        private Label lblPlan;
        private Label lblSerial;
        private Label lblStartDate;
        private Label lblExpireDate;
        private Label lblStatus;
        private Label lblSoftwareAs;
        private Button btnClose;

        public LicenseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// product must not be null: both of its fields are read with no check.
        /// </summary>
        public void SetProduct(Product product)
        {
            this.lblProduct.Text = product.pd_title;
            this.lblVersion.Text = product.pd_version;
        }

        /// <summary>
        /// Each of the six license fields goes to its own label unchanged, and a null field leaves
        /// that label empty.
        /// </summary>
        public void SetLicense(Lisense license)
        {
            this.lblEmail.Text = license.email_id;
            this.lblPlan.Text = license.Plan;
            this.lblSerial.Text = license.serial_no;
            this.lblStartDate.Text = license.start_date;
            this.lblExpireDate.Text = license.expire_date;
            this.lblStatus.Text = license.STATUS;
        }

        public void SetSoftwareAs(string softwareAs)
        {
            this.lblSoftwareAs.Text = softwareAs;
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Adds a caption label at the given row and returns the value label beside it.
        /// </summary>
        private Label AddRow(string name, string caption, int row)
        {
            Label captionLabel = new Label();
            captionLabel.Font = new Font("Tahoma", 13.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            // Rows are 26 pixels apart starting at y = 14, so row 8 sits at y = 222 and ends at
            // 240, above the Close button at y = 252.
            captionLabel.Location = new Point(12, 14 + row * 26);
            captionLabel.Name = name + "Caption";
            captionLabel.Size = new Size(120, 18);
            captionLabel.Text = caption;
            // The value label begins at x = 136, which is 4 pixels past the caption's right edge
            // (12 + 120), and it cuts long text with an ellipsis.
            Label valueLabel = new Label();
            valueLabel.AutoEllipsis = true;
            valueLabel.Font = new Font("Tahoma", 13.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            valueLabel.Location = new Point(136, 14 + row * 26);
            // The value label gets the bare name and the caption gets name + "Caption", so the two
            // control names never clash.
            valueLabel.Name = name;
            valueLabel.Size = new Size(326, 18);
            this.Controls.Add(captionLabel);
            this.Controls.Add(valueLabel);
            return valueLabel;
        }

        /// <summary>
        /// Rows must be added in ascending order 0 to 8, and the window is 299 pixels tall, so a
        /// tenth row would run under the Close button.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnClose = new Button();
            this.SuspendLayout();
            this.lblProduct = this.AddRow("lblProduct", "Product:", 0);
            this.lblVersion = this.AddRow("lblVersion", "Version:", 1);
            this.lblEmail = this.AddRow("lblEmail", "E-mail:", 2);
            this.lblPlan = this.AddRow("lblPlan", "Plan:", 3);
            this.lblSerial = this.AddRow("lblSerial", "Serial no.:", 4);
            this.lblStartDate = this.AddRow("lblStartDate", "Start date:", 5);
            this.lblExpireDate = this.AddRow("lblExpireDate", "Expiry date:", 6);
            this.lblStatus = this.AddRow("lblStatus", "Status:", 7);
            this.lblSoftwareAs = this.AddRow("lblSoftwareAs", "Running as:", 8);
            this.btnClose.BackColor = Color.FromArgb(107, 92, 115);
            this.btnClose.FlatStyle = FlatStyle.Flat;
            this.btnClose.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.btnClose.ForeColor = Color.White;
            this.btnClose.Location = new Point(354, 252);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new Size(108, 35);
            this.btnClose.TabIndex = 0;
            this.btnClose.Text = "Close";
            this.btnClose.UseVisualStyleBackColor = false;
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.AcceptButton = this.btnClose;
            this.CancelButton = this.btnClose;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(474, 299);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "LicenseForm";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "License";
            this.ResumeLayout(false);
        }
    }
}
