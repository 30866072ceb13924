/*
 * Sets up visual styles and GDI text rendering before any window exists, then runs Form1's message
 * loop until that form closes.
 */
using System;
using System.Windows.Forms;

namespace ns_zdx32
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
            Application.SetCompatibleTextRenderingDefault(false);
            Application.Run(new Form1());
        }
    }
}
