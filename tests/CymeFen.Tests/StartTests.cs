/*
 * Tests starting the main window and closing it. The first test checks the state after start-up.
 * The second answers every message box with one captured word, changed from "No" to "Yes", to show
 * the close confirmation first keeps the window and then lets it close.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace CymeFen.Tests
{
    [Collection("ui")]
    public class StartTests
    {
        [Fact]
        public void StartRunsTheLicenceCheckAsTrialAndShowsTheEvaluationDialog()
        {
            using (Ui ui = new Ui())
            {
                CymeFen form = new CymeFen();
                form.Show();
                Assert.True(Ui.Pump(() => ui.Saw("EvaluationsDlg")));
                Assert.Equal("#3880", Ui.Get(form, "LicenseStatus"));
                Assert.EndsWith("#40140", form.Text);
                Assert.True(((ToolStripButton)Ui.Get(form, "BuyButton")).Enabled);
                Assert.True(((ToolStripButton)Ui.Get(form, "ActivateButton")).Enabled);
                // The form must hold exactly seven navigation bands.
                Assert.Equal(7, Ui.All(form).OfType<Guifreaks.NavigationBar.NaviBand>().Count());
                form.Dispose();
            }
        }

        [Fact]
        public void ClosingExitOrCloseAsksAndNoKeepsTheWindowOpen()
        {
            string answer = "No";
            // answer is captured, so changing it later changes the button pressed on later message
            // boxes.
            using (Ui ui = new Ui(f => f is EvaluationsDlg ? Ui.Press(f, "Close") : Ui.Press(f, answer)))
            {
                CymeFen form = new CymeFen();
                form.Show();
                Ui.Pump(() => ui.Saw("EvaluationsDlg"));
                // Close asks for confirmation; with No the form stays undisposed and visible.
                form.Close();
                Assert.StartsWith("MessageBoxForm:#39964", ui.Seen.Last());
                Assert.False(form.IsDisposed);
                Assert.True(form.Visible);
                foreach (string item in new[] { "exitMenuItem", "exitButton" })
                {
                    int seen = ui.Seen.Count;
                    Ui.Click(form, item);
                    // Each click adds exactly one form, the confirmation, to Seen.
                    Assert.Equal(seen + 1, ui.Seen.Count);
                    Assert.StartsWith("MessageBoxForm:#39964", ui.Seen.Last());
                    Assert.True(form.Visible);
                }
                answer = "Yes";
                form.Close();
                // Either disposed or hidden counts as closed, with up to 5000 ms allowed.
                Assert.True(Ui.Pump(() => form.IsDisposed || !form.Visible, 5000));
            }
        }
    }
}
