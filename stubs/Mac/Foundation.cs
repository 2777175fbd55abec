// Stand-in for the macOS Foundation framework: the members the app calls. Main-thread work goes
// to the one queue that NSApplication.Main runs; nothing is drawn.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Threading;
using AppKit;
using CoreGraphics;

namespace Foundation
{
	public class NSObject
	{
		public void BeginInvokeOnMainThread(Action action)
		{
			MainLoop.Post(action);
		}

		public void InvokeOnMainThread(Action action)
		{
			MainLoop.Send(action);
		}
	}

	/// <summary>The main thread's queue: NSApplication.Main runs it until Terminate stops it.</summary>
	static class MainLoop
	{
		static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();
		static Thread thread;
		static volatile bool running;

		// Before Main has run, every thread counts as the main thread.
		internal static bool IsMain => thread == null || thread == Thread.CurrentThread;

		internal static void Post(Action action) => queue.Add(action);

		internal static void Send(Action action)
		{
			if (IsMain || !running)
			{
				action();
				return;
			}
			Exception error = null;
			using (var done = new ManualResetEventSlim())
			{
				queue.Add(() =>
				{
					try { action(); }
					catch (Exception ex) { error = ex; }
					finally { done.Set(); }
				});
				done.Wait();
			}
			if (error != null)
				ExceptionDispatchInfo.Throw(error);
		}

		internal static void Run(Action launch)
		{
			thread = Thread.CurrentThread;
			SynchronizationContext.SetSynchronizationContext(new Context());
			running = true;
			launch();
			while (running)
				queue.Take()();
		}

		internal static void Stop()
		{
			running = false;
			queue.Add(() => { });
		}

		sealed class Context : SynchronizationContext
		{
			public override void Post(SendOrPostCallback d, object state) => MainLoop.Post(() => d(state));
			public override void Send(SendOrPostCallback d, object state) => MainLoop.Send(() => d(state));
		}
	}

	public class NSNotification : NSObject
	{
	}

	public class NSThread : NSObject
	{
		public static NSThread Current => new NSThread();

		public static bool IsMain => MainLoop.IsMain;

		public bool IsMainThread => MainLoop.IsMain;
	}

	[AttributeUsage(AttributeTargets.Method)]
	public class ActionAttribute : Attribute
	{
		public ActionAttribute(string selector) { Selector = selector; }

		public string Selector { get; }
	}

	/// <summary>The program's folder stands in for its bundle.</summary>
	public class NSBundle : NSObject
	{
		public static NSBundle MainBundle { get; } = new NSBundle();

		public string BundleIdentifier => Assembly.GetEntryAssembly()?.GetName().Name;

		public string PathForResource(string name, string ofType, string subpath)
		{
			string path = Path.Combine(AppContext.BaseDirectory, subpath ?? string.Empty, name + "." + ofType);
			return File.Exists(path) ? path : null;
		}
	}

	[Flags]
	public enum NSActivityOptions : ulong
	{
		UserInitiated = 1,
		LatencyCritical = 2
	}

	public class NSProcessInfo : NSObject
	{
		public static NSProcessInfo ProcessInfo { get; } = new NSProcessInfo();

		/// <summary>
		/// No activity is registered with the system, unlike Foundation, and EndActivity does
		/// nothing.
		/// </summary>
		public NSObject BeginActivity(NSActivityOptions options, string reason) => new NSObject();

		public void EndActivity(NSObject activity)
		{
		}
	}

	public class NSData : NSObject
	{
		byte[] bytes;

		public static NSData FromArray(byte[] buffer) => new NSData { bytes = (byte[])buffer.Clone() };

		/// <summary>
		/// auxiliaryFile is ignored and the file is written in place, unlike Foundation, which
		/// writes a temporary copy and renames it when true; a failed write throws here instead of
		/// returning false.
		/// </summary>
		public bool Save(string file, bool auxiliaryFile)
		{
			File.WriteAllBytes(file, bytes);
			return true;
		}
	}

	public class NSAttributedString : NSObject
	{
		public NSAttributedString(string str, NSStringAttributes attributes)
		{
		}

		/// <summary>Nothing is measured: text takes no room.</summary>
		public CGSize Size => new CGSize(0, 0);

		public void DrawString(CGRect rect)
		{
		}
	}

	public class NSTimer : NSObject
	{
		Timer timer;
		int pending;

		/// <summary>Each tick is queued to the main thread, one at a time, until Invalidate.</summary>
		public static NSTimer CreateRepeatingScheduledTimer(TimeSpan interval, Action<NSTimer> block)
		{
			var t = new NSTimer();
			t.timer = new Timer(_ =>
			{
				if (Interlocked.Exchange(ref t.pending, 1) == 0)
					t.BeginInvokeOnMainThread(() =>
					{
						t.pending = 0;
						if (t.timer != null)
							block(t);
					});
			}, null, interval, interval);
			return t;
		}

		public void Invalidate()
		{
			timer?.Dispose();
			timer = null;
		}
	}
}
