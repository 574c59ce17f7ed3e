// Stand-in for the DuloGames UI kit's tooltip: collects the tooltip's title and lines as text.
using System.Collections.Generic;

namespace DuloGames.UI
{
    /// <summary>
    /// AddTitle starts a new tooltip; the other Add calls append lines (a spacer is an empty line).
    /// The style names only matter to the kit's drawing.
    /// </summary>
    public static class UITooltip
    {
        public static float Width { get; private set; }
        public static string Title { get; private set; }
        public static readonly List<string> Lines = new List<string>();

        public static void SetWidth(float width)
        {
            Width = width;
        }

        public static void AddTitle(string title)
        {
            Title = title;
            Lines.Clear();
        }

        public static void AddLine(string text, string style)
        {
            Lines.Add(text);
        }

        /// <summary>
        /// A line in the tooltip's column layout; here just a line.
        /// </summary>
        public static void AddLineColumn(string text, string style)
        {
            AddLine(text, style);
        }

        public static void AddSpacer()
        {
            AddLine("", null);
        }
    }
}
