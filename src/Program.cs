/*
 * Runs the Windows Forms message loop with a new ElevForm as its main window.
 */
using System;
using System.Windows.Forms;

namespace Elev
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new ElevForm());
        }
    }
}
