/*
 * Runs the main window once per process name, deleting any earlier error.log first; an exception
 * escaping the message loop is shown in a dialog and passed to ACFileIO.WriteException.
 */
using System;
using System.Windows.Forms;

namespace AssistCollector
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            // The count includes this process, so more than one means another instance with the
            // same process name is running and this one exits.
            if (System.Diagnostics.Process.GetProcessesByName(System.Diagnostics.Process.GetCurrentProcess().ProcessName).Length > 1)
                return;
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            try
            {
                // The relative path resolves against the current working directory.
                if (System.IO.File.Exists("error.log"))
                {
                    System.IO.File.Delete("error.log");
                }
                WndMain wnd = new WndMain();
                Application.Run(wnd);
                wnd.Dispose();
            }
            catch (Exception ex)
            {
                const String msg1 = "アプリケーション例外";
                MessageBox.Show(ex.Message, msg1);
                ACFileIO.WriteException(ex, msg1);
            }
        }
    }
}
