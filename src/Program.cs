/*
 * Runs the application with the launcher form as its main window on an STA thread.
 */
using System;
using System.Windows.Forms;

namespace Agraph
{
    static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.Run(new AgraphEntryPoint());
        }
    }
}
