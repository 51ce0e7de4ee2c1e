/*
 * Builds a small fixed INFO window with one bold label holding the program's name and version,
 * centred on screen. The constructor lays it out once through InitializeComponent, and Dispose
 * releases the component container before the base form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.CompilerServices;


namespace PROG_RELAYS_v106
{
    /// <summary>
    /// INFO window, opened from the status strip of the main window: the program's name and version.
    /// </summary>
    [Microsoft.VisualBasic.CompilerServices.DesignerGenerated]
    public class Form2 : System.Windows.Forms.Form
    {

        #region "Form"

            public Form2()
            {
                InitializeComponent();
            }

            //Dispose
            [System.Diagnostics.DebuggerNonUserCode()]
            protected override void Dispose(bool disposing)
            {
                // The finally block makes base.Dispose run even if releasing the container throws,
                // and the disposing check keeps that cleanup out of finalizer calls.
                try
                {
                    if (disposing && components != null)
                    {
                        components.Dispose(); //Release resources
                    }
                }
                finally
                {
                    base.Dispose(disposing);
                }
            }
            private System.ComponentModel.IContainer components;

            //Required by the Windows Form Designer
            [System.Diagnostics.DebuggerStepThrough()]
            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();

                Label1 = new Label();

                this.SuspendLayout();

                //
                //Label1
                //
                Label1.AutoSize = true;
                Label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, (Byte)(238));
                Label1.Location = new System.Drawing.Point(20, 25);
                Label1.Name = "Label1";
                Label1.Size = new System.Drawing.Size(300, 15);
                Label1.TabIndex = 0;
                Label1.Text = "PROGRAMOWANA KARTA PRZEKAŹNIKÓW v1.06";

                //
                //Form2
                //
                this.AutoScaleDimensions = new System.Drawing.SizeF(6.0F, 13.0F);
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.ClientSize = new System.Drawing.Size(340, 65);
                this.Controls.Add(Label1);
                this.Name = "Form2";
                this.StartPosition = FormStartPosition.CenterScreen;
                this.Text = "INFO";

                this.ResumeLayout(false);
                this.PerformLayout();
            }

            internal virtual Label Label1 {
                get { return _Label1; }
                // Synchronized makes each assignment take a lock on the form instance.
                [MethodImpl(MethodImplOptions.Synchronized)]
                set { _Label1 = value; }
            }
            private Label _Label1;
        #endregion
    }
}
