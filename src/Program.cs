/*
 * Sets up visual styles and text rendering, then runs FormMain's message loop until that form
 * closes.
 */
using System;
using System.Windows.Forms;

namespace CameraRemotePCSync
{
    static class Program
    {
        /// <summary>
        /// アプリケーションのメイン エントリ ポイントです。
        /// </summary>
        [STAThread]
        static void Main()
        {
            Application.EnableVisualStyles();
            // This must run before any window exists, so it comes before FormMain is constructed.
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new FormMain());
        }
    }
}
