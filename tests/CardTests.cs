/*
 * Drives the main window through Ui: opening the port, loading a program file, programming the
 * card and closing. Tests that load or program call OpenCard first, since loading stays locked
 * until a card answers. Each test then checks the enabled state of buttons, the label texts and
 * the strings collected in Boxes. Ui is disposed through using at the end of every test.
 */
using System.Globalization;
using Xunit;

namespace PROG_RELAYS_v106.Tests
{
    public class CardTests
    {
        /// <summary>
        /// A time of 500, the LOOP sequence and three eight-character rows of 0 and 1. The tests
        /// expect this to show as 0.5 sek with a row count of 3.
        /// </summary>
        static readonly string[] GoodFile = { "500", "LOOP", "00000001", "00000010", "11110000" };
        /// <summary>
        /// Label4 must show exactly this text after any rejected file.
        /// </summary>
        const string LoadError = "Błąd - plik nie został odczytany poprawnie";

        [Fact]
        public void OtworzWithTheCardOpensThePortAndUnlocksLoading()
        {
            using (var ui = new Ui())
            {
                ui.OpenCard();
                Assert.True(ui.PortOpen);
                // Once the port is open, its button and the port box lock, Button3 unlocks and no
                // message appears.
                Assert.False(ui.Form.Button4.Enabled);
                Assert.False(ui.Form.ComboBox1.Enabled);
                Assert.True(ui.Form.Button3.Enabled);
                Assert.Empty(ui.Boxes);
            }
        }

        [Fact]
        public void OtworzWithoutAWorkingCard()
        {
            using (var ui = new Ui())
            {
                // An empty PORT box does nothing.
                ui.Form.Button4.PerformClick();
                Assert.Empty(ui.Boxes);
                Assert.True(ui.Form.Button4.Enabled);
                Assert.Equal("Otwórz port", ui.Form.Label4.Text);

                // A path that isn't there gives the warning box, and the port stays closed.
                ui.Form.ComboBox1.Text = "/nonexistent/ttyCARD";
                ui.Form.Button4.PerformClick();
                Assert.Single(ui.Boxes);
                Assert.False(ui.PortOpen);
                Assert.True(ui.Form.Button4.Enabled);

                // A port with no card behind it opens, but loading stays locked.
                ui.Form.ComboBox1.Text = "/dev/null";
                ui.Form.Button4.PerformClick();
                Assert.True(ui.PortOpen);
                Assert.Equal("Karta nie jest podłączona!", ui.Form.Label4.Text);
                Assert.False(ui.Form.Button3.Enabled);
            }
        }

        [Fact]
        public void ZaladujReadsAGoodFile()
        {
            using (var ui = new Ui())
            {
                ui.OpenCard();
                ui.Load(GoodFile);
                Assert.Equal("LOOP", ui.Form.Label1.Text);
                // The expected text is built in the current culture, so a comma-decimal culture
                // still matches 500 shown as 0.5.
                Assert.Equal(0.5.ToString(CultureInfo.CurrentCulture) + " sek", ui.Form.Label2.Text);
                Assert.Equal("3", ui.Form.Label3.Text);
                Assert.Equal("Plik został odczytany poprawnie", ui.Form.Label4.Text);
                Assert.True(ui.Form.Button2.Enabled);
                Assert.Empty(ui.Boxes);
            }
        }

        // Each bad file follows a good one: the rejected file must leave PROGRAMUJ disabled.
        [Theory]
        [InlineData("Zła wartość stałej CZAS.", "abc", "LOOP", "00000001")]
        [InlineData("Zła wartość stałej CZAS", "300", "LOOP", "00000001")]
        [InlineData("Zła wartość stałej SEKWENCJA", "500", "ONCE", "00000001")]
        [InlineData("Błąd w programie. Linia nr:4", "500", "SINGLE", "00000001", "0000001x")]
        [InlineData("Błąd w programie. Linia nr:3", "500", "SINGLE", "00000002")]
        [InlineData("Błąd w programie. Linia nr:4", "500", "SINGLE", "00000001", "111111111")]
        [InlineData("Zła wartość stałej CZAS.")]
        [InlineData("Zła wartość stałej SEKWENCJA", "500")]
        public void ZaladujRejectsABadFileAfterAGoodOne(string box, params string[] file)
        {
            using (var ui = new Ui())
            {
                ui.OpenCard();
                ui.Load(GoodFile);
                ui.Load(file);
                Assert.Equal(new[] { box }, ui.Boxes);
                Assert.Equal(LoadError, ui.Form.Label4.Text);
                Assert.False(ui.Form.Button2.Enabled);
            }
        }

        [Fact]
        public void ProgramujSendsTheFrameAndShowsTheCardsAnswer()
        {
            using (var ui = new Ui())
            {
                ui.OpenCard();
                ui.Load(GoodFile);
                ui.Form.Button2.PerformClick();
                // Both checks poll through Ui.WaitFor instead of asserting right after the click,
                // so the frame and the answer may arrive later. Card is read under a lock on
                // itself.
                Ui.WaitFor(() => { lock (ui.Card) return ui.Card.Contains("55 03 04 01 01 02 F0 B0"); });
                Ui.WaitFor(() => ui.Boxes.Count == 1);
                Assert.Equal("Karta została zaprogramowana poprawnie.", ui.Boxes[0]);
                Assert.Equal(8, ui.Form.ProgressBar1.Maximum);
                Assert.Equal(8, ui.Form.ProgressBar1.Value);
            }
        }

        [Fact]
        public void ZamknijWithThePortOpenClosesThePortAndTheWindow()
        {
            using (var ui = new Ui())
            {
                ui.OpenCard();
                // Zamknij must close the port as well as the window.
                ui.Form.Button1.PerformClick();
                Assert.False(ui.PortOpen);
                Assert.True(ui.Form.IsDisposed);
            }
        }
    }
}
