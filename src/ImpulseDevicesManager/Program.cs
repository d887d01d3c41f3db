/*
 * Starts the Windows Forms application: it enables visual styles, keeps GDI text rendering as the
 * default, then runs Form1 on an STA thread until it closes.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ImpulseDevicesManager
{
    static class Program
    {
        [DllImport("user32.dll")]
        private static extern bool SetProcessDPIAware();

        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
