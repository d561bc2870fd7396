/*
 * Starts the Windows Forms application on the main window singleton, guarded by a named mutex so a
 * second launch only shows a warning.
 */
using System;
using System.Windows.Forms;
using System.Threading;

namespace CalbeNoConsole
{
	static class Program
	{
		/// <summary>
		/// The main entry point for the application.
		/// </summary>
		[STAThread]
		static void Main()
		{
			bool createdNew;
			Mutex instanceMutex = new Mutex(true, "CalbeNoConsole", out createdNew);
			if (createdNew)
			{
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault(false);
				Application.Run(MainWindow.Instance);
				// Keeps the mutex reachable until Run returns, so collection cannot release it
				// early.
				GC.KeepAlive(instanceMutex);
			}
			else
				MessageBox.Show("Another instance of the application is already running.", Application.ProductName,
					MessageBoxButtons.OK, MessageBoxIcon.Warning);
		}
	}
}
