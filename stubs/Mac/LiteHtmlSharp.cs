// Stand-in for the LiteHtmlSharp HTML layout library and its Mac views (LiteHtmlSharp.Mac). No HTML
// is laid out here, so a view makes no elements of its own; its element list is kept in a field.
using System;
using System.Collections.Generic;
using AppKit;

namespace LiteHtmlSharp
{
	public class Container
	{
	}
}

namespace LiteHtmlSharp.Mac
{
	public interface ICustomTagView
	{
	}

	public class LiteHtmlNSView : NSView
	{
		public List<NSView> ViewElements { get; } = new List<NSView>();

		public event Action<ICustomTagView> CustomTagViewHasSetup;
	}

	public class LiteHtmlNSButton : NSButton
	{
		public string ID { get; set; }

		public string Value { get; set; }
	}

	public class LiteHtmlNSInput : NSTextField
	{
	}
}
