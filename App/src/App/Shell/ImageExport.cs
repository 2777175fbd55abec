/*
 * Produces PNG images of a window's content. RenderImage builds a GridImage from a single-target
 * or summary controller. The GridImage draws at the window's width onto a canvas it requests from
 * a factory, and that canvas is saved to the given stream. SaveWatermarkedPngAsync renders the
 * trace grid and time graph layers into a bitmap. The bitmap carries an extra band holding a
 * build-number watermark, and the PNG is written to a user-chosen path.
 */
using AppKit;
using Seldevel.ViewModel;
using App.Strings;
using c;
using C;
using CoreGraphics;
using CoreText;
using Foundation;
using LicenseCore;
using LocalizationResources;
using ModalWindows;
using NGraphics;
using PingPlotter.Mac;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Utils;

namespace App.Shell
{
	public static class ImageExport
	{
		/// <summary>
		/// The canvas is created lazily by the view model through vcDelegate; if the controller is
		/// neither SingleTargetWindowController nor TraceWindowController, vm stays null and the call below throws.
		/// </summary>
		public static void RenderImage(BaseWindowController controller, Stream output)
		{
			IImageCanvas ret = null;
			// Both dimensions are doubled and the canvas is scaled by 2, so drawing in window
			// units gives a double-resolution image: 800x600 becomes 1600x1200 pixels. The canvas
			// is captured in ret so it can be saved after Render.
			GridImage.CanvasFactory vcDelegate = delegate(double width, double height)
			{
				int num = 2;
				ret = Platforms.Current.CreateImageCanvas(new Size(width * (double)num, height * (double)num), 1.0, true);
				CanvasEx.Scale(ret, (double)num);
				return ret;
			};
			GridImage vm = null;
			TargetHistoryStore columnStates = null;
			SingleTargetWindowController traceWindow = controller as SingleTargetWindowController;
			if (traceWindow != null)
			{
				vm = new GridImage(traceWindow.ViewModel, traceWindow.ViewModel.GetGridImageData());
				columnStates = traceWindow.ViewModel.GetColumns();
			}
			else
			{
				TraceWindowController summaryWindow = controller as TraceWindowController;
				if (summaryWindow != null)
				{
					// Summary exports use the table's rows as currently shown, in display order.
					IEnumerable<TraceHostItem> rows = from row in ((BaseWindowController)summaryWindow).GetTraceGridTableView().Rows
					select row.GetItem();
					GridImageData data = new GridImageData(summaryWindow.ViewModel, summaryWindow.ViewModel.GetColumns(), rows, summaryWindow.ViewModel.GetTimeRange());
					vm = new GridImage(summaryWindow.ViewModel, data);
					columnStates = summaryWindow.ViewModel.GetColumns();
				}
			}
			nfloat width2 = controller.Window.ContentView.Frame.Width;
			TimeGraphController timeGraphController = controller.Window.ContentViewController.GetGridController().GetTimeGraphs().FirstOrDefault<TimeGraphController>();
			// With no time graph, heightOffset stays 0.
			double heightOffset = 0.0;
			if (timeGraphController != null)
			{
				heightOffset = (double)timeGraphController.View.Frame.Height;
			}
			ColumnDisplayStates columnDisplayStates = controller.GetTraceGridTableView().GetColumnDisplayStates();
			vm.Render((double)width2, heightOffset, columnStates, columnDisplayStates, vcDelegate);
			// The canvas saved here is the one produced by the factory's most recent call.
			ret.GetImage().SaveAsPng(output);
		}

