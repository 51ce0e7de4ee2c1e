using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PROG_RELAYS_v106.Tests
{
    /// <summary>
    /// Form1 as the program starts it, on the test's thread. A WinForms timer answers the
    /// dialogs that Mono shows as forms: a file dialog gets File, a message box is read into
    /// Boxes and closed. The card stand-in runs only where a test starts it.
    /// </summary>
    sealed class Ui : IDisposable
    {
        public readonly Form1 Form;
        public readonly List<string> Boxes = new List<string>();
        public readonly List<string> Card = new List<string>();
        public string File;
        readonly System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        Process card;

        public Ui()
        {
            // Controls touched from the port's thread throw, as on Windows under a debugger.
            Control.CheckForIllegalCrossThreadCalls = true;
            timer.Tick += Answer;
            timer.Start();
            Form = new Form1();
            Form.Show();
            Application.DoEvents();
        }

        void Answer(object sender, EventArgs e)
        {
            foreach (Form open in Application.OpenForms.Cast<Form>().ToArray())
            {
                FieldInfo text = open.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance);
                if (text != null)
                {
                    Boxes.Add((string)text.GetValue(open));
                    open.Close();
                }
                ComboBox name = Controls(open).OfType<ComboBox>().FirstOrDefault(c => c.Text == " ");
                if (name != null && File != null)
                {
                    name.Text = File;
                    Controls(open).OfType<Button>().First(b => b.Text == "Open").PerformClick();
                }
            }
        }

        static IEnumerable<Control> Controls(Control parent)
        {
            return parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Controls(c)));
        }

        public static void WaitFor(Func<bool> done)
        {
            for (DateTime end = DateTime.Now.AddSeconds(5); !done() && DateTime.Now < end; Thread.Sleep(10))
            {
                Application.DoEvents();
            }
            Assert.True(done());
        }

        public bool PortOpen
        {
            get
            {
                object port = typeof(Form1).GetField("MySerialPort", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
                return (bool)port.GetType().GetProperty("IsOpen").GetValue(port);
            }
        }

        /// <summary>Starts the card stand-in, types its path into PORT and clicks OTWÓRZ.</summary>
        public void OpenCard()
        {
            string path = Path.Combine(Path.GetTempPath(), "ttyCARD" + Guid.NewGuid().ToString("N"));
            card = Process.Start(new ProcessStartInfo("python3", "card.py " + path)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
            });
            card.OutputDataReceived += (s, e) => { if (e.Data != null) lock (Card) Card.Add(e.Data); };
            card.BeginOutputReadLine();
            WaitFor(() => { lock (Card) return Card.Contains(path); });
            Form.ComboBox1.Text = path;
            Form.Button4.PerformClick();
            WaitFor(() => Form.Label4.Text == "Załaduj plik");
        }

        /// <summary>Writes the lines to a .txt file and loads it with ZAŁADUJ.</summary>
        public void Load(params string[] lines)
        {
            File = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".txt");
            System.IO.File.WriteAllLines(File, lines);
            Form.Button3.PerformClick();
            System.IO.File.Delete(File);
        }

        public void Dispose()
        {
            timer.Dispose();
            Form.Dispose();
            if (card != null)
            {
                card.Kill();
                card.WaitForExit();
            }
        }
    }
}
