/*
 * Checks the main window's start state, the INFO window opened from the status strip, and the
 * Zamknij button, all without opening a port. Each test wraps Ui in using and reads
 * Application.OpenForms to see which windows exist.
 */
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace PROG_RELAYS_v106.Tests
{
    public class FormTests
    {
        [Fact]
        public void MainWindowStartsWithLoadingAndProgrammingDisabled()
        {
            using (var ui = new Ui())
            {
                Assert.True(ui.Form.Visible);
                Assert.False(ui.Form.Button3.Enabled);
                Assert.False(ui.Form.Button2.Enabled);
                Assert.False(ui.Form.GroupBox4.Enabled);
                Assert.Equal("Otwórz port", ui.Form.Label4.Text);
            }
        }

        [Fact]
        public void InfoShowsForm2AgainAfterItWasClosed()
        {
            using (var ui = new Ui())
            {
                ui.Form.ToolStripStatusLabel3.PerformClick();
                // Single fails if the click opened no Form2 or more than one.
                Form2 first = Application.OpenForms.OfType<Form2>().Single();
                Assert.True(first.Visible);
                Assert.Equal("INFO", first.Text);
                // Closing must remove the window from OpenForms, so the second click has to build
                // a new instance, which NotSame checks.
                first.Close();
                Assert.Empty(Application.OpenForms.OfType<Form2>());

                ui.Form.ToolStripStatusLabel3.PerformClick();
                Form2 second = Application.OpenForms.OfType<Form2>().Single();
                Assert.NotSame(first, second);
                Assert.True(second.Visible);
                second.Close();
            }
        }

        [Fact]
        public void ZamknijClosesTheWindow()
        {
            using (var ui = new Ui())
            {
                ui.Form.Button1.PerformClick();
                Assert.True(ui.Form.IsDisposed);
                // Being disposed is not enough: the form must also be gone from OpenForms.
                Assert.DoesNotContain(ui.Form, Application.OpenForms.Cast<Form>());
            }
        }
    }
}
