/*
 * Shows the trial notice for CurrentProduct, which must be set before Load copies its title into
 * the heading and the caption. Buy now, the sales and support links and the web-site link each
 * build an address from the product and pass it to OpenAddress. Activate opens ActivateSoftware
 * modally over this dialog. Next and Close both just close it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;

namespace CymeFen
{
    public class EvaluationsDlg : Form
    {
        private Label lblTitle;
        private Label lblNotice;
        private Button btnBuyNow;
        private Button btnActivate;
        private Button btnNext;
        private Button btnClose;
        private LinkLabel lnkSale;
        private LinkLabel lnkSupport;
        private LinkLabel lnkWebSite;
        public Product CurrentProduct { get; set; }

        public EvaluationsDlg()
        {
            InitializeComponent();
        }

        private void EvaluationsDlg_Load(object sender, EventArgs e)
        {
            this.lblTitle.Text = this.CurrentProduct.pd_title;
            this.Text = this.CurrentProduct.pd_title;
        }

        /// <summary>
        /// Process.Start hands the address to the shell, so a web address or a mailto: address
        /// opens in the program registered for it. Any failure, for example no program being
        /// registered, is shown in a message box instead of propagating.
        /// </summary>
        private void OpenAddress(string address)
        {
            try
            {
                Process.Start(address);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, this.CurrentProduct.pd_title, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private void btnBuyNow_Click(object sender, EventArgs e)
        {
            this.OpenAddress(this.CurrentProduct.pd_buyurl);
        }

        private void btnActivate_Click(object sender, EventArgs e)
        {
            // The activation dialog gets this product and a freshly constructed Lisense, so its
            // e-mail box starts from that new object's email_id.
            ActivateSoftware activate = new ActivateSoftware();
            activate.StartPosition = FormStartPosition.CenterParent;
            activate.pd = this.CurrentProduct;
            activate.lc = new Lisense();
            activate.ShowDialog(this);
        }

        private void btnClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void lnkSale_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // The sales value is prefixed with mailto:, so it must hold a bare e-mail address.
            this.OpenAddress("mailto:" + this.CurrentProduct.pd_sales);
        }

        private void lnkSupport_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.OpenAddress("mailto:" + this.CurrentProduct.pd_support);
        }

        private void lnkWebSite_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            this.OpenAddress(this.CurrentProduct.pd_about_url);
        }

        /// <summary>
        /// All buttons share the row y=100 and the size 108x35. The callers' x values 12, 126, 240
        /// and 354 step by 114, which leaves a 6-pixel gap between buttons.
        /// </summary>
        private Button CreateButton(string name, string text, Color backColor, int x, int tabIndex)
        {
            Button button = new Button();
            button.BackColor = backColor;
            button.FlatStyle = FlatStyle.Flat;
            button.Font = new Font("Verdana", 11.25f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            button.ForeColor = Color.White;
            button.Location = new Point(x, 100);
            button.Name = name;
            button.Size = new Size(108, 35);
            button.TabIndex = tabIndex;
            button.Text = text;
            button.UseVisualStyleBackColor = false;
            return button;
        }

        /// <summary>
        /// Links sit on the row y=155 and size themselves to their text.
        /// </summary>
        private LinkLabel CreateLink(string name, string text, int x, int tabIndex)
        {
            LinkLabel link = new LinkLabel();
            link.AutoSize = true;
            link.Location = new Point(x, 155);
            link.Name = name;
            link.TabIndex = tabIndex;
            link.TabStop = true;
            link.Text = text;
            return link;
        }

        private void InitializeComponent()
        {
            Color green = Color.FromArgb(75, 181, 73);
            Color purple = Color.FromArgb(107, 92, 115);
            this.lblTitle = new Label();
            this.lblNotice = new Label();
            this.btnBuyNow = this.CreateButton("btnBuyNow", global::CymeFen.Properties.UiStrings.EvaBuyNow, green, 12, 2);
            this.btnActivate = this.CreateButton("btnActivate", global::CymeFen.Properties.UiStrings.EvaActivate, green, 126, 3);
            this.btnNext = this.CreateButton("btnNext", global::CymeFen.Properties.UiStrings.EvaNext, purple, 240, 4);
            this.btnClose = this.CreateButton("btnClose", global::CymeFen.Properties.UiStrings.EvaClose, purple, 354, 5);
            this.lnkSale = this.CreateLink("lnkSale", global::CymeFen.Properties.UiStrings.EvaSale, 12, 6);
            this.lnkSupport = this.CreateLink("lnkSupport", global::CymeFen.Properties.UiStrings.EvaSupport, 180, 7);
            this.lnkWebSite = this.CreateLink("lnkWebSite", global::CymeFen.Properties.UiStrings.EvaWebSite, 354, 8);
            this.SuspendLayout();
            this.lblTitle.AutoEllipsis = true;
            this.lblTitle.Font = new Font("Tahoma", 16f, FontStyle.Bold, GraphicsUnit.Pixel, 0);
            this.lblTitle.Location = new Point(12, 12);
            this.lblTitle.Name = "lblTitle";
            this.lblTitle.Size = new Size(450, 24);
            this.lblTitle.TabIndex = 0;
            this.lblNotice.Font = new Font("Tahoma", 13.25f, FontStyle.Regular, GraphicsUnit.Pixel, 0);
            this.lblNotice.ForeColor = Color.Olive;
            this.lblNotice.Location = new Point(12, 46);
            this.lblNotice.Name = "lblNotice";
            this.lblNotice.Size = new Size(450, 40);
            this.lblNotice.TabIndex = 1;
            this.lblNotice.Text = "This is the trial edition: each folder exports at most 30 messages, and the IMAP export is not available. Buy a license and activate it to remove these limits.";
            this.btnBuyNow.Click += new EventHandler(this.btnBuyNow_Click);
            this.btnActivate.Click += new EventHandler(this.btnActivate_Click);
            this.btnNext.Click += new EventHandler(this.btnClose_Click);
            this.btnClose.Click += new EventHandler(this.btnClose_Click);
            this.lnkSale.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSale_LinkClicked);
            this.lnkSupport.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkSupport_LinkClicked);
            this.lnkWebSite.LinkClicked += new LinkLabelLinkClickedEventHandler(this.lnkWebSite_LinkClicked);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new Size(474, 185);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblNotice);
            this.Controls.Add(this.btnBuyNow);
            this.Controls.Add(this.btnActivate);
            this.Controls.Add(this.btnNext);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.lnkSale);
            this.Controls.Add(this.lnkSupport);
            this.Controls.Add(this.lnkWebSite);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "EvaluationsDlg";
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Trial";
            this.Load += new EventHandler(this.EvaluationsDlg_Load);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
