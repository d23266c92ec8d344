using System;
using System.Windows.Forms;

namespace BeltaTix
{
    static class Program
    {
        /// <summary>
        /// Shows the connect window; once it has handed on a connected lens, runs the main window
        /// with that lens and its N record.
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            ConnectWindow connectWindow = new ConnectWindow();
            Application.Run(connectWindow);

            if (connectWindow.CookeLensConnected)
            {
                Application.Run(new MainWindow(connectWindow.cookeLensInstance, connectWindow.LensDataSet));
            }
        }
    }
}
