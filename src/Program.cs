/*
 * Runs Form1 as the main window on an STA thread until it closes.
 */
using System;
using System.Windows.Forms;

namespace PROG_RELAYS_v106
{
    static class Program
    {
        //Start
        [STAThread]
        static void Main()
        {
            Application.Run(new Form1());
        }
    }
}
