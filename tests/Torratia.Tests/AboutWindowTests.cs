/*
 * Checks that the window opened by the ribbon's About command shows the add-in's version with a
 * leading "v". Only the texts of the window's direct child controls are joined and searched. The
 * window is closed in finally, so a failed assert does not leave it open for later tests.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Torratia.Tests
{
    /// <summary>
    /// The about window, opened from the ribbon.
    /// </summary>
    [Collection("AddIn")]
    public class AboutWindowTests
    {
        private readonly AddInFixture fixture;

        public AboutWindowTests(AddInFixture fixture)
        {
            this.fixture = fixture;
        }

        [Fact]
        public void TheAboutWindowShowsTheAddInsVersion()
        {
            fixture.Ribbon.btn_About_Click(null);
            // Single with the Visible filter fails the test if the click left no visible
            // AboutWindow open, or more than one.
            AboutWindow window = System.Windows.Forms.Application.OpenForms.OfType<AboutWindow>().Single(form => form.Visible);
            try
            {
                Assert.Contains("v" + ThisAddIn.GetPluginVersion(), string.Join("\n", window.Controls.Cast<Control>().Select(control => control.Text)));
            }
            finally
            {
                window.Close();
            }
        }
    }
}
