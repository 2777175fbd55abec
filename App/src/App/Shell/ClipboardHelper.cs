/*
 * Puts plain text on the general pasteboard: null text is skipped, and otherwise the single
 * string-table type is declared and the text set for it.
 */
using AppKit;
using App.Strings;

namespace App.Shell
{
	public static class ClipboardHelper
	{
		public static void CopyToClipboard(string text)
		{
			if (text != null)
			{
				ClipboardHelper.SetText(NSPasteboard.GeneralPasteboard, text);
			}
		}

		public static void SetText(this NSPasteboard pasteboard, string text)
		{
			pasteboard.DeclareTypes(ClipboardHelper.pasteboardTypes, null);
			pasteboard.SetStringForType(text, ClipboardHelper.pasteboardTypes[0]);
		}

		private static string[] pasteboardTypes = new string[]
		{
			StringTable.V()
		};
	}
}
