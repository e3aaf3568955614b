/*
 * Declares user32 calls that get the id of a named window message and post a message to one
 * window, or with HWND_BROADCAST to all top-level windows.
 */
namespace Week_Scheduler {
	using System;
	using System.Runtime.InteropServices;

	// Вызовы user32
	internal static class NativeMethods {
		public const int HWND_BROADCAST = 0xffff;

		[DllImport( "user32", CharSet = CharSet.Auto )]
		public static extern int RegisterWindowMessage( string message );

		[DllImport( "user32" )]
		[return: MarshalAs( UnmanagedType.Bool )]
		public static extern bool PostMessage( IntPtr hwnd, int msg, IntPtr wparam, IntPtr lparam );
	}
}
