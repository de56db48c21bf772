/*
 * Checks the licence-related parts of the main window: the help menu's forms, activation attempts,
 * and the buy and help addresses. Start shows the window and waits for the evaluation dialog
 * before any test goes on. Ui records each form it answers as a "type:text" string in Seen, and
 * the tests assert on the last entry after each click.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace CymeFen.Tests
{
    [Collection("ui")]
    public class LicenceTests
    {
        private static CymeFen Start(Ui ui)
        {
            CymeFen form = new CymeFen();
            form.Show();
            // Pump returns false if the dialog never appears, so Start fails at once instead of
            // testing a half-started window.
            Assert.True(Ui.Pump(() => ui.Saw("EvaluationsDlg")));
            return form;
        }

        [Fact]
        public void HelpMenuShowsProductLicenceAndTrialStateAndHowToUseShowsTheReviewForm()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = Start(ui);
                Ui.Click(form, "aboutMenuItem");
                // The licence form's fields are joined with '|', so the checks include the bars to
                // match whole fields.
                string licence = ui.Seen.Last();
                Assert.StartsWith("LicenseForm:", licence);
                Assert.Contains("|Galnoro Ost To Pst Converter|", licence);
                Assert.Contains("|#3880|", licence);
                Ui.Click(form, "howToUseMenuItem");
                Assert.StartsWith("ReviewForm:Galnoro Ost To Pst Converter|", ui.Seen.Last());
                Assert.Contains("#3880", ui.Seen.Last());
                form.Dispose();
            }
        }

        [Fact]
        public void ActivationIsRefusedWithOrWithoutAKeyAndTheProgramStaysTrial()
        {
            // Read by the callback each time the activation dialog opens; null means cancel
            // without typing, which is what happens to the dialog opened from the evaluation
            // dialog.
            string key = null;
            Func<Form, bool> activate = f =>
            {
                // An empty key still types both fields and gives the missing-key message; a
                // non-empty key gets as far as the licence server.
                if (key != null)
                {
                    Ui.Set(Ui.Get(f, "txtEmail"), "Text", "user@example.com");
                    Ui.Set(Ui.Get(f, "txtKey"), "Text", key);
                    Ui.Press(f, "Activate");
                }
                // Cancel is pressed in every case, so the dialog closes even when activation
                // fails.
                return Ui.Press(f, "Cancel");
            };
            // At the start the evaluation dialog's Activate opens the activation dialog (cancelled).
            using (Ui ui = new Ui(f => f is ActivateSoftware ? activate(f) : f is EvaluationsDlg ? Ui.Press(f, "Activate") & Ui.Press(f, "Close") : Ui.Press(f, "OK")))
            {
                CymeFen form = Start(ui);
                Assert.True(Ui.Pump(() => ui.Saw("ActivateSoftware")));
                // Exactly these two forms, in this order, were seen during start-up.
                Assert.Equal(new[] { "EvaluationsDlg", "ActivateSoftware" }, ui.Seen.Select(s => s.Split(':')[0]));
                key = "";
                Ui.Click(form, "ActivateButton");
                Assert.StartsWith("MessageBoxForm:Enter the license e-mail and the license key.", ui.Seen.Last());
                key = "ABCD-1234-EFGH-5678";
                Ui.Click(form, "ActivateButton");
                Assert.StartsWith("MessageBoxForm:Activation failed: the license server could not be reached.", ui.Seen.Last());
                // After the failed attempt, LicenseStatus still holds its start-up value.
                Assert.Equal("#3880", Ui.Get(form, "LicenseStatus"));
                // Under this key only a value named "pd" may exist, so the failed activations
                // stored nothing there.
                using (RegistryKey stored = Registry.CurrentUser.OpenSubKey("#1244"))
                    Assert.Equal(new[] { "pd" }, stored.GetValueNames());
                form.Dispose();
            }
        }
        [Fact]
        public void BuyAndViewOpenTheProductsAddresses()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = Start(ui);
                // The buy and help addresses are read straight from the form's Product object
                // before the clicks are tried.
                Product product = (Product)Ui.Get(form, "Product");
                Assert.Equal("https://www.vendor.example/buy-now/galnoro-ost-pst-converter.php", product.pd_buyurl);
                Assert.Equal("https://www.vendor.example/help/galnoro-ost-pst-converter/", product.pd_helpurl);
                // Mono has no handler for an address here, so Process.Start fails on the address itself.
                foreach (string item in new[] { "BuyButton", "helpMenuItem" })
                    Assert.Throws<System.ComponentModel.Win32Exception>(() => Ui.Click(form, item));
                form.Dispose();
            }
        }
    }
}
