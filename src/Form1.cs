/*
 * Windows Forms window that loads a relay sequence from a text file, checks it, and sends it to a
 * card over a serial port. The operator first picks a port and presses the open button, which
 * opens it at 9600 baud, 8 data bits, no parity, one stop bit, and sends the query byte 0x11; the
 * receive handler enables file loading only when the card answers 0x99. Loading fills the shared
 * fields LineValue, NumLines, Timer_Interval and Timer_divider from the interval line, the SINGLE
 * or LOOP line and the binary pattern lines, and only a file that passes every check enables the
 * program button. That button packs the same fields into one framed, checksummed message. The
 * card's 0x88 or 0x77 reply is then shown as success or failure.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.IO.Ports;
using System.IO;
using System.Globalization;
using System.Runtime.CompilerServices;
using Microsoft.VisualBasic;


namespace PROG_RELAYS_v106
{
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class Form1 : System.Windows.Forms.Form
    {         

        /// <summary>
        /// The only port that is opened, read and written here; Button4_Click applies its settings
        /// each time the open button is pressed.
        /// </summary>
        SerialPort MySerialPort = new SerialPort(); //Create SerialPort

        /// <summary>
        /// Holds the chunk most recently read by RS232_data_received; only its first byte is ever
        /// examined.
        /// </summary>
        byte[] comBuffer;           //Read buffer
        byte[] OutBuffer;           //Write buffer
        /// <summary>
        /// Indexed by file line number in Button2_Click, so it is as long as NumLines and its first
        /// two slots are never filled from the file.
        /// </summary>
        byte[] TempBuffer;          //Temporary write buffer
        /// <summary>
        /// One-byte query sent after the port opens; the card is expected to answer it with 0x99.
        /// </summary>
        byte[] QuestionBuffer;      
        /// <summary>
        /// Raw lines of the loaded file: index 0 is the interval in milliseconds, index 1 the mode
        /// word, and each index from 2 on is a pattern.
        /// </summary>
        string[] LineValue;         //Data array
        /// <summary>
        /// Starts as the file's line count and is capped at 62 in Button3_Click, so at most 60
        /// pattern lines are checked and sent.
        /// </summary>
        int NumLines;               //Number of active lines of code
        int Timer_Interval;         //Timer interval time
        /// <summary>
        /// Sent as frame byte 2. Button3_Click picks it from Timer_Interval, starting at 2 for 250
        /// ms and doubling for each listed interval, up to 128 for 60000 ms.
        /// </summary>
        byte Timer_divider;  //Timer division factor

        #region "Form"

            public Form1()
            {
                // Form1_Load fills the port list and locks the loading and programming controls
                // when the window is first shown.
                Load += Form1_Load;
                InitializeComponent();
            }

            //Dispose
            [System.Diagnostics.DebuggerNonUserCode()]
            protected override void Dispose(bool disposing)
            {
                try
                {
                    if (disposing && components != null)
                    {
                        components.Dispose(); //Release resources
                    }
                }
                finally
                {
                    // Running base.Dispose in finally releases the form even if disposing the
                    // component container throws.
                    base.Dispose(disposing);
                }
            }
            private System.ComponentModel.IContainer components;

            //Required by the Windows Form Designer
            [System.Diagnostics.DebuggerStepThrough()]
            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();

                GroupBox1 = new GroupBox();
                Button3 = new Button();

                GroupBox2 = new GroupBox();
                Label4 = new Label();

                GroupBox3 = new GroupBox();
                Label7 = new Label();
                Label6 = new Label();
                Label5 = new Label();
                Label3 = new Label();
                Label2 = new Label();
                Label1 = new Label();

                Button1 = new Button();

                Button2 = new Button();

                StatusStrip1 = new StatusStrip();

                ToolStripStatusLabel3 = new ToolStripStatusLabel();

                OpenFileDialog1 = new OpenFileDialog();
                SerialPort1 = new SerialPort(this.components);

                ProgressBar1 = new ProgressBar();
                GroupBox4 = new GroupBox();
                Label9 = new Label();
                Label8 = new Label();

                Button4 = new Button();

                GroupBox5 = new GroupBox();
                ComboBox1 = new ComboBox();

                GroupBox1.SuspendLayout();
                GroupBox2.SuspendLayout();
                GroupBox3.SuspendLayout();
                StatusStrip1.SuspendLayout();
                GroupBox4.SuspendLayout();
                GroupBox5.SuspendLayout();

                this.SuspendLayout();

                //
                //GroupBox1
                //
                GroupBox1.Controls.Add(Button3);
                GroupBox1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                GroupBox1.Location = new System.Drawing.Point(12, 97);
                GroupBox1.Name = "GroupBox1";
                GroupBox1.Size = new System.Drawing.Size(177, 65);
                GroupBox1.TabIndex = 0;
                GroupBox1.TabStop = false;
                GroupBox1.Text = "PLIK";

                //
                //Button3
                //
                Button3.Location = new System.Drawing.Point(39, 20);
                Button3.Name = "Button3";
                Button3.Size = new System.Drawing.Size(98, 28);
                Button3.TabIndex = 0;
                Button3.Text = "ZAŁADUJ";
                Button3.UseVisualStyleBackColor = true;

                //
                //GroupBox2
                //
                GroupBox2.Controls.Add(Label4);
                GroupBox2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                GroupBox2.Location = new System.Drawing.Point(206, 97);
                GroupBox2.Name = "GroupBox2";
                GroupBox2.Size = new System.Drawing.Size(354, 65);
                GroupBox2.TabIndex = 1;
                GroupBox2.TabStop = false;
                GroupBox2.Text = "STATUS";

                //
                //Label4
                //
                Label4.AutoSize = true;
                Label4.Font = new System.Drawing.Font("Microsoft Sans Serif", 10.0F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                Label4.Location = new System.Drawing.Point(17, 27);
                Label4.Name = "Label4";
                Label4.Size = new System.Drawing.Size(92, 17);
                Label4.TabIndex = 0;
                Label4.Text = "Otwórz port";

                //
                //GroupBox3
                //
                GroupBox3.Controls.Add(Label7);
                GroupBox3.Controls.Add(Label6);
                GroupBox3.Controls.Add(Label5);
                GroupBox3.Controls.Add(Label3);
                GroupBox3.Controls.Add(Label2);
                GroupBox3.Controls.Add(Label1);
                GroupBox3.Cursor = System.Windows.Forms.Cursors.Default;
                GroupBox3.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                GroupBox3.Location = new System.Drawing.Point(13, 168);
                GroupBox3.Name = "GroupBox3";
                GroupBox3.Size = new System.Drawing.Size(547, 68);
                GroupBox3.TabIndex = 2;
                GroupBox3.TabStop = false;
                GroupBox3.Text = "INFORMACJA O PROGRAMIE";

                //
                //Label7
                //
                Label7.AutoSize = true;
                Label7.Location = new System.Drawing.Point(399, 33);
                Label7.Name = "Label7";
                Label7.Size = new System.Drawing.Size(77, 15);
                Label7.TabIndex = 5;
                Label7.Text = "DŁUGOŚĆ:";

                //
                //Label6
                //
                Label6.AutoSize = true;
                Label6.Location = new System.Drawing.Point(244, 33);
                Label6.Name = "Label6";
                Label6.Size = new System.Drawing.Size(45, 15);
                Label6.TabIndex = 4;
                Label6.Text = "CZAS:";

                //
                //Label5
                //
                Label5.AutoSize = true;
                Label5.Location = new System.Drawing.Point(35, 33);
                Label5.Name = "Label5";
                Label5.Size = new System.Drawing.Size(93, 15);
                Label5.TabIndex = 3;
                Label5.Text = "SEKWENCJA:";

                //
                //Label3
                //
                Label3.AutoSize = true;
                Label3.Location = new System.Drawing.Point(482, 33);
                Label3.Name = "Label3";
                Label3.Size = new System.Drawing.Size(22, 15);
                Label3.TabIndex = 2;
                Label3.Text = "---";

                //
                //Label2
                //
                Label2.AutoSize = true;
                Label2.Location = new System.Drawing.Point(295, 33);
                Label2.Name = "Label2";
                Label2.Size = new System.Drawing.Size(22, 15);
                Label2.TabIndex = 1;
                Label2.Text = "---";

                //
                //Label1
                //
                Label1.AutoSize = true;
                Label1.Location = new System.Drawing.Point(134, 33);
                Label1.Name = "Label1";
                Label1.Size = new System.Drawing.Size(22, 15);
                Label1.TabIndex = 0;
                Label1.Text = "---";

                //
                //Button1
                //
                Button1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                Button1.Location = new System.Drawing.Point(454, 35);
                Button1.Name = "Button1";
                Button1.Size = new System.Drawing.Size(94, 35);
                Button1.TabIndex = 3;
                Button1.Text = "ZAMKNIJ";
                Button1.UseVisualStyleBackColor = true;

                //
                //Button2
                //
                Button2.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                Button2.Location = new System.Drawing.Point(65, 27);
                Button2.Name = "Button2";
                Button2.Size = new System.Drawing.Size(125, 41);
                Button2.TabIndex = 4;
                Button2.Text = "PROGRAMUJ";
                Button2.UseVisualStyleBackColor = true;

                //
                //StatusStrip1
                //
                StatusStrip1.Items.AddRange(new ToolStripItem[] { ToolStripStatusLabel3 });
                StatusStrip1.Location = new System.Drawing.Point(0, 340);
                StatusStrip1.Name = "StatusStrip1";
                StatusStrip1.Size = new System.Drawing.Size(564, 22);
                StatusStrip1.TabIndex = 5;
                StatusStrip1.Text = "StatusStrip1";

                //
                //ToolStripStatusLabel3
                //
                ToolStripStatusLabel3.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Bold);
                ToolStripStatusLabel3.ForeColor = System.Drawing.SystemColors.ActiveCaption;
                ToolStripStatusLabel3.Name = "ToolStripStatusLabel3";
                ToolStripStatusLabel3.Size = new System.Drawing.Size(33, 17);
                ToolStripStatusLabel3.Text = "INFO";

                //
                //OpenFileDialog1
                //
                OpenFileDialog1.FileName = "OpenFileDialog1";

                //
                //ProgressBar1
                //
                ProgressBar1.Location = new System.Drawing.Point(284, 36);
                ProgressBar1.Name = "ProgressBar1";
                ProgressBar1.Size = new System.Drawing.Size(160, 23);
                ProgressBar1.TabIndex = 9;

                //
                //GroupBox4
                //
                GroupBox4.Controls.Add(Label9);
                GroupBox4.Controls.Add(Label8);
                GroupBox4.Controls.Add(Button2);
                GroupBox4.Controls.Add(ProgressBar1);
                GroupBox4.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                GroupBox4.Location = new System.Drawing.Point(13, 242);
                GroupBox4.Name = "GroupBox4";
                GroupBox4.Size = new System.Drawing.Size(547, 84);
                GroupBox4.TabIndex = 10;
                GroupBox4.TabStop = false;
                GroupBox4.Text = "PROGRAMOWANIE";

                //
                //Label9
                //
                Label9.AutoSize = true;
                Label9.Location = new System.Drawing.Point(450, 40);
                Label9.Name = "Label9";
                Label9.Size = new System.Drawing.Size(43, 15);
                Label9.TabIndex = 11;
                Label9.Text = "100%";

                //
                //Label8
                //
                Label8.AutoSize = true;
                Label8.Location = new System.Drawing.Point(251, 40);
                Label8.Name = "Label8";
                Label8.Size = new System.Drawing.Size(27, 15);
                Label8.TabIndex = 10;
                Label8.Text = "0%";

                //
                //Button4
                //
                Button4.Location = new System.Drawing.Point(180, 28);
                Button4.Name = "Button4";
                Button4.Size = new System.Drawing.Size(98, 30);
                Button4.TabIndex = 11;
                Button4.Text = "OTWÓRZ";
                Button4.UseVisualStyleBackColor = true;

                //
                //GroupBox5
                //
                GroupBox5.Controls.Add(ComboBox1);
                GroupBox5.Controls.Add(Button4);
                GroupBox5.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                GroupBox5.Location = new System.Drawing.Point(13, 12);
                GroupBox5.Name = "GroupBox5";
                GroupBox5.Size = new System.Drawing.Size(317, 79);
                GroupBox5.TabIndex = 11;
                GroupBox5.TabStop = false;
                GroupBox5.Text = "PORT";

                //
                //ComboBox1
                //
                ComboBox1.FormattingEnabled = true;
                ComboBox1.Location = new System.Drawing.Point(46, 33);
                ComboBox1.Name = "ComboBox1";
                ComboBox1.Size = new System.Drawing.Size(90, 23);
                ComboBox1.TabIndex = 12;

                //
                //Form1
                //
                this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.ClientSize = new System.Drawing.Size(564, 362);
                this.Controls.Add(GroupBox5);
                this.Controls.Add(GroupBox4);
                this.Controls.Add(StatusStrip1);
                this.Controls.Add(Button1);
                this.Controls.Add(GroupBox3);
                this.Controls.Add(GroupBox2);
                this.Controls.Add(GroupBox1);
                this.Cursor = System.Windows.Forms.Cursors.Default;
                this.MaximumSize = new System.Drawing.Size(580, 400);
                this.MinimumSize = new System.Drawing.Size(580, 400);
                this.Name = "Form1";
                this.StartPosition = FormStartPosition.CenterScreen;
                this.Text = "PROGRAMOWANA KARTA PRZEKAŹNIKÓW v1.06 ";


                GroupBox1.ResumeLayout(false);
                GroupBox2.ResumeLayout(false);
                GroupBox2.PerformLayout();
                GroupBox3.ResumeLayout(false);
                GroupBox3.PerformLayout();
                StatusStrip1.ResumeLayout(false);
                StatusStrip1.PerformLayout();
                GroupBox4.ResumeLayout(false);
                GroupBox4.PerformLayout();
                GroupBox5.ResumeLayout(false);

                this.ResumeLayout(false);
                this.PerformLayout();
            }

            /// <summary>
            /// The plain control properties only store the control; the synchronized setter locks
            /// the form while assigning.
            /// </summary>
            internal virtual GroupBox GroupBox1 {
                get { return _GroupBox1; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _GroupBox1 = value; }
            }
            private GroupBox _GroupBox1;

            internal virtual GroupBox GroupBox2 {
                get { return _GroupBox2; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _GroupBox2 = value; }
            }
            private GroupBox _GroupBox2;

            internal virtual GroupBox GroupBox3 {
                get { return _GroupBox3; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _GroupBox3 = value; }
            }
            private GroupBox _GroupBox3;

            /// <summary>
            /// The setter moves Button1_Click from the old control to the new one, so the
            /// assignment in InitializeComponent is what wires the click.
            /// </summary>
            internal virtual Button Button1 {
                get { return _Button1; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set {
                    EventHandler eventHandler = Button1_Click;
                    if (_Button1 != null) {
                        _Button1.Click -= eventHandler;
                    }
                    _Button1 = value;
                    if (_Button1 != null) {
                        _Button1.Click += eventHandler;
                    }
                }
            }
            private Button _Button1;

            /// <summary>
            /// Wires Button2_Click the same way, the handler that builds and sends the frame.
            /// </summary>
            internal virtual Button Button2 {
                get { return _Button2; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set {
                    EventHandler eventHandler = Button2_Click;
                    if (_Button2 != null) {
                        _Button2.Click -= eventHandler;
                    }
                    _Button2 = value;
                    if (_Button2 != null) {
                        _Button2.Click += eventHandler;
                    }
                }
            }
            private Button _Button2;

            /// <summary>
            /// Wires Button3_Click the same way, the handler that loads and checks the file.
            /// </summary>
            internal virtual Button Button3 {
                get { return _Button3; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set {
                    EventHandler eventHandler = Button3_Click;
                    if (_Button3 != null) {
                        _Button3.Click -= eventHandler;
                    }
                    _Button3 = value;
                    if (_Button3 != null) {
                        _Button3.Click += eventHandler;
                    }
                }
            }
            private Button _Button3;

            internal virtual StatusStrip StatusStrip1 {
                get { return _StatusStrip1; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _StatusStrip1 = value; }
            }
            private StatusStrip _StatusStrip1;

            internal virtual OpenFileDialog OpenFileDialog1 {
                get { return _OpenFileDialog1; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _OpenFileDialog1 = value; }
            }
            private OpenFileDialog _OpenFileDialog1;

            internal virtual Label Label3 {
                get { return _Label3; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label3 = value; }
            }
            private Label _Label3;

            internal virtual Label Label2 {
                get { return _Label2; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label2 = value; }
            }
            private Label _Label2;

            internal virtual Label Label1 {
                get { return _Label1; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label1 = value; }
            }
            private Label _Label1;

            internal virtual Label Label4 {
                get { return _Label4; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label4 = value; }
            }
            private Label _Label4;

            /// <summary>
            /// Assigning SerialPort1 hooks RS232_data_received to its DataReceived event; the
            /// handler itself always reads from MySerialPort.
            /// </summary>
            internal virtual SerialPort SerialPort1 {
                get { return _SerialPort1; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set {
                    SerialDataReceivedEventHandler eventHandler = RS232_data_received;
                    if (_SerialPort1 != null) {
                        _SerialPort1.DataReceived -= eventHandler;
                    }
                    _SerialPort1 = value;
                    if (_SerialPort1 != null) {
                        _SerialPort1.DataReceived += eventHandler;
                    }
                }
            }
            private SerialPort _SerialPort1;

            internal virtual Label Label7 {
                get { return _Label7; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label7 = value; }
            }
            private Label _Label7;

            internal virtual Label Label6 {
                get { return _Label6; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label6 = value; }
            }
            private Label _Label6;

            internal virtual Label Label5 {
                get { return _Label5; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label5 = value; }
            }
            private Label _Label5;

            /// <summary>
            /// Wires ToolStripStatusLabel3_Click the same way, so clicking the status label runs
            /// it.
            /// </summary>
            internal virtual ToolStripStatusLabel ToolStripStatusLabel3 {
                get { return _ToolStripStatusLabel3; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set {
                    EventHandler eventHandler = ToolStripStatusLabel3_Click;
                    if (_ToolStripStatusLabel3 != null) {
                        _ToolStripStatusLabel3.Click -= eventHandler;
                    }
                    _ToolStripStatusLabel3 = value;
                    if (_ToolStripStatusLabel3 != null) {
                        _ToolStripStatusLabel3.Click += eventHandler;
                    }
                }
            }
            private ToolStripStatusLabel _ToolStripStatusLabel3;

            internal virtual ProgressBar ProgressBar1 {
                get { return _ProgressBar1; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _ProgressBar1 = value; }
            }
            private ProgressBar _ProgressBar1;

            internal virtual GroupBox GroupBox4 {
                get { return _GroupBox4; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _GroupBox4 = value; }
            }
            private GroupBox _GroupBox4;

            internal virtual Label Label9 {
                get { return _Label9; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label9 = value; }
            }
            private Label _Label9;

            internal virtual Label Label8 {
                get { return _Label8; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label8 = value; }
            }
            private Label _Label8;

            /// <summary>
            /// Wires Button4_Click the same way, the handler that opens the port and sends the
            /// query.
            /// </summary>
            internal virtual Button Button4 {
                get { return _Button4; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set {
                    EventHandler eventHandler = Button4_Click;
                    if (_Button4 != null) {
                        _Button4.Click -= eventHandler;
                    }
                    _Button4 = value;
                    if (_Button4 != null) {
                        _Button4.Click += eventHandler;
                    }
                }
            }
            private Button _Button4;

            internal virtual GroupBox GroupBox5 {
                get { return _GroupBox5; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _GroupBox5 = value; }
            }
            private GroupBox _GroupBox5;

            internal virtual ComboBox ComboBox1 {
                get { return _ComboBox1; }
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _ComboBox1 = value; }
            }
            private ComboBox _ComboBox1;
        #endregion


        #region "Buttons"

            /// <summary>
            /// The port is closed first, if it is open, and the window is closed after that.
            /// </summary>
            private void Button1_Click(object sender, EventArgs e)
            {
                if (MySerialPort.IsOpen == true)
                {
                  MySerialPort.Close();
                }
                this.Close();
            }

            /// <summary>
            /// Reads the chosen file into LineValue, then checks in order the interval, the mode
            /// word and each pattern line. The first failure shows a message and returns, which
            /// leaves Button2 disabled.
            /// </summary>
            private void Button3_Click(object sender, EventArgs e)
            {
                OpenFileDialog1.InitialDirectory = Application.StartupPath;
                OpenFileDialog1.Filter = "txt files (*.txt)|*.txt";
                OpenFileDialog1.FilterIndex = 1;
                OpenFileDialog1.RestoreDirectory = true;
                OpenFileDialog1.Title = "Otwórz plik";
                OpenFileDialog1.FileName = " ";

                if (OpenFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // A chosen file replaces what was loaded, so programming waits for its checks.
                    Button2.Enabled = false;
                    LineValue = File.ReadAllLines(OpenFileDialog1.FileName);
                    NumLines = LineValue.Length;

                    //Testing the TIME value
                    // An empty file, or a number that is not a whole one such as 250.0, is rejected here.
                    if (NumLines > 0 && int.TryParse(LineValue[0], NumberStyles.AllowLeadingSign, null, out _))
                    {
                        // Example: a first line of 1000 selects divider 8 and shows 1 sek; any
                        // other whole number, such as 750, falls into the default branch.
                        Timer_Interval = Convert.ToInt32(LineValue[0], 10);
                        switch (Timer_Interval)
                        {
                            case 250:
                                Timer_divider = 2;
                                break;
                            case 500:
                                Timer_divider = 4;
                                break;
                            case 1000:
                                Timer_divider = 8;
                                break;
                            case 5000:
                                Timer_divider = 16;
                                break;
                            case 10000:
                                Timer_divider = 32;
                                break;
                            case 30000:
                                Timer_divider = 64;
                                break;
                            case 60000:
                                Timer_divider = 128;
                                break;
                            default: //Invalid value, loading stops
                                Label4.Text = "Błąd - plik nie został odczytany poprawnie";
                                MessageBox.Show("Zła wartość stałej CZAS", "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                                return;
                        }
                        // Dividing by 1000d keeps the fraction, so 250 shows 0.25 sek, written
                        // with the current culture's decimal separator.
                        Label2.Text = (Timer_Interval / 1000d).ToString() + " sek";
                    }
                    else
                    {
                        Label4.Text = "Błąd - plik nie został odczytany poprawnie";
                        ErrorMessage("Zła wartość stałej CZAS.");
                        return;
                    }


                    //Testing the SEQUENCE
                    if (NumLines > 1 && (LineValue[1] == "SINGLE" | LineValue[1] == "LOOP"))
                    {
                        // Reached only for exactly SINGLE or LOOP; the comparison is
                        // case-sensitive and does not trim, so a trailing space fails.
                        Label1.Text = LineValue[1];
                    }
                    else
                    {
                        Label4.Text = "Błąd - plik nie został odczytany poprawnie";
                        ErrorMessage("Zła wartość stałej SEKWENCJA");
                        return;
                    }

                    if (NumLines > 62)
                    {
                        // Lines past index 61 are neither checked nor sent, which keeps the
                        // pattern count byte at 60 or below.
                        NumLines = 62;  // Maximum number of lines of code
                    }

                    //Testing the program
                    for (int j = 2; j <= NumLines - 1; j++)
                    {
                        // Lines from index 2 up to the capped NumLines are pattern lines. Each must be
                        // a binary number of at most eight significant bits. The first bad line
                        // stops loading, and its number is reported 1-based.
                        if (Information.IsNumeric(LineValue[j]) == false || LineValue[j].TrimStart('+').Trim('0', '1') != "" || LineValue[j].TrimStart('+', '0').Length > 8)
                        {
                            // Leading zeros do not count toward the eight bits: 0000000011 passes
                            // as 11, 10000000 passes with eight bits, 100000000 fails with nine.
                            Label4.Text = "Błąd - plik nie został odczytany poprawnie";
                            MessageBox.Show("Błąd w programie. Linia nr:" + (j + 1).ToString(), "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }

                    // Example: a 12-line file shows 10; a 100-line file is capped at 62 lines and
                    // shows 60.
                    Label3.Text = (NumLines - 2).ToString();    //Display the number of lines of code
                    Label4.Text = "Plik został odczytany poprawnie";
                    ProgressBar1.Value = 0;                    
                    // Enables the programming group that Form1_Load disabled; it is not disabled
                    // again when a later file fails.
                    GroupBox4.Enabled = true;
                    // Programming is enabled only after all checks pass.
                    Button2.Enabled = true;
                }
                else
                {
                    // Cancelling the dialog leaves the earlier file's fields and Button2's state
                    // as they were, but still shows the error text.
                    Label4.Text = "Błąd - plik nie został odczytany poprawnie";
                }
            }

            /// <summary>
            /// Shows info_string in a modal error box titled with the form's error caption.
            /// </summary>
            private void ErrorMessage(string info_string)
            {
                MessageBox.Show(info_string, "Błąd", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }

            /// <summary>
            /// Only the ports that exist when the window loads are listed. File loading and
            /// programming stay locked until a port opens and the card answers 0x99.
            /// </summary>
            private void Form1_Load(object sender, EventArgs e)
            {
                string[] my_ports = SerialPort.GetPortNames();
                for (int i = 0; i <= my_ports.Length - 1; i++)
                {
                    ComboBox1.Items.Add(my_ports[i]);
                }
                GroupBox4.Enabled = false;
                Button2.Enabled = false;
                Button3.Enabled = false;
            }

            #region "Communication"
                // Data reception
                private void RS232_data_received(object sender, System.IO.Ports.SerialDataReceivedEventArgs e)
                {
                    // The port raises this on its own thread; the controls are touched on the
                    // window's thread.
                    if (this.InvokeRequired)
                    {
                        // BeginInvoke queues the same call on the window's thread and returns at
                        // once, so the port's thread is not held while message boxes are open.
                        this.BeginInvoke(new SerialDataReceivedEventHandler(RS232_data_received), sender, e);
                        return;
                    }
                    // Runs on the window's thread; if an earlier queued call already drained the
                    // input, the count is zero and the call ends.
                    int bytesToRead = MySerialPort.BytesToRead;
                    if (bytesToRead == 0)
                    {
                        return;
                    }
                    comBuffer = new byte[bytesToRead];
                    MySerialPort.Read(comBuffer, 0, bytesToRead);  //Read Data
                    
                    // Bytes after the first in the same chunk are dropped. 0x88 reports that
                    // programming succeeded and 0x77 that it failed.
                    if (comBuffer[0] == 0x88)
                    {
                        MessageBox.Show("Karta została zaprogramowana poprawnie.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Information);
                    }
                    else if (comBuffer[0] == 0x77)
                    {
                        MessageBox.Show("Karta nie została zaprogramowana poprawnie.", "Info", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    // 0x99 is the answer to the 0x11 query from Button4_Click and unlocks the load
                    // button.
                    if (comBuffer[0] == 0x99)
                    {
                        Button3.Enabled = true;
                        Label4.Text = "Załaduj plik";
                    }

                }
            #endregion


            private void ToolStripStatusLabel3_Click(object sender, EventArgs e)
            {
                // Shows Form2 when the status strip label is clicked.
                PROG_RELAYS_v106.My.MyProject.Forms.Form2.Show();
            }

            /// <summary>
            /// Relies on the fields set by a successful Button3_Click, the only code here that
            /// enables this button. The frame is 0x55, the pattern count, the divider, the mode (0
            /// for SINGLE, 1 for LOOP), the pattern bytes, then a checksum.
            /// </summary>
            private void Button2_Click(object sender, EventArgs e)
            {
                int checksum = 0;
                // NumLines is between 2 and 62 after loading, so the count fits in a byte as 0 to
                // 60.
                byte Length = (byte)(NumLines - 2);
                ProgressBar1.Value = 0;

                // Four header bytes, the patterns and one checksum byte: 60 patterns give 65
                // bytes, and no patterns give 5.
                OutBuffer = new byte[Length + 4 + 1];
                // Pattern j lands in slot j, so the copy below starts at offset 2 and takes
                // exactly Length bytes into the frame after the header.
                TempBuffer = new byte[NumLines];

                OutBuffer[0] = 0x55;
                OutBuffer[1] = Length;
                OutBuffer[2] = Timer_divider;

                if (LineValue[1] == "SINGLE")
                {
                    OutBuffer[3] = 0;
                }
                else if (LineValue[1] == "LOOP")
                {
                    OutBuffer[3] = 1;
                }

                for (int j = 2; j <= NumLines - 1; j++)
                {
                    // Each pattern line is read as base 2. Loading has already rejected lines that
                    // are not binary or have more than eight significant bits, so the checked cast
                    // fits.
                    TempBuffer[j] = checked((byte)Convert.ToInt32(LineValue[j], 2));
                }

                Buffer.BlockCopy(TempBuffer, 2, OutBuffer, 4, Length);

                // Adds every byte except the last slot, keeping only the low 8 bits after each
                // addition.
                for (int i = 0; i <= Length + 3; i++)
                {
                    checksum = (checksum + OutBuffer[i]) & 0xff;
                }
                // Two's complement of that sum, so all frame bytes add to 0 modulo 256. Example:
                // 55 02 04 01 01 80 sum to 0xDD, and the checksum is 0x22 + 1 = 0x23.
                checksum = ((checksum ^ 0xff) + 1) & 0xff;
                OutBuffer[OutBuffer.Length - 1] = (byte)checksum;

                // The bar moves one step per byte written and is full once the whole frame has
                // been sent.
                ProgressBar1.Maximum = OutBuffer.Length;

                for (int h = 0; h <= OutBuffer.Length - 1; h++)
                {
                    // One byte per call lets the bar move per byte. The card's verdict comes back
                    // later as 0x88 or 0x77 through RS232_data_received.
                    MySerialPort.Write(OutBuffer, h, 1);
                    ProgressBar1.Value = ProgressBar1.Value + 1;
                }
            }

            /// <summary>
            /// Does nothing when no port name is chosen. Otherwise it configures and opens
            /// MySerialPort, locks the port choice, and sends the 0x11 query.
            /// </summary>
            private void Button4_Click(object sender, EventArgs e)
            { 
                if (ComboBox1.Text != "")
                {
                    MySerialPort.PortName = ComboBox1.Text;
                    MySerialPort.BaudRate = 9600;
                    MySerialPort.DataBits = 8;
                    MySerialPort.Parity = Parity.None;
                    MySerialPort.StopBits = StopBits.One;
                    MySerialPort.Handshake = Handshake.None;
                    // A threshold of 1 raises DataReceived as soon as a single byte arrives, which
                    // suits the one-byte replies.
                    MySerialPort.ReceivedBytesThreshold = 1;
                    MySerialPort.RtsEnable = true;
                    MySerialPort.DtrEnable = true;
                    // Removing the handler before adding it keeps one subscription when the button
                    // is pressed again after a failed open.
                    MySerialPort.DataReceived -= new SerialDataReceivedEventHandler(RS232_data_received);
                    MySerialPort.DataReceived += new SerialDataReceivedEventHandler(RS232_data_received);

                    try
                    {
                        MySerialPort.Open();
                    }
                    catch (Exception ex)
                    {
                        // After a failed open the button and list stay enabled, so another port
                        // can be tried.
                        MessageBox.Show(ex.Message, "Info", MessageBoxButtons.OK, MessageBoxIcon.Warning);
                        MySerialPort.Close();
                        return;
                    }
                    // Locking both keeps the port name and settings unchanged while the port is
                    // open.
                    Button4.Enabled = false;
                    ComboBox1.Enabled = false;

                    QuestionBuffer = new byte[1];
                    QuestionBuffer[0] = 0x11;
                    MySerialPort.Write(QuestionBuffer, 0, 1);

                    // The reply is handled later on the window's thread; until a 0x99 has arrived,
                    // Button3 is still disabled and this text shows, and 0x99 replaces it.
                    if (Button3.Enabled == false)
                    {
                        Label4.Text = "Karta nie jest podłączona!";
                    }
                }
            }

        #endregion
    }
}
