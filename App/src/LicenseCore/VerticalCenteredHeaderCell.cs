/*
 * Table header cell that draws its own title over the default header drawing, aligned to the right
 * edge and centered vertically. The title is kept apart from StringValue, which the parameterless
 * constructor empties. The view most recently drawn into is remembered so that a title change can
 * refresh it.
 */
namespace LicenseCore
{
    public class VerticalCenteredHeaderCell : AppKit.NSTableHeaderCell
    {
        /// <summary>
        /// Stays null until the first DrawWithFrame, so a title change before then refreshes
        /// nothing.
        /// </summary>
        private AppKit.NSView controlView;
        public string GetHeaderTitle()
        {
            return headerTitle;
        }

        public void SetHeaderTitle(string title)
        {
            // Refreshes only when the title actually changes, and only once a view has been drawn.
            if (headerTitle != title)
            {
                headerTitle = title;
                AppKit.NSView view = controlView;
                if (view == null)
                {
                    return;
                }

                global::App.Shell.ViewRefresher.Refresh(view);
            }
        }

        private string headerTitle = global::App.Strings.StringTable.M();

        public VerticalCenteredHeaderCell(System.nint handle) : base(handle)
        {
        }

        public VerticalCenteredHeaderCell()
        {
            this.StringValue = string.Empty;
        }

        /// <summary>
        /// The text frame is as wide as the text, placed against the right edge, and as tall as the
        /// cell. Half the height difference is added to Y and subtracted from X. For a cell 20 high
        /// with text 14 high, the offset is 3, so the text moves 3 along Y and 3 to the left.
        /// </summary>
        public override void DrawWithFrame(CoreGraphics.CGRect cellFrame, AppKit.NSView inView)
        {
            controlView = inView;
            base.DrawWithFrame(cellFrame, inView);
            string title = this.GetHeaderTitle();
            // One particular string-table value is drawn as no title, and any non-empty title gets
            // a string-table suffix.
            if (title == global::App.Strings.StringTable.cj())
            {
                title = string.Empty;
            }

            if (title != string.Empty)
            {
                title += global::App.Strings.StringTable.au();
            }

            AppKit.NSStringAttributes attributes = new AppKit.NSStringAttributes
            {
                Font = this.Font,
                ForegroundColor = this.TextColor
            };
            AppKit.NSMutableParagraphStyle paragraphStyle = new AppKit.NSMutableParagraphStyle();
            paragraphStyle.Alignment = AppKit.NSTextAlignment.Center;
            attributes.ParagraphStyle = paragraphStyle;
            Foundation.NSAttributedString text = new Foundation.NSAttributedString(title, attributes);
            CoreGraphics.CGSize size = text.Size;
            CoreGraphics.CGRect textFrame = new CoreGraphics.CGRect(cellFrame.Right - size.Width, cellFrame.Y, size.Width, cellFrame.Height);
            System.nfloat offset = (textFrame.Height - size.Height) / 2f;
            textFrame.Y += offset;
            textFrame.X -= offset;
            text.DrawString(textFrame);
        }
    }
}
