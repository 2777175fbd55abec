using System;
using AppKit;

namespace App.Shell
{
	public static class MainClass
	{
		public static void Main(string[] args)
		{
			NSApplication.Init();
			NSApplication.SharedApplication.Delegate = new AppDelegate();
			// Ctrl+C quits as the app's own Quit does: the workspace is saved and the engine closed.
			Console.CancelKeyPress += (sender, e) =>
			{
				e.Cancel = true;
				NSApplication.SharedApplication.BeginInvokeOnMainThread(AppDelegate.QuitApplication);
			};
			NSApplication.Main(args);
		}
	}
}
