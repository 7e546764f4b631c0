using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// A document of plain text lines, printed in a fixed-width font within the page's margins
    /// over as many pages as they need.
    /// </summary>
    public class DallenorPrintDocument : PrintDocument
    {
        private readonly List<string> lines = new List<string>();
        private int nextLine;

        public DallenorPrintDocument(string documentName)
        {
            DocumentName = documentName;
        }

        public void AddText(string text)
        {
            lines.AddRange(text.Replace("\r\n", "\n").Split('\n'));
        }

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            nextLine = 0;
            base.OnBeginPrint(e);
        }

        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            // Laid out in points: Mono places printed text in points whatever the page unit.
            e.Graphics.PageUnit = GraphicsUnit.Point;
            RectangleF margins = new RectangleF(e.MarginBounds.Left * 0.72f, e.MarginBounds.Top * 0.72f, e.MarginBounds.Width * 0.72f, e.MarginBounds.Height * 0.72f);
            using (Font font = new Font(FontFamily.GenericMonospace, 10))
            using (StringFormat noClip = new StringFormat(StringFormatFlags.NoClip))
            {
                float y = margins.Top;
                while (nextLine < lines.Count)
                {
                    // A line longer than the page is wide wraps within the margins. It is drawn
                    // unclipped: a printer's graphics would clip text to a box of its measured
                    // height away.
                    string line = lines[nextLine].Length > 0 ? lines[nextLine] : " ";
                    float height = e.Graphics.MeasureString(line, font, (int)margins.Width).Height;
                    if (y + height > margins.Bottom && y > margins.Top)
                        break;
                    e.Graphics.DrawString(line, font, Brushes.Black, new RectangleF(margins.Left, y, margins.Width, height), noClip);
                    nextLine++;
                    y += height;
                }
            }
            e.HasMorePages = nextLine < lines.Count;
            base.OnPrintPage(e);
        }
    }
}
