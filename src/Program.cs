/*
 * Allows one running instance: the owner of the named mutex shows MainForm, and later launches
 * broadcast WM_SHOWME so the running window shows itself.
 */
namespace Week_Scheduler {
	using System;
	using System.Windows.Forms;

	static class Program {

		[STAThread]
		static void Main( string[] args ) {
			System.Threading.Mutex mutex = new System.Threading.Mutex( true, "Week_SchedulerApp" );
			if( mutex.WaitOne( 0, true ) ) {
				Application.EnableVisualStyles();
				Application.SetCompatibleTextRenderingDefault( false );
				Application.Run( new MainForm() );
				// Keeps the mutex alive until the form closes.
				GC.KeepAlive( mutex );
			} else {
				NativeMethods.PostMessage(
					  (IntPtr)NativeMethods.HWND_BROADCAST,
					  NativeMethods.RegisterWindowMessage( "WM_SHOWME" ),
					  IntPtr.Zero,
					  IntPtr.Zero );
			}
		}
	}
}
