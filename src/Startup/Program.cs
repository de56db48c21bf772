/*
 * Enables visual styles and runs the CymeFen form as the main window until it closes.
 */
using System;
using System.Windows.Forms;
namespace Startup
{
    internal static class Program
    {
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new CymeFen.CymeFen());
        }
    }
}
