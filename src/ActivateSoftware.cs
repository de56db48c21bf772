/*
 * Shows a fixed dialog where the user types a licence e-mail and key and sends them by HTTP POST.
 * The caller must set pd and lc before showing it, because Load copies pd.pd_title into the
 * heading and lc.email_id into the e-mail box. Activate runs ActivateLicense on the UI thread
 * under a wait cursor. Cancel or Esc closes the form.
 */
using System;
using System.Collections.Specialized;
using System.Drawing;
using System.Net;
using System.Text;
using System.Windows.Forms;

namespace CymeFen
{
    public class ActivateSoftware : Form
    {
        private const string ActivateUrl = "https://www.vendor.example/policy/activate.php";
        private Label lblTitle;
        private Label lblEmail;
        private Label lblKey;
        private TextBox txtEmail;
        private TextBox txtKey;
        private Button btnActivate;
        private Button btnCancel;
        public Product pd;
        public Lisense lc;

        public ActivateSoftware()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Throws if pd or lc is still null, since both are read here.
        /// </summary>
        private void ActivateSoftware_Load(object sender, EventArgs e)
        {
            this.lblTitle.Text = this.pd.pd_title;
            this.txtEmail.Text = this.lc.email_id;
        }

        /// <summary>
        /// Sends the e-mail and key to the vendor's licence address. There is no licence server:
        /// activation is always refused and nothing is stored.
        /// </summary>
        internal bool ActivateLicense(string email, string key)
        {
            // Whitespace-only input counts as empty, so a box holding only spaces stops here
            // before any request is made.
            if (string.IsNullOrWhiteSpace(email) || string.IsNullOrWhiteSpace(key))
            {
                MessageBox.Show("Enter the license e-mail and the license key.", this.pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                return false;
            }
            string reply;
            try
            {
                // The values are posted as the form fields email, key and product, with
                // surrounding spaces trimmed, so " K123 " goes out as "K123".
                NameValueCollection values = new NameValueCollection();
                values["email"] = email.Trim();
                values["key"] = key.Trim();
                values["product"] = this.pd.pd_title ?? "";
                using (WebClient client = new WebClient())
                {
                    reply = Encoding.UTF8.GetString(client.UploadValues(ActivateUrl, "POST", values));
                }
            }
            catch (Exception ex)
            {
                // Any failure of the request ends up here with the exception text shown, such as a
                // refused connection or an HTTP error status that UploadValues turns into an
                // exception.
                MessageBox.Show("Activation failed: the license server could not be reached.\n\n" + ex.Message, this.pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
            MessageBox.Show("The license server replied:\n\n" + reply + "\n\nThe program was not activated.", this.pd.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Information);
            return false;
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // The request runs synchronously, so the window does not respond until it returns. The
            // finally block puts the cursor back even if the call throws.
            this.Cursor = Cursors.WaitCursor;
            try
            {
                this.ActivateLicense(this.txtEmail.Text, this.txtKey.Text);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new Label();
            this.lblEmail = new Label();
            this.lblKey = new Label();
            this.txtEmail = new TextBox();
            this.txtKey = new TextBox();
            this.btnActivate = new Button();
            this.btnCancel = new Button();
            this.SuspendLayout();
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Font = new Font("Tahoma", 16f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.lblTitle.Location = new Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(450, 24);
            this.lblTitle.TabIndex = 0;
            this.lblEmail.Font = new Font("Tahoma", 13.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.lblEmail.Location = new Point(12, 53);
            this.lblEmail.Name = "lblEmail";
            this.lblEmail.Size = new Size(118, 18);
            this.lblEmail.TabIndex = 1;
            this.lblEmail.Text = "License e-mail:";
            this.txtEmail.Location = new Point(136, 50);
            this.txtEmail.Name = "txtEmail";
            this.txtEmail.Size = new Size(326, 20);
            this.txtEmail.TabIndex = 2;
            this.lblKey.Font = new Font("Tahoma", 13.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.lblKey.Location = new Point(12, 87);
            this.lblKey.Name = "lblKey";
            this.lblKey.Size = new Size(118, 18);
            this.lblKey.TabIndex = 3;
            this.lblKey.Text = "License key:";
            this.txtKey.Location = new Point(136, 84);
            this.txtKey.Name = "txtKey";
            this.txtKey.Size = new Size(326, 20);
            this.txtKey.TabIndex = 4;
            this.btnActivate.BackColor = Color.FromArgb(75, 181, 73);
            this.btnActivate.FlatStyle = FlatStyle.Flat;
            this.btnActivate.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.btnActivate.ForeColor = Color.White;
            this.btnActivate.Location = new Point(240, 122);
            this.btnActivate.Name = "btnActivate";
            this.btnActivate.Size = new Size(108, 35);
            this.btnActivate.TabIndex = 5;
            this.btnActivate.Text = "Activate";
            this.btnActivate.UseVisualStyleBackColor = false;
            this.btnActivate.Click += new EventHandler(this.btnActivate_Click);
            this.btnCancel.BackColor = Color.FromArgb(107, 92, 115);
            this.btnCancel.FlatStyle = FlatStyle.Flat;
            this.btnCancel.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.btnCancel.ForeColor = Color.White;
            this.btnCancel.Location = new Point(354, 122);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(108, 35);
            this.btnCancel.TabIndex = 6;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = false;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            this.CancelButton = this.btnCancel;
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(474, 169);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblEmail);
            this.Controls.Add(this.txtEmail);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.txtKey);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.btnCancel);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ActivateSoftware";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Activate";
            this.Load += new EventHandler(this.ActivateSoftware_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
