using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;

namespace Talrelor.DALLENOR
{
    /// <summary>
    /// A document of plain text lines, printed in a fixed-width font over as many pages as they
    /// need.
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
            using (Font font = new Font(FontFamily.GenericMonospace, 10))
            {
                float y = e.MarginBounds.Top;
                float height = font.GetHeight(e.Graphics);
                while (nextLine < lines.Count && y + height <= e.MarginBounds.Bottom)
                {
                    e.Graphics.DrawString(lines[nextLine++], font, Brushes.Black, e.MarginBounds.Left, y);
                    y += height;
                }
            }
            e.HasMorePages = nextLine < lines.Count;
            base.OnPrintPage(e);
        }
    }
}
