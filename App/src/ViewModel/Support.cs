using System;
using AppKit;
using CoreGraphics;

namespace c
{
	public class TargetAddress
	{
		private readonly string text;

		public TargetAddress(string text)
		{
			this.text = text;
		}

		public string GetText()
		{
			return text;
		}
	}

	public enum DnsLookupMode
	{
		System
	}

	/// <summary>
	/// A colour by hue, saturation, brightness and alpha.
	/// </summary>
	public class HsbaColor
	{
		public float Hue, Saturation, Brightness, Alpha = 1f;

		/// <summary>
		/// The colour of text drawn over images.
		/// </summary>
		public static HsbaColor ImageTextColor()
		{
			return new HsbaColor { Brightness = 0.4f };
		}

		public CGColor ToCGColor()
		{
			return NSColor.FromHsba(Hue, Saturation, Brightness, Alpha).CGColor;
		}
	}
}

namespace C
{
	/// <summary>
	/// The column states of a window's grid.
	/// </summary>
	public class TargetHistoryStore
	{
	}

	/// <summary>
	/// The app's build.
	/// </summary>
	public class AppBuild
	{
		private static readonly AppBuild instance = new AppBuild();

		public static AppBuild Instance()
		{
			return instance;
		}

		public int Number()
		{
			return typeof(AppBuild).Assembly.GetName().Version.Build;
		}
	}

	/// <summary>
	/// The program's end: the web server stops and the engine is closed.
	/// </summary>
	public static class ProgramEnd
	{
		public static void Run()
		{
			App.Shell.AppDelegate.Shutdown();
		}
	}
}

namespace D
{
	public delegate void ExceptionHandler(Exception exception);
}

namespace Callbacks
{
	public class FeatureItem
	{
	}
}