		public static async Task SaveWatermarkedPngAsync(SingleTargetWindowController traceWindow)
		{
			MainWindow window = traceWindow.Window;
			CGRect rect = window.ContentView.Bounds;
			TextDrawer drawer = new TextDrawer(new CTFont(StringTable.FH(), 11f));
			string WatermarkSizeString = LocalizationResources.Strings.ImageExportWatermark;
			string buildString = AppBuild.Instance().Number().ToString();
			string formattedString = string.Format(WatermarkSizeString, buildString);
			CGSize WatermarkSize = drawer.Measure(formattedString);
			// When the one-line watermark is wider than the content, a newline is added after the
			// build number and the text is measured again.
			if (WatermarkSize.Width > window.ContentView.Bounds.Width)
			{
				formattedString = string.Format(WatermarkSizeString, buildString + Environment.NewLine);
				WatermarkSize = drawer.Measure(formattedString);
			}
			WatermarkSize.Height += 6f;
			// Inflate grows the rect by the band height at both top and bottom. For example, a
			// 14-point watermark plus 6 padding makes a 20-point band, and 500-point-tall content
			// becomes 540.
			rect.Inflate(0f, WatermarkSize.Height);
			NSGraphicsContext.GlobalSaveGraphicsState();
			TextDrawer.SetDrawing(true);
			// Passing IntPtr.Zero with zero row and pixel sizes lets AppKit allocate and lay out
			// an 8-bit, four-sample, alpha-first RGB buffer.
			NSBitmapImageRep nsbitmapImageRep = new NSBitmapImageRep(IntPtr.Zero, (nint)rect.Width, (nint)rect.Height, 8, 4, true, false, NSColorSpace.DeviceRGB, NSBitmapFormat.AlphaFirst, 0, 0);
			NSGraphicsContext ctx = NSGraphicsContext.FromBitmap(nsbitmapImageRep);
			// The previous context is restored by the GlobalRestoreGraphicsState call that matches
			// the save above.
			NSGraphicsContext.CurrentContext = ctx;
			CGContext context = ctx.GraphicsPort;
			context.SetFillColor(NSColor.FromHsba(0f, 0f, 0.94f, 1f).CGColor);
			context.FillRect(rect);
			// Flips the y axis so that y becomes content height plus band height minus y, turning
			// the layer output upright within the bitmap.
			context.ConcatCTM(new CGAffineTransform(1f, 0f, 0f, -1f, 0f, window.ContentView.Bounds.Height + WatermarkSize.Height));
			// Enabling layers first ensures Layer exists before it is rendered.
			window.ContentView.TraceGrid.WantsLayer = true;
			window.ContentView.TraceGrid.Layer.RenderInContext(context);
			context.SaveState();
			// The time graph is shifted below the grid inside SaveState and RestoreState, so the
			// shift does not affect the watermark drawn afterward.
			context.TranslateCTM(0f, window.ContentView.TraceGrid.Frame.Bottom);
			window.ContentView.TimeGraphHolder.WantsLayer = true;
			window.ContentView.TimeGraphHolder.Layer.RenderInContext(context);
			context.RestoreState();
			// The x value, half the rect width minus half the text width, centres the watermark
			// horizontally.
			drawer.Draw(context, formattedString, rect.Width / 2f - WatermarkSize.Width / 2f, rect.Height - WatermarkSize.Height * 2f, WatermarkSize.Height / 2f + 3f, ColorConversion.ToCGColor(HsbaColor.ImageTextColor()));
			TextDrawer.SetDrawing(false);
			NSGraphicsContext.GlobalRestoreGraphicsState();
			// The PNG is encoded before the dialog opens, so the file shows the window as it was
			// when export began.
			NSData data = nsbitmapImageRep.RepresentationUsingTypeProperties(NSBitmapImageFileType.Png, null);
			try
			{
				// The suggested file name is the target host's preferred name. If
				// OperationCanceledException is thrown, nothing is saved.
				string str = await new SaveFileDialog(LocalizationResources.Strings.ImageExportDialogTitle, traceWindow.ViewModel.GetTargetHost().PreferredName, new string[]
				{
					StringTable.FF()
				}).GetPathAsync();
				data.Save(str, true);
			}
			catch (OperationCanceledException)
			{
			}
		}
	}
}
