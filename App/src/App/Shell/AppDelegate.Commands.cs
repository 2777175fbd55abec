/*
 * Handles app commands: opening the summary window, routing incoming URLs to trace windows,
 * exporting a window's grid image, and managing sentinels through the ping server. URL handling is
 * queued onto the main thread, so HandleUrl returns before any window is touched. An image export
 * goes either to a file the user picks or, through an in-memory PNG, to the general pasteboard.
 * Creating and deleting a sentinel both finish by awaiting RefreshClientsAsync.
 * RefreshSentinelsAsync rebuilds the static ClientSentinels list.
 */
using AppKit;
using App.Strings;
using CoreText;
using Foundation;
using LicenseCore;
using LocalizationResources;
using ModalWindows;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using WindowSupport;
using Seldevel.Common;
using Seldevel.Controller;
using Seldevel.ViewModel;

namespace App.Shell
{
	public partial class AppDelegate : NSApplicationDelegate
	{
		private sealed partial class SummaryCommand
		{
			/// <summary>
			/// Because this is async void, no caller can observe a failure, so the catch is the
			/// only handling: it clears azw and logs the exception.
			/// </summary>
			internal async void Run()
			{
				try
				{
					await AppDelegate.OpenSummaryWindowAsync(this.target, null);
				}
				catch (Exception e)
				{
					this.azw = false;
					ErrorReporter.Instance().Log(e);
				}
			}
		}

		public void HandleUrl(string url)
		{
			this.BeginInvokeOnMainThread(delegate
			{
				// The markers are tested in order and the first match wins, so a URL containing
				// several markers goes only to the earliest branch. A URL matching none of them is
				// ignored.
				if (url.Contains(StringTable.cb()))
				{
					SingleTargetWindowController traceWindow = AppDelegate.FocusOrCreateTraceWindow();
					// A null controller means no trace window was available, and the link is
					// dropped without any message.
					if (traceWindow != null)
					{
						traceWindow.OpenTraceLink(url);
					}
				}
				else if (url.Contains(StringTable.FE()))
				{
					// Session links go to the same focused or newly created trace window as trace
					// links.
					SingleTargetWindowController otherWindow = AppDelegate.FocusOrCreateTraceWindow();
					if (otherWindow != null)
					{
						otherWindow.OpenSessionLink(url);
					}
				}
				else if (url.Contains(StringTable.Fe()))
				{
					Workspaces.OpenTraceWindows(url);
				}
			});
		}

		public async Task CreateSentinelAsync(string sentinelName)
		{
			// The sentinel is created on the server before the refresh, so the refreshed client
			// list can include it.
			await AppDelegate.GetPingServer().CreateSentinel(sentinelName);
			await this.RefreshClientsAsync();
		}

		/// <summary>
		/// Exceptions are shown as an alert on the source window, and cancellation ends the export
		/// quietly.
		/// </summary>
		public async void ExportImage(BaseWindowController source, bool saveToFile)
		{
			if (source == null)
			{
				return;
			}
			try
			{
				Stream stream;
				if (saveToFile)
				{
					SaveFileDialog dialog = new SaveFileDialog(LocalizationResources.Strings.ImageExportDialogTitle, source.GetWindowIdentifier(), new string[]
					{
						StringTable.FF()
					});
					string path = await dialog.GetPathAsync();
					// FileMode.Create replaces any existing file at the chosen path.
					stream = File.Open(path, FileMode.Create);
				}
				else
				{
					stream = new MemoryStream();
				}
				// The stream is closed even when rendering throws, so the file is not left open.
				using (stream)
				{
					ImageExport.RenderImage(source, stream);
					stream.Flush();
				}
				// ToArray still works on a MemoryStream after the using block has closed it, so
				// the rendered PNG bytes are available for the pasteboard.
				if (!saveToFile)
				{
					MemoryStream memoryStream = (MemoryStream)stream;
					NSImage image = new NSImage(NSData.FromArray(memoryStream.ToArray()));
					// Clearing first leaves the pasteboard holding only the exported image.
					NSPasteboard.GeneralPasteboard.ClearContents();
					NSPasteboard.GeneralPasteboard.WriteObjects(new NSImage[]
					{
						image
					});
				}
			}
			catch (OperationCanceledException)
			{
			}
			catch (Exception e2)
			{
				ErrorReporter.Instance().AlertOnWindow(e2, false, source.Window, null, null);
			}
		}

		public async Task DeleteSentinelAsync(string sentinelName)
		{
			// The list is fetched before the prompt, so the name lookup uses the sentinels as they
			// were before the user answered.
			IEnumerable<ClientSentinelInfo> sentinels = await AppDelegate.GetPingServer().GetSentinels();
			// Deletion proceeds only when AlertDialog.A returns true for the message built from
			// string-table text around the sentinel name.
			if (AlertDialog.A(StringTable.Ff(), string.Concat(new string[]
			{
				StringTable.FG(),
				sentinelName,
				StringTable.Fg()
			})))
			{
				// Names are compared with an exact, case-sensitive Equals, and if names repeat the
				// first match is taken.
				ClientSentinelInfo sentinel = sentinels.FirstOrDefault((ClientSentinelInfo l) => l.Name.Equals(sentinelName));
				await AppDelegate.GetPingServer().DeleteSentinel(sentinel.UniqueID, false);
				await this.RefreshClientsAsync();
			}
		}

		public async Task RefreshSentinelsAsync()
		{
			IEnumerable<ClientSentinelInfo> list = await AppDelegate.GetPingServer().GetSentinels();
			if (list != null)
			{
				// A null result leaves the list untouched. Otherwise it becomes aRy, then the
				// server entries, then aRZ: for example [s1, s2] gives [aRy, s1, s2, aRZ].
				AppDelegate.ClientSentinels.Clear();
				AppDelegate.ClientSentinels.Add(AppDelegate.aRy);
				if (list != null)
				{
					AppDelegate.ClientSentinels.AddRange(list);
				}
				AppDelegate.ClientSentinels.Add(AppDelegate.aRZ);
			}
		}
	}
}
